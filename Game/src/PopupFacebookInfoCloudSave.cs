using UnityEngine;

/// <summary>
/// The Facebook sign-in info shown for cloud save, which needs a Facebook account.
/// </summary>
public class PopupFacebookInfoCloudSave : PopupFacebookInfo
{
	protected override string DescriptionKey
	{
		get { return "DESCRIPTION_FACEBOOK_INFO_CLOUD_SAVE"; }
	}
}
