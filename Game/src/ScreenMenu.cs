/*
 * Main menu: every show sets which feature buttons are available, shows the prestige lock when
 * prestige is not, and fills the notice badges. While its listeners are added, notice changes
 * refresh the badges if the menu is showing, and presses on unavailable fortune wheel, gold empire
 * or quests buttons show the reason beside the button. The click handlers open screens or popups;
 * the debug and quit handlers dismiss the menu first.
 */
using UnityEngine;

/// <summary>
/// The main in-game menu. Its buttons open other screens and popups.
/// </summary>
public class ScreenMenu : ScreenBase {
    #region Fields

    /// <summary>
    /// on_unavailable_button_listener matches UIButton.current against the fortune wheel, gold
    /// empire and quests buttons by reference.
    /// </summary>
    [SerializeField]
    private UIButton m_button_achievements;
    [SerializeField]
    private UIButton m_button_advisor;
    [SerializeField]
    private UIButton m_button_debug;
    [SerializeField]
    private UIButton m_button_fortune_wheel;
    [SerializeField]
    private UIButton m_button_gold_empire;
    [SerializeField]
    private UIButton m_button_prestige;
    [SerializeField]
    private UIButton m_button_quests;
    /// <summary>
    /// Active exactly when the prestige button is unavailable, as set in on_show_start.
    /// </summary>
    [SerializeField]
    private GameObject m_display_prestige_lock;
    /// <summary>
    /// Notice badges: set_notice writes each one's count and hides it at zero.
    /// </summary>
    [SerializeField]
    private UILabel m_notice_achievements;
    [SerializeField]
    private UILabel m_notice_advisors;
    [SerializeField]
    private UILabel m_notice_facebook;
    [SerializeField]
    private UILabel m_notice_fortune_wheel;
    [SerializeField]
    private UILabel m_notice_gold_empire;
    [SerializeField]
    private UILabel m_notice_prestige;
    [SerializeField]
    private UILabel m_notice_quests;
    [SerializeField]
    private UILabel m_notice_reward_crates;
    [SerializeField]
    private UILabel m_notice_shop;
    [SerializeField]
    private UILabel m_notice_tapjoy;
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

    public Transform ButtonGoldEmpireTransform {
        get { return m_button_gold_empire.transform; }
    }

    #region UI

    /// <summary>
    /// This button appears only in debug builds: it closes the menu and opens the debug menu.
    /// </summary>
    public void on_debug_click() {
        dismiss();
        UIManager.debug_toggle_widget_debug();
    }

    public void on_advisors_click() {
        PopupManager.show<PopupAdvisorGacha>(UIShowSource.ScreenMenuButtonAdvisorGacha);
    }

    public void on_prestige_click() {
        ScreenManager.show<ScreenPrestige>(UIShowSource.ScreenMenuButtonPrestige);
    }

    public void on_achievements_click() {
        ScreenManager.show<ScreenAchievements>(UIShowSource.ScreenMenuButtonAchievements);
    }

    public void on_shop_click() {
        ScreenManager.show<ScreenShop>(UIShowSource.ScreenMenuButtonShop);
    }

    public void on_fortune_wheel_click() {
        ScreenManager.show<ScreenFortuneWheel>(UIShowSource.ScreenMenuButtonFortuneWheel);
    }

    public void on_gold_empire_click() {
        ScreenManager.show<ScreenGoldEmpire>(UIShowSource.ScreenMenuButtonGoldEmpire);
    }

    public void on_quests_click() {
        ScreenManager.show<ScreenQuests>(UIShowSource.ScreenMenuButtonQuests);
    }

    public void on_reward_crates_click() {
        ScreenManager.show<ScreenRewardCrates>(UIShowSource.ScreenMenuButtonRewardCrates);
    }

    public void on_settings_click() {
        ScreenManager.show<ScreenSettings>(UIShowSource.ScreenMenuButtonSettings);
    }

    public void on_quit_click() {
        dismiss();
        UIManager.navigate_backwards();
    }

    public void on_facebook_click() {
        // With no connection, the no-internet popup shows. With a connection but an uninitialized
        // Facebook manager, the click does nothing. Otherwise a logged-in player sees the info
        // popup and a logged-out one the connecting popup.
        if (!NetworkStateManager.isConnected) {
            PopupManager.show<PopupNoInternet>(UIShowSource.Untracked);
            return;
        }
        if (!GCFacebookManager.Instance.IsInitialized) {
            return;
        }
        if (GCFacebookManager.Instance.IsLoggedIn) {
            PopupManager.show<PopupFacebookInfo>(UIShowSource.Untracked);
        } else {
            PopupManager.show<PopupFacebookConnecting>(UIShowSource.Untracked);
        }
    }

    public override void on_tapjoy_click() {
        // Banked points open the vault to collect them. Else the pending popup is shown only if the
        // A/B flag is on and the player has not turned it off; otherwise the offer wall opens.
        if (IncentivizeManager.has_points(IncentType.Tapjoy)) {
            PopupManager.show<PopupRewardVault>(IncentType.Tapjoy, UIShowSource.ScreenMenuButtonTapjoy);
        } else if (!PopupTapjoyPending.IsSuppressed && ABVariables.TAPJOY_POPUP_PENDING.Value) {
            PopupManager.show<PopupTapjoyPending>(UIShowSource.ScreenMenuButtonTapjoy);
        } else {
            PopupManager.incent_redirect(this, IncentType.Tapjoy);
        }
        // Raised after whichever of the three branches ran, with this menu as the argument.
        if (on_tapjoy_clicked_event != null) {
            on_tapjoy_clicked_event(this);
        }
    }

    /// <summary>
    /// Static and declared on ScreenMenu, so subscribers hear taps from any menu instance.
    /// </summary>
    public static event System.Action<ScreenBase> on_tapjoy_clicked_event;

    /// <summary>
    /// A press on a locked feature's button shows why it is locked, beside the button.
    /// </summary>
    private void on_unavailable_button_listener() {
        // Only these three buttons have a reason to show; any other current button falls through
        // every branch and nothing is shown.
        if (UIButton.current == m_button_fortune_wheel) {
            show_widget_unavailable_info(m_button_fortune_wheel.transform, FortuneWheelManager.DescriptionUnavailable);
        } else if (UIButton.current == m_button_gold_empire) {
            show_widget_unavailable_info(m_button_gold_empire.transform, GoldEmpireManager.DescriptionUnavailable);
        } else if (UIButton.current == m_button_quests) {
            show_widget_unavailable_info(m_button_quests.transform, QuestManager.DescriptionUnavailable);
        }
    }
    #endregion
    #region ScreenBase

    protected override void on_show_start() {
        base.on_show_start();
        // Prestige opens when the active lineage allows it or the player already holds some of its
        // prestige currency. For example, with prestige not yet available but an amount of 3, the
        // check is false || true, so the button is available and the lock hidden.
        m_button_prestige.IsAvailable = PlayerManager.is_prestige_available(KingdomManager.ActiveLineage) || PlayerResourceManager.get_amount(KingdomManager.ActiveCurrencyPrestige) > 0;
        // Reads the value just set, so the lock mirrors the button.
        NGUITools.SetActive(m_display_prestige_lock, !m_button_prestige.IsAvailable);
        m_button_fortune_wheel.IsAvailable = FortuneWheelManager.IsAvailable;
        m_button_gold_empire.IsAvailable = GoldEmpireManager.IsAvailable;
        m_button_quests.IsAvailable = QuestManager.IsAvailable;
        // Debug.isDebugBuild is also true in the Unity editor, so the button shows there too.
        NGUITools.SetActive(m_button_debug, Debug.isDebugBuild);
        // Badges are filled on every show, since on_notice_active_listener ignores changes while
        // the menu is hidden.
        refresh_notices();
    }

    protected override void add_listeners() {
        base.add_listeners();
        // Both events are static; remove_listeners drops the same two handlers, so a menu that
        // stops listening no longer reacts to notices or unavailable presses.
        NoticeManager.on_notice_active_event += on_notice_active_listener;
        UIButton.on_unavailable_button_click += on_unavailable_button_listener;
    }

    protected override void remove_listeners() {
        base.remove_listeners();
        NoticeManager.on_notice_active_event -= on_notice_active_listener;
        UIButton.on_unavailable_button_click -= on_unavailable_button_listener;
    }
    #endregion
    #region Notices

    /// <summary>
    /// Each button's badge shows how many of its notices are on, and hides at none.
    /// </summary>
    private void refresh_notices() {
        set_notice(m_notice_achievements, NoticeType.Achievements);
        // A badge can cover several notice types; with AdvisorGacha and Advisors both active it
        // reads 2.
        set_notice(m_notice_advisors, NoticeType.AdvisorGacha, NoticeType.Advisors);
        set_notice(m_notice_facebook, NoticeType.SocialFriends, NoticeType.SocialRequests);
        set_notice(m_notice_fortune_wheel, NoticeType.FortuneWheel, NoticeType.FortuneWheelFree);
        set_notice(m_notice_gold_empire, NoticeType.GoldEmpire);
        set_notice(m_notice_prestige, NoticeType.Prestige);
        set_notice(m_notice_quests, NoticeType.Quest);
        set_notice(m_notice_reward_crates, NoticeType.RewardCrate, NoticeType.IronSourcePoints);
        set_notice(m_notice_shop, NoticeType.Shop);
        set_notice(m_notice_tapjoy, NoticeType.TapjoyIncent, NoticeType.TapjoyPoints);
    }

    private static void set_notice(UILabel label, params NoticeType[] notice_types) {
        int count = NoticeManager.num_notice_active(notice_types);
        UIHelper.set_value(label, count.ToString());
        // The text is written even at zero; the label is then just hidden.
        NGUITools.SetActive(label, count > 0);
    }

    private void on_notice_active_listener(NoticeType notice_type, bool is_active) {
        // The changed type and flag are not used: any change recounts every badge, but only while
        // the menu is showing.
        if (IsShowing) {
            refresh_notices();
        }
    }
    #endregion
}
