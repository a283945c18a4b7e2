/*
 * Shows the profit boost popup for the active lineage and lets the player start a boost by paying
 * premium currency or a profit boost token, or by watching a video. Each path that changes state
 * calls refresh. refresh reads the boost and resource managers, sets the buttons, tier displays
 * and labels, restarts the timer, and plays an extra-hours flyoff when a recent activation left a
 * delay. The static IsPending flag lets other code reopen the popup through show_if_pending. It is
 * set after a video reward and cleared by show_if_pending and by dismiss.
 */
using UnityEngine;

public class PopupProfitBoost : PopupBase {
    //--------------------------------------------------------------------------
    // Fields - serialized.

    [SerializeField] private Transform m_flyoff_origin;

    [SerializeField] private WidgetPlayerResource m_widget_player_resource;

    [SerializeField] private UIButton m_button_purchase;
    [SerializeField] private UIButton m_button_video;

    [SerializeField] private UILabel   m_label_active;
    [SerializeField] private UILabel   m_label_actived;
    [SerializeField] private UILabel   m_label_activate_price;
    [SerializeField] private UILabel   m_label_duration;
    [SerializeField] private UILabel   m_label_inactive;
    [SerializeField] private UILabel   m_label_title;
    [SerializeField] private UILabel[] m_label_multiplier;

    /// <summary>
    /// Display groups toggled together by refresh: the first three follow the boost activity, the
    /// rest follow the bonus tier, and at most one tier group ends up on.
    /// </summary>
    [SerializeField] private GameObject[] m_display_active;
    [SerializeField] private GameObject[] m_display_actived;
    [SerializeField] private GameObject[] m_display_inactive;
    [SerializeField] private GameObject[] m_display_none;
    [SerializeField] private GameObject[] m_display_bronze;
    [SerializeField] private GameObject[] m_display_silver;
    [SerializeField] private GameObject[] m_display_gold;
    [SerializeField] private GameObject[] m_display_platinum;

    //--------------------------------------------------------------------------
    // Fields - runtime.

    private float m_is_flyoff_delay = -1f;

    //--------------------------------------------------------------------------
    // Properties.

    public static bool IsPending { get; set; }

    //--------------------------------------------------------------------------

    public Transform ButtonActivateTransform {
        get {
            // The purchase button wins if it is active. refresh keeps the two buttons in opposite
            // states, so once it has run at most one of them is active and null means neither is.
            if ((m_button_purchase != null) && m_button_purchase.gameObject.activeSelf) {
                return m_button_purchase.transform;
            }
            if ((m_button_video != null) && m_button_video.gameObject.activeSelf) {
                return m_button_video.transform;
            }
            return null;
        }
    }

    //--------------------------------------------------------------------------
    // Methods.

    public static bool show_if_pending(global::UIShowSource source) {
        // Returns false and shows nothing unless a request is pending; otherwise shows the popup
        // and clears the flag, so one request opens it once.
        if (!IsPending) {
            return false;
        }

        global::PopupManager.show<global::PopupProfitBoost>(source);
        IsPending = false;
        return true;
    }

    //--------------------------------------------------------------------------

    public void on_purchase_click() {
        global::PlayerResourceDelta activation_price = global::ProfitBoostManager.get_activation_price();

        // Any price that is not premium currency is a profit boost token.
        global::ProfitBoostSource boost_source = activation_price.PlayerResourceType == global::PlayerResourceType.CurrencyPremium
                                                     ? global::ProfitBoostSource.CurrencyPremium
                                                     : global::ProfitBoostSource.TokenProfitBoost;
        // A false result from remove_amount means the price could not be paid; the boost stays off
        // and the not-enough-currency popup opens with the same price delta.
        bool has_resources = global::PlayerResourceManager.remove_amount(activation_price, global::PlayerResourceSource.ProfitBoost);
        if (!has_resources) {
            global::PopupManager.show<global::PopupNotEnoughCurrency>(activation_price
                                                                    , global::UIShowSource
                                                                          .PopupProfitBoostButtonActivate);
            return;
        }

        global::PopupNotificationsReminder.IsPending = true;
        global::ProfitBoostManager.activate_boost(global::KingdomManager.ActiveLineage, boost_source);
        // A non-negative delay makes the following refresh play the extra-hours flyoff 0.10
        // seconds after the click.
        m_is_flyoff_delay = 0.10f;
        refresh();
    }

    public override bool on_incent_complete(int points = 0) {
        // Zero or negative points mean the video gave no reward, so nothing is activated and false
        // tells the caller so.
        if (points <= 0) {
            return false;
        }

        // Unlike the purchase path this sets IsPending, so a later show_if_pending call reopens
        // the popup, and it waits longer, 1.25 seconds, before the flyoff.
        IsPending = true;
        global::PopupNotificationsReminder.IsPending = true;
        global::ProfitBoostManager.activate_boost(global::KingdomManager.ActiveLineage, ProfitBoostSource.Video);
        m_is_flyoff_delay = 1.25f;
        refresh();
        return true;
    }

    protected override void on_show_start() {
        base.on_show_start();

        // Opened from the not-enough-currency popup's profit boost bonus button, the popup goes
        // straight to the video flow and dismisses itself instead of refreshing.
        if (ShowSource == UIShowSource.PopupNotEnoughCurrencyButtonProfitBoostBonus) {
            on_watch_video_click();
            dismiss();
        }
        else {
            refresh();
        }
    }

    protected override void on_dismiss_start() {
        base.on_dismiss_start();
        // Clearing the delay keeps a later show of this popup from replaying an old activation's
        // flyoff.
        IsPending = false;
        m_is_flyoff_delay = -1f;
    }

    /// <summary>
    /// The base timer counts down from the seconds left on the active lineage's boost.
    /// </summary>
    protected override void fetch_seconds() {
        m_seconds =
            global::ProfitBoostManager.get_seconds_remaining(global::KingdomManager.ActiveLineage);
    }

    protected override void on_timer_complete() {
        base.on_timer_complete();
        // Rereads all state once the countdown ends, so the displays follow the boost's remaining
        // time.
        refresh();
    }

    //--------------------------------------------------------------------------

    private void refresh() {
        global::LineageType lineage_type = global::KingdomManager.ActiveLineage;
        global::ProfitBoostBonus.State bonus_state = global::ProfitBoostManager.get_bonus_state(lineage_type);

        // A boost is active while any seconds remain; the bonus counts as available when its state
        // is Invalid or Available.
        bool is_active = global::ProfitBoostManager.get_seconds_remaining(lineage_type) > 0;
        bool is_available = bonus_state == global::ProfitBoostBonus.State.Invalid
                         || bonus_state == global::ProfitBoostBonus.State.Available;
        bool has_token = global::PlayerResourceManager.get_amount(global::PlayerResourceType.TokenProfitBoost) > 0;

        int multiplier = (int)global::ProfitBoostManager.get_multiplier(lineage_type);

        // The video button shows only when no token is held and the AB flag is on. The next call
        // copies its opposite state onto the purchase button, so this call has to come first.
        NGUITools.SetActive(m_button_video
                          , !has_token && ((global::ABVariable<bool>)global::ABVariables.PROFIT_BOOST_IS_VIDEO_ENABLED).Value);
        NGUITools.SetActive(m_button_purchase, !m_button_video.gameObject.activeSelf);

        // The "actived" display starts off here and is turned on only by the exhausted-boost check
        // further down.
        NGUITools.SetActive(m_display_active, is_active);
        NGUITools.SetActive(m_display_actived, false);
        NGUITools.SetActive(m_display_inactive, !is_active);

        // Every tier display is cleared first, so the switch below turns on at most one group.
        NGUITools.SetActive(m_display_none, false);
        NGUITools.SetActive(m_display_bronze, false);
        NGUITools.SetActive(m_display_silver, false);
        NGUITools.SetActive(m_display_gold, false);
        NGUITools.SetActive(m_display_platinum, false);

        NGUITools.SetActive(m_widget_player_resource, has_token);

        // The tier falls back to None when the bonus is not available or there is no bonus object,
        // so in the other cases is_available is already true.
        global::TierType bonus_tier_type = is_available && global::ProfitBoostManager.ProfitBoostBonus != null
                                               ? global::ProfitBoostManager.ProfitBoostBonus.TierType
                                               : global::TierType.None;
        switch (bonus_tier_type) {
            case global::TierType.None: {
                NGUITools.SetActive(m_display_none, true);
                break;
            }

            case global::TierType.Bronze: {
                NGUITools.SetActive(m_display_bronze, is_available);
                break;
            }

            case global::TierType.Silver: {
                NGUITools.SetActive(m_display_silver, is_available);
                break;
            }

            case global::TierType.Gold: {
                NGUITools.SetActive(m_display_gold, is_available);
                break;
            }

            case global::TierType.Platinum: {
                NGUITools.SetActive(m_display_platinum, is_available);
                break;
            }
        }

        // With a token held, the purchase button depends on tokens remaining, otherwise on
        // purchases remaining; for example, zero purchases left with no token marks it
        // unavailable.
        m_button_purchase.IsAvailable =
            has_token
                ? global::ProfitBoostManager.get_num_tokens_remaining(lineage_type) > 0
                : global::ProfitBoostManager.get_num_purchases_remaining(lineage_type) > 0;
        m_button_video.IsAvailable = global::ProfitBoostManager.get_num_videos_remaining(lineage_type) > 0;

        // This runs after the availability checks so it overrides them: an active boost with no
        // additions left disables both buttons and shows the "actived" display.
        if (is_active && (global::ProfitBoostManager.get_num_additions_remaining(lineage_type) == 0)) {
            m_button_purchase.IsAvailable = m_button_video.IsAvailable = false;
            NGUITools.SetActive(m_display_actived, true);
        }

        // The duration label and the flyoff text both format the fixed value 4 with N0.
        string progress_pretty = 4d.ToString("N0");

        UIHelper.set_value(m_label_title, global::StringDefinitions.TITLE_PROFIT_BOOST_BONUS[bonus_tier_type]);
        UIHelper.set_loc(m_label_active
                       , "DESCRIPTION_PROFIT_BOOST_DURATION_ACTIVE"
                       , multiplier
                       , global::StringDefinitions.DISPLAY_NAMES_LINEAGE[lineage_type]);
        // A held token makes the price read as free; otherwise the activation price amount is
        // shown with two decimals.
        UIHelper.set_value(m_label_activate_price
                         , has_token
                               ? global::Localization.Get("LABEL_FREE")
                               : global::StringDefinitions.double_to_string(
                                     global::ProfitBoostManager.get_activation_price().Amount, 2));
        UIHelper.set_loc(m_label_duration, "DESCRIPTION_PROFIT_BOOST_DURATION", progress_pretty);
        UIHelper.set_loc(m_label_inactive, "LABEL_PROFIT_MULTIPLIER", multiplier);
        UIHelper.set_loc(m_label_actived, "PHRASE_ACTIVED",
                         StringDefinitions.DISPLAY_NAMES_PROFIT_BOOST_BONUS[bonus_tier_type]);
        UIHelper.set_loc(m_label_multiplier, "LABEL_PROFIT_MULTIPLIER", multiplier);

        start_timer();

        // Only a purchase or a video reward sets a non-negative delay, and dismiss puts it back to
        // -1, so a plain show or timer refresh after a fresh open plays no flyoff.
        if (m_is_flyoff_delay >= 0f) {
            Choreography.Options options = new Choreography.Options() { ChoreographyOrigin = m_flyoff_origin
                                                                      , ShowDelay = m_is_flyoff_delay };
            options.Text = Localization.Format("PHRASE_ADDITIONAL_HOURS"
                                             , 4d.ToString("N0"));
            options.BezierOptions = new BezierPath.Options() { IsEndMoving = true };

            FlyoffManager.show_flyoff<FlyoffTextUpPlayerResource>(options);
        }
    }
}
