/*
 * Asks the player to rate the game, send feedback or decline, closing the popup and raising a
 * static event for each of the three choices. Its label texts come from localization keys held in
 * AB variables.
 */
using System;
using UnityEngine;

public class PopupRateUs : PopupBase {
    //--------------------------------------------------------------------------
    // Fields - serialized.

    [SerializeField] private UILabel m_label_feedback;
    [SerializeField] private UILabel m_label_rate_us;
    [SerializeField] private string m_feedback_email;

    //--------------------------------------------------------------------------
    // Events.

    public static event Action on_decline_click_event;
    public static event Action on_feedback_click_event;
    public static event Action on_rate_click_event;

    //--------------------------------------------------------------------------
    // Events - UI events.

    public void on_decline_click() {
        dismiss();

        if (on_decline_click_event != null) {
            on_decline_click_event();
        }
    }

    public void on_feedback_click() {
        // Opens the feedback screen when it can be used; otherwise the popup stays up and the
        // serialized email address is opened as a URL.
        if (ScreenSendFeedback.IsAvailable) {
            dismiss();
            ScreenManager.show<ScreenSendFeedback>(UIShowSource.PopupRateUsButtonFeedback);
        }
        else {
            UIManager.open_url(m_feedback_email);
        }

        if (on_feedback_click_event != null) {
            on_feedback_click_event();
        }
    }

    public void on_offer_wall_support_click() {
        dismiss();
        UIManager.open_url(((ABVariable<string>)ABVariables.TAPJOY_SUPPORT_URL).Value);
    }

    public void on_rate_us_click() {
        dismiss();

        // Listeners run before the store page opens.
        if (on_rate_click_event != null) {
            on_rate_click_event();
        }

        UIManager.open_url(Main.WebAddressMarket);
    }

    //--------------------------------------------------------------------------
    // Methods - overrides.

    protected override void on_show_start() {
        base.on_show_start();
        // The localization keys themselves come from AB variables, so each test group can show
        // different text.
        UIHelper.set_loc(m_label_feedback, ((ABVariable<string>)ABVariables.RATE_US_FEEDBACK_LOCALIZATION_KEY).Value);
        UIHelper.set_loc(m_label_rate_us, ((ABVariable<string>)ABVariables.RATE_US_RATE_LOCALIZATION_KEY).Value);
    }
}
