/*
 * Tells the player how much premium currency Tapjoy awarded and plays a currency flyoff. Static
 * PendingPoints holds the award until show_if_pending can display it, and showing it also clears
 * the pending prompt flag.
 */
using UnityEngine;

public class PopupTapjoySuccess : PopupBase {
    #region Fields

    [SerializeField]
    private Transform m_flyoff_origin;
    [SerializeField]
    private UILabel m_label_earned;

    private int m_points;
    #endregion

    public static int PendingPoints { get; set; }

    public static bool show_if_pending() {
        // With zero points or an active tutorial the award stays pending for a later call.
        if (PendingPoints == 0 || TutorialManager.is_any_active()) {
            return false;
        }
        PopupTapjoySuccess popup = PopupManager.get<PopupTapjoySuccess>();
        if (popup != null) {
            popup.show(PendingPoints);
        }
        // Points and the pending prompt are cleared, and true is returned, even if no popup
        // instance was found.
        PendingPoints = 0;
        PopupTapjoyPending.Pending = false;
        return true;
    }

    #region UI

    public override void on_tapjoy_click() {
        dismiss();
        base.on_tapjoy_click();
    }
    #endregion

    public void show(int points) {
        m_points = points;
        show(UIShowSource.Untracked);
    }

    #region PopupBase

    protected override void on_show_start() {
        base.on_show_start();
        // Any count of 1 or less uses the singular wording.
        string message = m_points > 1 ? "You earned {0}!" : "You earned a {0}!";
        m_label_earned.text = string.Format(message, StringDefinitions.build_string(PlayerResourceType.CurrencyPremium, m_points));
        // Input stays off until the flyoff ends. Its returned duration is the delay for
        // re-enabling input.
        disable_input(this);
        float time_flyoff = FlyoffManager.show_popup_resource_flyoffs(this, PlayerResourceType.CurrencyPremium, m_points, 0f, m_flyoff_origin);
        enable_input(this, time_flyoff);
    }
    #endregion
}
