using System;

/// <summary>
/// Sign-in to the platform's game service: Game Center on iOS, Google Play Games elsewhere. Its
/// achievements and leaderboards are shown from PopupGameSocial.
/// </summary>
public static class GameSocialManager
{
	#region Events

	public static event Action on_login_complete_event;
	public static event Action on_login_failed_event;

	#endregion

	#region Properties

	public static bool IsLoggedIn
	{
		get { return Platforms.IsiOS ? GCGameCenterManager.IsLoggedIn : GCGooglePlayGamesManager.Instance.IsLoggedIn; }
	}

	#endregion

	#region Methods

	public static void setup()
	{
		GCGooglePlayGamesManager.on_login_complete_event -= on_login_complete_listener;
		GCGooglePlayGamesManager.on_login_complete_event += on_login_complete_listener;
	}

	/// <summary>
	/// Asks the platform to sign in; on_login_complete_event or on_login_failed_event tells the
	/// outcome. Game Center is signed in from the device's settings, so on iOS a player who is not
	/// signed in fails here.
	/// </summary>
	public static void login()
	{
		if (IsLoggedIn)
		{
			on_login_complete_listener();
			return;
		}

		if (Platforms.IsiOS)
		{
			if (on_login_failed_event != null)
				on_login_failed_event();
			return;
		}

		GCGooglePlayGamesManager.Instance.login();
	}

	private static void on_login_complete_listener()
	{
		if (on_login_complete_event != null)
			on_login_complete_event();
	}

	#endregion
}
