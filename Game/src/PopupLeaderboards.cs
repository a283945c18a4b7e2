/*
 * Shows either a Facebook login prompt or a friends leaderboard, depending on the login state and
 * on whether leaderboard data has loaded. refresh_leaderboard hides every display first, then
 * turns on the one that applies and plays the shared tween. Scores come from fetch_user_scores,
 * highest first, and fill the friend widgets that Awake collected from under the leaderboard
 * display.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class PopupLeaderboards : PopupBase {
    #region Fields

    [SerializeField]
    protected UILabel m_label_title;
    [SerializeField]
    protected UITweener m_tween_display_facebook;
    [SerializeField]
    protected GameObject m_display_facebook_login;
    [SerializeField]
    protected GameObject m_display_leaderboard;
    [SerializeField]
    protected GameObject[] m_displays_star_active;
    [SerializeField]
    protected GameObject[] m_displays_star_inactive;

    private WidgetFacebookFriend[] m_widgets_friend;
    #endregion
    #region UI

    /// <summary>
    /// Without a connection the no-internet popup opens. If Facebook is not yet initialized the
    /// click does nothing.
    /// </summary>
    public void on_facebook_click() {
        if (!NetworkStateManager.isConnected) {
            PopupManager.show<PopupNoInternet>(UIShowSource.Untracked);
            return;
        }
        if (!GCFacebookManager.Instance.IsInitialized) {
            return;
        }
        PopupManager.show<PopupFacebookConnecting>(UIShowSource.Untracked);
    }
    #endregion

    protected void refresh_leaderboard() {
        // All three displays start hidden. If the user is logged in but the scores are not loaded
        // or empty, nothing is shown.
        NGUITools.SetActive(m_display_facebook_login, false);
        NGUITools.SetActive(m_display_leaderboard, false);
        NGUITools.SetActive(m_tween_display_facebook, false);
        if (!GCFacebookManager.Instance.IsLoggedIn) {
            NGUITools.SetActive(m_display_facebook_login, true);
            NGUITools.SetActive(m_tween_display_facebook, true);
            UIHelper.play_tween(m_tween_display_facebook, true, true);
        } else if (LeaderboardManager.IsLeaderboardLoaded) {
            List<GCLeaderboards.LevelUserScorePair> data = fetch_user_scores(string.Empty);
            if (data.Count == 0) {
                return;
            }
            NGUITools.SetActive(m_display_leaderboard, true);
            NGUITools.SetActive(m_tween_display_facebook, true);
            UIHelper.play_tween(m_tween_display_facebook, true, true);
            // i walks the widgets and j walks the scores. Once the scores run out, the remaining
            // widgets are populated with null and 0.
            for (int i = 0, j = 0; i < m_widgets_friend.Length; i++) {
                if (j >= data.Count) {
                    m_widgets_friend[i].populate(null, 0);
                    continue;
                }
                GCLeaderboards.LevelUserScorePair leaderboard_data = data[j++];
                GCFacebookFriend friend = GCFacebookManager.Instance.get_friend(leaderboard_data.ID);
                // The score is used up even if the friend is unknown. That widget keeps its
                // earlier contents, and the next widget takes the next score.
                if (friend == null) {
                    continue;
                }
                m_widgets_friend[i].populate(friend, leaderboard_data.Score);
            }
        }
    }

    private List<GCLeaderboards.LevelUserScorePair> fetch_user_scores(string level_name) {
        List<GCLeaderboards.LevelUserScorePair> list = GCLeaderboards.get_level_leaderboard(level_name);
        if (list == null) {
            list = new List<GCLeaderboards.LevelUserScorePair>(1);
        }
        // Comparing y against x sorts descending. For example, scores 5, 12, 8 become 12, 8, 5.
        list.Sort((GCLeaderboards.LevelUserScorePair x, GCLeaderboards.LevelUserScorePair y) => { return y.Score.CompareTo(x.Score); });
        return list;
    }

    #region MonoBehaviour

    protected override void Awake() {
        base.Awake();
        m_widgets_friend = GameHelper.get_sorted_component_list<WidgetFacebookFriend>(m_display_leaderboard, false);
    }
    #endregion
}
