/*
 * The platform social menu, titled Game Center on iOS and Google Play elsewhere, with
 * achievements, leaderboards and sign-out. After opening achievements or leaderboards it schedules
 * a login check with a delay of 0 and dismisses itself if the player is no longer logged in. It
 * also raises static click events. On iOS the sign-out row is hidden and the frame is shortened by
 * one grid cell height, measured from the height captured in Awake.
 */
using System;
using UnityEngine;

public class PopupGameSocial : PopupBase
{
    const string TITLE_GAME_CENTER = "Game Center";
    const string TITLE_GOOGLE_PLAY = "Google Play";

    [SerializeField] private GameObject m_display_sign_out;
    [SerializeField] private UIGrid m_grid;
    [SerializeField] private UILabel m_label_title;
    [SerializeField] private UISprite m_frame;

    private int m_frame_height_max;

    #region Events

    public static event System.Action on_achievements_click_event;
    public static event System.Action on_leaderboards_click_event;

    #endregion

    #region Buttons

    public void on_achievements_click()
    {
        UnityEngine.Social.ShowAchievementsUI();
        GameHelperTycoon.wait_to_call(this, check_for_logout, 0);

        if (on_achievements_click_event != null)
            on_achievements_click_event();
    }

    public void on_leaderboards_click()
    {
        // The adapter name is chosen by platform.
        string adapter = Platforms.IsiOS ? "GameCenterLeaderboardsAdapter" : "GooglePlayGamesLeaderboardsAdapter";
        LeaderboardsManager.show_leaderboards(adapter, null);
        GameHelperTycoon.wait_to_call(this, check_for_logout, 0);

        if (on_leaderboards_click_event != null)
            on_leaderboards_click_event();
    }

    public void on_sign_out_click()
    {
        // Does nothing on iOS or Amazon; elsewhere it hands off to the Google Play sign-out
        // confirmation.
        if (Platforms.IsiOS || Platforms.IsAmazon)
            return;

        dismiss();
        PopupManager.show<PopupGooglePlaySignOut>(UIShowSource.PopupGameSocialButtonSignOut);
    }

    #endregion
    
    #region PopupBase

    protected override void on_show_start()
    {
        base.on_show_start();

        UIHelper.set_value(m_label_title, Platforms.IsiOS ? TITLE_GAME_CENTER : TITLE_GOOGLE_PLAY);
        NGUITools.SetActive(m_display_sign_out, !Platforms.IsiOS);

        m_grid.Reposition();

        // Example: a frame of 400 with a cell height of 80.4 becomes 320.
        if (Platforms.IsiOS)
            m_frame.height = (m_frame_height_max - Mathf.FloorToInt(m_grid.cellHeight));
    }

    #endregion

    #region Internal

    private void check_for_logout()
    {
        bool is_logged_in = (Platforms.IsiOS ? GCGameCenterManager.IsLoggedIn : GCGooglePlayGamesManager.Instance.IsLoggedIn);
        if (!is_logged_in)
            dismiss();
    }

    #endregion

    #region MonoBehaviour

    protected override void Awake()
    {
        base.Awake();

        // Captured once so that shrinking on iOS does not build up across showings.
        m_frame_height_max = m_frame.height;
    }

    #endregion
}
