using UnityEngine;

/// <summary>
/// Lets the player choose between the cloud save and the local save.
/// </summary>
public class PopupCloudSaveRestore : PopupBase
{
	#region Buttons

	/// <summary>
	/// Loads the newest state the account posted; without one the local save stays.
	/// </summary>
	public void on_cloud_click()
	{
		dismiss();
		if (!CloudSaveHandler.load())
			PopupManager.show<PopupGenericMessage>(Localization.Get("TITLE_ERROR"), Localization.Get("ERROR_CLOUD_SAVE_NOT_FOUND"));
	}

	public void on_local_click()
	{
		dismiss();
	}

	#endregion
}
