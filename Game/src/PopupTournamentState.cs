/*
 * Tournament status popup that shows the section for the current feature state and a
 * top-percentile reward preview. While the tournament is active, it flags a promotion when the
 * league is higher than the one saved at the last dismissal. The saved tier and sub tier are kept
 * per lineage under keys built in on_show_start, and on_dismiss_start stores the current league. A
 * tournament state change closes the popup.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/Popups/PopupTournamentState")]
public class PopupTournamentState : PopupBase {
    #region Constants

    /// <summary>
    /// Format strings filled with the active lineage type, so each lineage keeps its own saved
    /// league.
    /// </summary>
    private const string SAVE_KEY_SUB_TIER = "PopupTournamentState::SubTier{0}";
    private const string SAVE_KEY_TIER_TYPE = "PopupTournamentState::TierType{0}";

    #endregion

    #region Fields

    [SerializeField] private GameObject m_display_active = null;
    [SerializeField] private GameObject m_display_concluding = null;
    [SerializeField] private GameObject m_display_facebook = null;
    [SerializeField] private GameObject m_display_preview = null;
    [SerializeField] private GameObject m_display_promotion = null;
    [SerializeField] private GameObject m_display_scoring = null;

    [SerializeField] private WidgetTournamentReward m_widget_reward = null;

    [SerializeField] private UILabel[] m_label_leauge = null;
    [SerializeField] private UILabel[] m_label_timers = null;

    /// <summary>
    /// Filled in on_show_start; the Previous properties read and write through these keys, so they
    /// need a show to have started first.
    /// </summary>
    private string s_save_key_current_sub_tier = null;
    private string s_save_key_current_tier_type = null;

    #endregion

    #region Properties

    public static bool IsPending { get; set; }

    private TierType PreviousTierType {
        // Defaults to Bronze when nothing has been saved for this lineage.
        get { return SaveSystem.get_enum<TierType>(s_save_key_current_tier_type, TierType.Bronze); }
        set { SaveSystem.set_enum<TierType>(s_save_key_current_tier_type, value); }
    }

    private SubTier PreviousSubTier {
        get { return SaveSystem.get_enum<SubTier>(s_save_key_current_sub_tier, SubTier.One); }
        set { SaveSystem.set_enum<SubTier>(s_save_key_current_sub_tier, value); }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Pending is dropped when the tournament is unavailable or when it is concluding with its
    /// reward claimed. Otherwise, a pending popup is shown once and the flag is cleared.
    /// </summary>
    public static bool show_if_pending(UIShowSource source) {
        if (!TournamentManager.IsAvailable) {
            IsPending = false;
        }

        if (TournamentManager.FeatureState == FeatureState.Concluding &&
            TournamentManager.IsRewardClaimed) {
            IsPending = false;
        }

        if (!IsPending) {
            return false;
        }

        PopupManager.show<PopupTournamentState>(source);

        IsPending = false;
        return true;
    }

    #region UI Callbacks

    public void on_advisors_click() {
        dismiss();
        PopupManager.show<PopupAdvisorTournament>(UIShowSource.PopupTournamentStateButtonAdvisors);
    }

    public void on_claim_click() {
        dismiss();
        ScreenManager.show<ScreenTournamentLeaderboard>(UIShowSource.PopupTournamentStateButtonClaim);
    }

    public void on_rewards_click() {
        dismiss();
        ScreenManager.show<ScreenTournamentRewards>(UIShowSource.PopupTournamentStateButtonRewards);
    }

    #endregion

    #region Overridden Methods

    protected override void on_show_start() {
        base.on_show_start();

        // Keys are built per lineage before the Previous properties are read below.
        var lineage_type = EnumCache.LINEAGE_TYPE[TournamentManager.ActiveLineage];
        s_save_key_current_sub_tier = string.Format(SAVE_KEY_SUB_TIER, lineage_type);
        s_save_key_current_tier_type = string.Format(SAVE_KEY_TIER_TYPE, lineage_type);

        var feature_state = TournamentManager.FeatureState;

        NGUITools.SetActive(m_display_active, feature_state == FeatureState.Active);
        NGUITools.SetActive(m_display_preview, feature_state == FeatureState.Preview);
        NGUITools.SetActive(m_display_scoring, feature_state == FeatureState.Scoring);
        NGUITools.SetActive(m_display_concluding, feature_state == FeatureState.Concluding);

        NGUITools.SetActive(m_display_facebook, !GCFacebookManager.Instance.IsLoggedIn);

        if (feature_state == FeatureState.Active) {
            var league = TournamentManager.CurrentLeague;
            // Promotion means a higher tier, or the same or a higher tier with a higher sub tier.
            // For example, the same tier with a sub tier raised by one counts, while the same tier
            // and sub tier does not.
            var is_promoted =
                (league.TierType > PreviousTierType) ||
                (league.TierType >= PreviousTierType && league.SubTier > PreviousSubTier);
            NGUITools.SetActive(m_display_promotion, is_promoted);
        }

        UIHelper.set_value(m_label_leauge, TournamentManager.CurrentLeague);
        // The reward widget always shows the top-one-percentile reward.
        m_widget_reward.populate(TournamentManager.get_reward(Percentile.TopOne));

        start_timer();
    }

    /// <summary>
    /// The current league is saved only while the tournament is active, and becomes the baseline
    /// for the next promotion check.
    /// </summary>
    protected override void on_dismiss_start() {
        base.on_dismiss_start();

        if (TournamentManager.FeatureState == FeatureState.Active) {
            var league = TournamentManager.CurrentLeague;
            PreviousTierType = league.TierType;
            PreviousSubTier = league.SubTier;
        }
    }

    protected override void fetch_seconds() {
        m_seconds = TournamentManager.SecondsRemaining;
    }

    /// <summary>
    /// Copies the base timer label's text into every extra timer label.
    /// </summary>
    protected override void on_timer_changed() {
        UIHelper.set_value(m_label_timers, m_label_timer.text);
    }

    #endregion

    #region Listeners

    protected override void add_listeners() {
        base.add_listeners();
        TournamentManager.on_tournament_state_changed_event += on_tournament_state_changed_listener;
    }

    private void on_tournament_state_changed_listener() {
        dismiss();
    }

    #endregion

    #endregion
}
