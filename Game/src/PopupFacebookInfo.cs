using UnityEngine;

/// <summary>
/// Tells the player what signing in to Facebook brings and offers to sign in; once signed in, it
/// names the account.
/// </summary>
public class PopupFacebookInfo : PopupBase
{
	[SerializeField] private UILabel m_label_description;

	protected virtual string DescriptionKey
	{
		get { return "DESCRIPTION_FACEBOOK_INFO"; }
	}

	#region PopupBase

	protected override void on_show_start()
	{
		base.on_show_start();

		refresh();
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		GCFacebookManager.on_login_complete_event += refresh;
	}

	protected override void remove_listeners()
	{
		base.remove_listeners();

		GCFacebookManager.on_login_complete_event -= refresh;
	}

	#endregion

	#region Internal

	private void refresh()
	{
		if (GCFacebookManager.Instance.IsLoggedIn)
			UIHelper.set_loc(m_label_description, "DESCRIPTION_FACEBOOK_CONNECTED", GCFacebookManager.Instance.CurrentUser.FullName);
		else
			UIHelper.set_loc(m_label_description, DescriptionKey);
	}

	#endregion
}
