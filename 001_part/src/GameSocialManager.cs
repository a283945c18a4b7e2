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
		throw new NotImplementedException();
	}

	/// <summary>
	/// Asks the platform to sign in; on_login_complete_event or on_login_failed_event tells the
	/// outcome.
	/// </summary>
	public static void login()
	{
		throw new NotImplementedException();
	}

	#endregion
}
