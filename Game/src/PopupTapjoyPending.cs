/*
 * Offers a pending Tapjoy prompt when nothing else is on screen. The player can turn it off for
 * good with a toggle, and that choice is saved through SaveSystem.
 */
using UnityEngine;

public class PopupTapjoyPending : PopupBase {
    #region Fields

    [SerializeField]
    private UIToggle m_toggle;

    private const string SAVE_KEY_SUPPRESSED = "PopupTapjoyPending::Suppressed";
    #endregion

    public static bool Pending { get; set; }

    public static bool IsSuppressed {
        get { return SaveSystem.get_bool(SAVE_KEY_SUPPRESSED, false); }
        private set { SaveSystem.set_bool(SAVE_KEY_SUPPRESSED, value); }
    }

    public static bool show_if_pending() {
        // Returning here leaves Pending set, so a later call can still show the popup.
        if (!Pending || PopupManager.is_any_active() || TutorialManager.is_any_active()) {
            return false;
        }
        // The flag is cleared before the suppression check, so a suppressed prompt is used up
        // without being shown.
        Pending = false;
        if (IsSuppressed) {
            return false;
        }
        PopupManager.get<PopupTapjoyPending>().show(UIShowSource.Untracked);
        return true;
    }

    #region UI

    public override void on_tapjoy_click() {
        dismiss();
        base.on_tapjoy_click();
    }
    #endregion
    #region PopupBase

    protected override void on_dismiss_start() {
        base.on_dismiss_start();
        // A checked toggle at dismissal saves the suppression. Only this class can set it.
        if (m_toggle.value) {
            IsSuppressed = true;
        }
    }
    #endregion
}
