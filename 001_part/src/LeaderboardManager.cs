using System;

/// <summary>
/// Posts the player's scores to the leaderboards (the platform's and the Facebook friends' one)
/// and keeps whether the friends' leaderboard has been loaded.
/// </summary>
public static class LeaderboardManager
{
	#region Properties

	public static bool IsLeaderboardLoaded { get; private set; }

	#endregion

	#region Methods

	public static void setup()
	{
		throw new NotImplementedException();
	}

	public static void post_scores()
	{
		throw new NotImplementedException();
	}

	#endregion
}
