// Stand-in for the platform leaderboards manager: posted scores are recorded and printed; showing the
// native leaderboard UI is logged.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class LeaderboardsManager
{
    #region Events

    public static event Action<string, string> s_post_fail_event;
    public static event Action<string> s_post_success_event;

    #endregion

    #region Properties

    public static Dictionary<string, long> Scores { get; private set; } = new Dictionary<string, long>();

    #endregion

    #region Methods

    public static void post_score(string adapter_name, string leaderboard_id, long score)
    {
        Scores[leaderboard_id] = score;
        Debug.Log(string.Format("LeaderboardsManager: {0} posted {1} to {2}", adapter_name, score, leaderboard_id));

        if (s_post_success_event != null)
            s_post_success_event(adapter_name);
    }

    public static void show_leaderboards(string adapter_name, string leaderboard_id)
    {
        Debug.Log(string.Format("LeaderboardsManager: {0} shows leaderboard {1}", adapter_name, leaderboard_id ?? "(all)"));
    }

    #endregion
}
