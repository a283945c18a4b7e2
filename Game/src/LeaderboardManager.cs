/// <summary>
/// Posts the player's scores to the leaderboards (the platform's and the Facebook friends' one)
/// and keeps whether the friends' leaderboard has been loaded.
/// </summary>
public static class LeaderboardManager
{
	#region Constants

	private const string ADAPTER_GAME_CENTER = "GameCenterLeaderboardsAdapter";
	private const string ADAPTER_GOOGLE_PLAY = "GooglePlayGamesLeaderboardsAdapter";
	private const string LEADERBOARD_ID_LEVEL = "level";

	#endregion

	#region Properties

	public static bool IsLeaderboardLoaded { get; private set; }

	#endregion

	#region Methods

	/// <summary>
	/// The friends' leaderboard is loaded with the friends of a Facebook login, which may have come
	/// before this setup.
	/// </summary>
	public static void setup()
	{
		GCFacebookManager.on_friends_loaded_event -= on_friends_loaded_listener;
		GCFacebookManager.on_friends_loaded_event += on_friends_loaded_listener;
		GCFacebookManager.on_logout_complete_event -= on_logout_complete_listener;
		GCFacebookManager.on_logout_complete_event += on_logout_complete_listener;

		IsLeaderboardLoaded = GCFacebookManager.Instance.IsLoggedIn && GCFacebookManager.Instance.FriendsLoaded;
	}

	/// <summary>
	/// The score is the player's level: posted to the platform's leaderboard when signed in there,
	/// and to the friends' leaderboard when logged in to Facebook.
	/// </summary>
	public static void post_scores()
	{
		if (GameSocialManager.IsLoggedIn)
			LeaderboardsManager.post_score(Platforms.IsiOS ? ADAPTER_GAME_CENTER : ADAPTER_GOOGLE_PLAY, LEADERBOARD_ID_LEVEL, PlayerManager.Level);

		if (GCFacebookManager.Instance.IsLoggedIn)
			GCLeaderboards.post_level_score(string.Empty, PlayerManager.Level);
	}

	private static void on_friends_loaded_listener()
	{
		IsLeaderboardLoaded = true;
	}

	private static void on_logout_complete_listener()
	{
		IsLeaderboardLoaded = false;
	}

	#endregion
}
