/*
 * Shows a single resource reward, either directly or after a crate-opening animation, and then
 * lets the player claim it or swap it for a video-exchange reward. Showing goes through show,
 * invoke_show, base.show and on_show_start, which then runs either show_reward or
 * show_reward_crate_animation; the animation route reaches show_reward when the crate finishes
 * opening. Claiming plays resource flyoffs and dismisses once the longest flyoff has finished. A
 * successful video exchange swaps the reward, stores it in the static Pending, and show_if_pending
 * shows that stored reward again later. On dismissal the festival crate instance is returned to
 * its pool and the flyoff widgets prepared at show start are unpaused.
 */
using UnityEngine;
using System;

[AddComponentMenu("2D Toolkit/UI/Popups/PopupReward")]
public class PopupReward : PopupBase {
    #region Events

    /// <summary>
    /// Raised from on_watch_video_click with the reward currently shown, before the base class
    /// handles the video request.
    /// </summary>
    public static event Action<RewardPlayerResource> on_watch_click_event;

    #endregion

    #region Fields

    [SerializeField] private GameObject m_display_advisor_perk = null;
    [SerializeField] private GameObject m_display_default = null;
    [SerializeField] private GameObject m_display_festival = null;
    [SerializeField] private GameObject m_display_incent_offer = null;
    [SerializeField] private GameObject m_display_incent_success = null;
    [SerializeField] private GameObject m_display_reveal = null;
    [SerializeField] private GameObject m_display_reward_crate = null;
    [SerializeField] private Transform m_anchor_festival_crate = null;
    [SerializeField] private Transform m_flyoff_origin = null;
    [SerializeField] private UILabel m_label_currency_festival = null;
    [SerializeField] private UILabel m_label_description = null;
    [SerializeField] private WidgetPlayerResourceDelta m_widget_currency = null;
    [SerializeField] private WidgetPlayerResourceDelta m_widget_token = null;
    [SerializeField] private WidgetPlayerResourceDelta m_widget_vip = null;
    [SerializeField] private WidgetRewardCrate m_widget_reward_crate = null;

    /// <summary>
    /// Set by invoke_show from the show source (daily gift, Facebook invite or quests). It is
    /// called with the reward when the player claims or asks for a video; for any other source it
    /// is null.
    /// </summary>
    private Action<RewardPlayerResource> m_callback = null;
    private RewardPlayerResource m_reward = null;
    /// <summary>
    /// Exchange offer fetched in show_reward. When a video completes, on_incent_complete promotes
    /// it to m_reward; a null value hides the offer display.
    /// </summary>
    private RewardPlayerResource m_reward_incent = null;
    /// <summary>
    /// Flyoff widgets prepared in on_show_start; on_dismiss_start unpauses them and clears the
    /// references.
    /// </summary>
    private WidgetPlayerResource m_widget_flyoffs = null;
    private WidgetPlayerResource m_widget_flyoffs_festival = null;
    private WidgetRewardCrate m_widget_festival_crate = null;
    /// <summary>
    /// Set after a completed video exchange so the next show_reward turns on the success display.
    /// It is cleared in on_dismiss_start.
    /// </summary>
    private bool m_incent_successful = false;
    /// <summary>
    /// Chooses between the crate-opening animation and the direct reward view in on_show_start.
    /// </summary>
    private bool m_show_animation = false;

    #endregion

    #region Properties

    /// <summary>
    /// Reward waiting to be shown by show_if_pending; on_incent_complete sets it with the exchanged
    /// reward.
    /// </summary>
    public static RewardPlayerResource Pending { get; set; }

    /// <summary>
    /// Returns Invalid while no reward has been assigned.
    /// </summary>
    public RewardSouce RewardSouce {
        get { return (m_reward != null) ? m_reward.Source : RewardSouce.Invalid; } }

    #endregion

    #region Methods

    /// <summary>
    /// Shows the pending reward without the crate animation (the false argument) and clears
    /// Pending, so each stored reward is shown at most once; returns false when nothing is pending.
    /// </summary>
    public static bool show_if_pending(UIShowSource source) {
        if (Pending == null) {
            return false;
        }
        PopupManager.show<PopupReward>(Pending, false, source);

        Pending = null;
        return true;
    }

    /// <summary>
    /// Expects a RewardPlayerResource and an optional bool among the args. The bool selects the
    /// crate animation and defaults to false; with no args nothing is shown.
    /// </summary>
    public override void show(params object[] args) {
        if (args.Length > 0) {
            invoke_show(args.get<RewardPlayerResource>(), args.get_bool(0, false), args);
        }
        // Unsupported operation - Need Reward Type
        else {
            // Do Nothing
        }
    }

    #region UI Callbacks

    /// <summary>
    /// Blocks input first so repeated taps cannot claim twice. A reward that is already claimed
    /// skips claim(); a failed claim closes the popup with no flyoffs and no callback.
    /// </summary>
    public void on_claim_click() {
        disable_input(this);

        if (!m_reward.IsClaimed && !m_reward.claim()) {
            dismiss();
            return;
        }

        // The main resource flies from m_flyoff_origin with no delay, and festival currency flies
        // from the festival display after 0.1 seconds.
        var delta_time = FlyoffManager.show_popup_resource_flyoffs(
            this,
            m_reward.PlayerResourceType,
            m_reward.PlayerResourceDelta.Amount,
            0.0f,
            m_flyoff_origin);
        // The popup waits for whichever flyoff batch ends last; for example, durations of 1.2 and
        // 0.8 seconds give a 1.2 second wait before on_flyoffs_complete dismisses.
        delta_time = Mathf.Max(delta_time, FlyoffManager.show_popup_resource_flyoffs(
            this,
            m_reward.CurrencyFestival,
            0.1f,
            m_display_festival.transform));

        this.wait_to_call(on_flyoffs_complete, delta_time);

        if (m_callback != null) {
            m_callback(m_reward);
        }
    }

    /// <summary>
    /// Notifies the source callback and the static event with the current reward, then leaves the
    /// video request to the base class.
    /// </summary>
    public override void on_watch_video_click() {
        if (m_callback != null) {
            m_callback(m_reward);
        }

        if (on_watch_click_event != null) {
            on_watch_click_event(m_reward);
        }

        base.on_watch_video_click();
    }

    /// <summary>
    /// A positive point count counts as success; zero or negative points leave the reward and popup
    /// unchanged and return false.
    /// </summary>
    public override bool on_incent_complete(int points = 0) {
        var success = (points > 0);

        if (success) {
            RewardManager.NumRewardsExchanged += 1;

            // The popup closes, and the exchanged reward replaces the current one and is queued in
            // Pending for its showing once the video is over.
            dismiss();
            // The exchange reward replaces the current one. The success flag is set after
            // dismiss(), so it survives until the re-shown popup reads it in show_reward.
            m_reward = m_reward_incent;
            m_reward_incent = null;
            m_incent_successful = true;

            Pending = m_reward;
        }

        return success;
    }

    /// <summary>
    /// The back action claims the reward, unless input-disable requests are still active after
    /// validation, in which case it is refused with false.
    /// </summary>
    public override bool navigate_backwards() {
        validate_disable_input_requests();
        if (m_disable_input_requests.Count > 0) {
            return false;
        }

        on_claim_click();

        return true;
    }

    #endregion

    #region Overridden Methods

    /// <summary>
    /// A popup shown without a reward closes at once.
    /// </summary>
    protected override void on_show_start() {
        base.on_show_start();

        if (m_reward == null) {
            dismiss();
            return;
        }

        // Flyoff widgets are prepared here, before the player claims, and are unpaused again on
        // dismissal.
        m_widget_flyoffs = FlyoffManager.prep_popup_resource_flyoffs(m_reward.PlayerResourceType);
        m_widget_flyoffs_festival = FlyoffManager.prep_popup_resource_flyoffs(m_reward.CurrencyFestival);

        // The perk, reveal and festival displays start hidden; show_reward and the crate-open
        // callback turn them on as needed.
        NGUITools.SetActive(m_display_advisor_perk, false);
        NGUITools.SetActive(m_display_reveal, false);
        NGUITools.SetActive(m_display_festival, false);

        if (m_show_animation) {
            show_reward_crate_animation();
        } else {
            show_reward();
        }
    }

    /// <summary>
    /// The success flag is reset so that a later, unrelated show starts with the normal displays.
    /// </summary>
    protected override void on_dismiss_start() {
        base.on_dismiss_start();

        m_incent_successful = false;

        // Only a crate created from festival resources goes back to the pool; the serialized
        // fallback crate belongs to the popup and is kept.
        if (m_widget_festival_crate != null && m_widget_festival_crate != m_widget_reward_crate) {
            m_widget_festival_crate.return_to_pool(false);
        }

        if (m_widget_flyoffs != null) {
            m_widget_flyoffs.unpause();
        }

        if (m_widget_flyoffs_festival != null) {
            m_widget_flyoffs_festival.unpause();
        }

        m_widget_festival_crate = null;
        m_widget_flyoffs = null;
        m_widget_flyoffs_festival = null;
    }

    #endregion

    #region Helper Methods

    /// <summary>
    /// A null reward returns before base.show, so the popup is never shown without a reward.
    /// </summary>
    private void invoke_show(RewardPlayerResource reward, bool show_animation, params object[] args) {
        if (reward == null) {
            return;
        }

        m_reward = reward;
        m_show_animation = show_animation;

        // The show source selects which manager's callback receives the claimed reward; untracked
        // or unlisted sources get no callback.
        var source = args.get_enum(UIShowSource.Untracked);

        // Currency pulling is set before base.show, because it depends on the new reward type.
        update_currency_pulling();

        switch (source) {
            case UIShowSource.PopupDailyGiftButtonCollect: m_callback = DailyGiftManager.on_reward_collected; break;
            case UIShowSource.PopupFacebookInviteButtonCollect: m_callback = FacebookRewardManager.on_reward_collected; break;
            case UIShowSource.ScreenQuestsButtonCollect: m_callback = QuestManager.on_reward_collected; break;
            default: m_callback = null; break;
        }

        base.show(args);
    }

    /// <summary>
    /// All three widgets are hidden, and exactly one is then populated. Soft currency, income
    /// multipliers, festival currency, premium, gold empire and crate keys use the currency widget,
    /// VIP types use the VIP widget, and every other type uses the token widget.
    /// </summary>
    private void populate_widget() {
        NGUITools.SetActive(m_widget_currency, false);
        NGUITools.SetActive(m_widget_token, false);
        NGUITools.SetActive(m_widget_vip, false);

        if (PlayerResourceManager.is_currency_soft(m_reward.PlayerResourceType) ||
            PlayerResourceManager.is_income_multiplier(m_reward.PlayerResourceType) ||
            PlayerResourceManager.is_currency_festival(m_reward.PlayerResourceType)) {
            m_widget_currency.populate(m_reward.PlayerResourceDelta, false);
            return;
        }

        switch (m_reward.PlayerResourceType) {
            case PlayerResourceType.CurrencyPremium:
            case PlayerResourceType.CurrencyGoldEmpire:
            case PlayerResourceType.CrateKey:
                m_widget_currency.populate(m_reward.PlayerResourceDelta, false);
                break;
            case PlayerResourceType.VIP:
            case PlayerResourceType.VIPTime:
                m_widget_vip.populate(m_reward.PlayerResourceDelta, false);
                break;
            default:
                m_widget_token.populate(m_reward.PlayerResourceDelta, false);
                break;
        }
    }

    /// <summary>
    /// Non-festival rewards use the serialized crate widget. Festival rewards load a tier-specific
    /// crate under the festival anchor once per showing and reuse it until dismissal.
    /// </summary>
    private void populate_widget_crate() {
        if (m_reward.Source != RewardSouce.Festival) {
            NGUITools.SetActive(m_widget_festival_crate, false);
            m_widget_reward_crate.populate(m_reward.TierType);
        } else {
            if (m_widget_festival_crate == null) {
                var decoration_type = DecorationType.Invalid;
                // Tiers other than Bronze, Silver and Gold leave the decoration type Invalid.
                switch (m_reward.TierType) {
                    case TierType.Bronze: decoration_type = DecorationType.CrateBronze; break;
                    case TierType.Silver: decoration_type = DecorationType.CrateSilver; break;
                    case TierType.Gold: decoration_type = DecorationType.CrateGold; break;
                }

                // When create returns null, the serialized crate is used as the fallback.
                m_widget_festival_crate =
                    ResourceManager.create<WidgetRewardCrate>(
                        FestivalManager.get_resource_id(decoration_type),
                        m_anchor_festival_crate,
                        true) ??
                    m_widget_reward_crate;
            }

            // The serialized crate stays visible only when it is acting as the festival fallback.
            NGUITools.SetActive(m_widget_reward_crate, m_widget_festival_crate == m_widget_reward_crate);
            m_widget_festival_crate.populate(m_reward.TierType);
        }
    }

    /// <summary>
    /// Picks the description by resource type. Soft and festival currency read "you got" plus the
    /// amount, while income multipliers and VIP time use a per-type format filled with the amount.
    /// The listed tokens and currencies also read "you got", profit-boost tokens show a fixed hour
    /// value, and any other type falls to the default branch.
    /// </summary>
    private void set_text() {
        if (PlayerResourceManager.is_currency_soft(m_reward.PlayerResourceType) ||
            PlayerResourceManager.is_currency_festival(m_reward.PlayerResourceType)) {
            UIHelper.set_loc(m_label_description, "DESCRIPTION_YOU_GOT", StringDefinitions.build_string(m_reward.PlayerResourceDelta));
        } else if (
            PlayerResourceManager.is_income_multiplier(m_reward.PlayerResourceType) ||
            m_reward.PlayerResourceType == PlayerResourceType.VIPTime) {
            UIHelper.set_value(m_label_description, string.Format(
                StringDefinitions.DESCRIPTIONS_PLAYER_RESOURCE[m_reward.PlayerResourceType],
                m_reward.PlayerResourceDelta.Amount));
        } else {
            switch (m_reward.PlayerResourceType) {
                case PlayerResourceType.TokenQuest:
                case PlayerResourceType.TokenQuestRefresh:
                case PlayerResourceType.TokenProductCurrencySoft :
                case PlayerResourceType.VIP:
                case PlayerResourceType.CurrencyPremium:
                case PlayerResourceType.CurrencyGoldEmpire:
                case PlayerResourceType.CrateKey:
                    UIHelper.set_loc(
                        m_label_description,
                        "DESCRIPTION_YOU_GOT",
                        StringDefinitions.build_string(m_reward.PlayerResourceDelta));
                    break;
                case PlayerResourceType.TokenProfitBoost:
                    var hours_time_scale = 4.0;
                    UIHelper.set_loc(
                        m_label_description,
                        "DESCRIPTION_FREE_PROFIT_BOOST",
                        hours_time_scale);
                    break;
                default:
                    // Amounts above 1 show the built amount string (for example, 3 tokens); an
                    // amount of 1 or less shows the plain per-type description.
                    if (m_reward.PlayerResourceDelta.Amount > 1.0) {
                        UIHelper.set_value(
                            m_label_description,
                            StringDefinitions.build_string(m_reward.PlayerResourceDelta));
                    } else {
                        UIHelper.set_value(
                            m_label_description,
                            StringDefinitions.DESCRIPTIONS_PLAYER_RESOURCE[m_reward.PlayerResourceType]);
                    }
                    break;
            }
        }
    }

    /// <summary>
    /// Runs directly on show, or after the crate animation. A new exchange offer is fetched on
    /// every call.
    /// </summary>
    private void show_reward() {
        populate_widget();
        set_text();

        m_reward_incent = RewardManager.fetch_incent_exchange_reward(m_reward, RewardSouce.AdVideo) as RewardPlayerResource;
        UIHelper.set_value(m_label_currency_festival, m_reward.CurrencyFestival);

        NGUITools.SetActive(m_display_advisor_perk, m_reward.IsAffectedByAdvisorPerk);
        NGUITools.SetActive(m_display_festival, m_reward.CurrencyFestival != null);
        // Exactly one of the success, offer and default displays ends up active. Success takes
        // priority, the offer needs a non-null exchange reward, and default covers the rest.
        NGUITools.SetActive(m_display_incent_success, m_incent_successful);
        NGUITools.SetActive(m_display_incent_offer, !m_display_incent_success.gameObject.activeSelf && m_reward_incent != null);
        NGUITools.SetActive(m_display_default, !m_display_incent_success.gameObject.activeSelf && !m_display_incent_offer.gameObject.activeSelf);
        NGUITools.SetActive(m_display_reward_crate, false);
    }

    /// <summary>
    /// Hides the reward displays and widgets and plays the crate's open animation. After the
    /// animation's returned duration, on_reward_crate_open_complete shows the reveal and the
    /// reward.
    /// </summary>
    private void show_reward_crate_animation() {
        UIHelper.set_loc(m_label_description, "PHRASE_OPENING_REWARD_CRATE");

        NGUITools.SetActive(m_display_incent_success, false);
        NGUITools.SetActive(m_display_incent_offer, false);
        NGUITools.SetActive(m_display_default, false);
        NGUITools.SetActive(m_display_reward_crate, true);

        NGUITools.SetActive(m_widget_currency, false);
        NGUITools.SetActive(m_widget_token, false);
        NGUITools.SetActive(m_widget_vip, false);

        populate_widget_crate();

        var anima_time = 0.0f;
        // The festival crate is always assigned for festival rewards, because
        // populate_widget_crate falls back to the serialized crate.
        if (m_reward.Source == RewardSouce.Festival) {
            anima_time = m_widget_festival_crate.play_open_animation();
        } else {
            anima_time = m_widget_reward_crate.play_open_animation();
        }
        this.wait_to_call(on_reward_crate_open_complete, anima_time);
    }

    /// <summary>
    /// Both pull flags are cleared first. Soft currency and income multipliers then pull soft
    /// currency, while premium currency, VIP and VIP time pull premium; other types pull neither.
    /// </summary>
    private void update_currency_pulling() {
        m_pull_currency_premium =
        m_pull_currency_soft = false;

        if (PlayerResourceManager.is_currency_soft(m_reward.PlayerResourceType) ||
            PlayerResourceManager.is_income_multiplier(m_reward.PlayerResourceType)) {
            m_pull_currency_soft = true;
            return;
        }

        switch (m_reward.PlayerResourceType) {
            case PlayerResourceType.CurrencyPremium:
            case PlayerResourceType.VIP:
            case PlayerResourceType.VIPTime:
                m_pull_currency_premium = true;
                break;
        }
    }

    #endregion

    #region Callbacks

    private void on_reward_crate_open_complete() {
        NGUITools.SetActive(m_display_reveal, true);
        show_reward();
    }

    private void on_flyoffs_complete() {
        dismiss();
    }

    #endregion

    #endregion
}
