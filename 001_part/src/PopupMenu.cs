using UnityEngine;

/// <summary>
/// The main in-game menu. Its buttons open other popups.
/// </summary>
public class PopupMenu : PopupBase {
    #region Fields

    [SerializeField]
    private UIButton m_button_achievements;
    [SerializeField]
    private UIButton m_button_advisor;
    [SerializeField]
    private UIButton m_button_debug;
    [SerializeField]
    private UIButton m_button_prestige;
    [SerializeField]
    private GameObject m_display_prestige_lock;
    #endregion

    public Transform ButtonAchievementsTransform {
        get { return m_button_achievements.transform; }
    }

    public Transform ButtonAdvisorTransform {
        get { return m_button_advisor.transform; }
    }

    public Transform ButtonPrestigeTransform {
        get { return m_button_prestige.transform; }
    }

    #region UI

    /// <summary>
    /// This button appears only in debug builds, and here it only closes the menu.
    /// </summary>
    public void on_debug_click() {
        dismiss();
    }

    public void on_advisors_click() {
        PopupManager.Instance.get<PopupAdvisorGacha>().show(UIShowSource.PopupMenuButtonAdvisorGacha);
    }

    public void on_prestige_click() {
        PopupManager.Instance.get<PopupPrestige>().show(UIShowSource.Untracked);
    }

    public void on_achievements_click() {
        PopupManager.Instance.get<PopupAchievements>().show(UIShowSource.Untracked);
    }

    public void on_shop_click() {
        PopupManager.Instance.get<PopupShop>().show(UIShowSource.PopupMenuButtonShop);
    }

    public void on_settings_click() {
        PopupManager.Instance.get<PopupSettings>().show(UIShowSource.Untracked);
    }

    public void on_quit_click() {
        // The menu closes before the backward navigation runs, so the screen underneath handles
        // the quit.
        dismiss();
        UIManager.Instance.navigate_backwards();
    }

    public void on_facebook_click() {
        if (!NetworkStateManager.isConnected) {
            PopupManager.Instance.get<PopupNoInternet>().show(UIShowSource.Untracked);
            return;
        }
        if (!GCFacebookManager.Instance.IsInitialized) {
            return;
        }
        if (GCFacebookManager.Instance.IsLoggedIn) {
            PopupManager.Instance.get<PopupFacebookInfo>().show(UIShowSource.Untracked);
        } else {
            PopupManager.Instance.get<PopupFacebookConnecting>().show(UIShowSource.Untracked);
        }
    }

    public virtual void on_tapjoy_click() {
        // The pending popup is shown only if the A/B flag is on and the player has not turned it
        // off. Otherwise the player goes straight to the offer wall.
        if (!PopupTapjoyPending.IsSuppressed && ABVariables.TAPJOY_POPUP_PENDING.Value) {
            PopupManager.Instance.get<PopupTapjoyPending>().show(UIShowSource.Untracked);
        } else {
            PopupManager.Instance.web_redirect(this, WebRedirectDestination.Tapjoy, WebRedirectSource.FreeCurrencyPremium);
        }
        // Subscribers are notified whichever path was taken above. Overrides must call base to
        // keep this.
        if (on_tapjoy_clicked_event != null) {
            on_tapjoy_clicked_event(this);
        }
    }

    public static event System.Action<PopupBase> on_tapjoy_clicked_event;
    #endregion
    #region PopupBase

    protected override void on_show_start() {
        base.on_show_start();
        // Prestige stays open once the player holds any prestige currency, even when a new
        // prestige is not available.
        m_button_prestige.IsAvailable = Player.Instance.IsPrestigeAvailable || PlayerResourceManager.Instance.get_amount(PlayerResourceType.CurrencyPrestige) > 0;
        NGUITools.SetActive(m_display_prestige_lock, !m_button_prestige.IsAvailable);
        // The debug button exists only in debug builds.
        NGUITools.SetActive(m_button_debug, Debug.isDebugBuild);
    }
    #endregion
}
