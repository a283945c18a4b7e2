// Stand-in for the Facebook score leaderboards: the signed-in user's friends with their scores from
// Services/facebook_user.json, and the user's own score as last posted for the level.
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Posted scores stay in memory, latest per level; the board lists friends, then the user once
/// posted, or null when logged out.
/// </summary>
public static class GCLeaderboards
{
    #region Classes

    public class LevelUserScorePair
    {
        public string ID { get; private set; }

        public int Score { get; private set; }

        public LevelUserScorePair(string id, int score)
        {
            ID = id;
            Score = score;
        }
    }

    #endregion

    #region Members

    private static Dictionary<string, int> s_user_scores = new Dictionary<string, int>();

    #endregion

    #region Methods

    public static List<LevelUserScorePair> get_level_leaderboard(string level_name)
    {
        GCFacebookManager facebook = GCFacebookManager.Instance;
        if (!facebook.IsLoggedIn)
            return null;

        List<LevelUserScorePair> list = new List<LevelUserScorePair>(facebook.Friends.Count + 1);
        for (int i = 0; i < facebook.Friends.Count; i++)
            list.Add(new LevelUserScorePair(facebook.Friends[i].Id, facebook.Friends[i].Score));

        int score;
        if (s_user_scores.TryGetValue(level_name, out score))
            list.Add(new LevelUserScorePair(facebook.CurrentUser.Id, score));

        return list;
    }

    public static void post_level_score(string level_name, int score)
    {
        s_user_scores[level_name] = score;
        Debug.Log(string.Format("GCLeaderboards: posted {0} for level '{1}'", score, level_name));
    }

    #endregion
}
