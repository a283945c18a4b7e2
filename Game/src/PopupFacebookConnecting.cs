using UnityEngine;

/// <summary>
/// Shown while the game signs in to Facebook; it closes when the sign-in ends, with an error
/// message when it failed.
/// </summary>
public class PopupFacebookConnecting : PopupBase
{
	#region PopupBase

	protected override void on_show_complete()
	{
		base.on_show_complete();

		if (GCFacebookManager.Instance.IsLoggedIn)
			dismiss();
		else
			GCFacebookManager.Instance.login();
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		GCFacebookManager.on_login_complete_event += on_login_complete_listener;
		GCFacebookManager.on_login_failed_event += on_login_failed_listener;
	}

	protected override void remove_listeners()
	{
		base.remove_listeners();

		GCFacebookManager.on_login_complete_event -= on_login_complete_listener;
		GCFacebookManager.on_login_failed_event -= on_login_failed_listener;
	}

	#endregion

	#region Listeners

	private void on_login_complete_listener()
	{
		if (IsShowing)
			dismiss();
	}

	private void on_login_failed_listener(string error)
	{
		if (!IsShowing)
			return;

		dismiss();
		PopupManager.show<PopupGenericMessage>(Localization.Get("TITLE_ERROR"), Localization.Get("ERROR_FACEBOOK_CANNOT_LOGIN"));
	}

	#endregion
}
