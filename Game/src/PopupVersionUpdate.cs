/*
 * Prompts the player to update the game and opens the store address on confirm, but only once a
 * pending request meets the update, session, level and advisor conditions.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/Popups/PopupVersionUpdate")]
public class PopupVersionUpdate : PopupBase {
    public const int PLAYER_LEVEL_REQUIREMENT = 9;
    public const int SESSION_REQUIREMENT = 2;

    #region Properties

    public static bool IsPending { get; set; }

    #endregion

    #region Methods

    /// <summary>
    /// The pending flag is cleared before the conditions are checked, so a request that fails them
    /// is dropped rather than retried. The popup needs an available update, at least 2 sessions,
    /// level 9 or higher, and at least one Earth advisor unlocked.
    /// </summary>
    public static bool show_if_pending(UIShowSource source) {
        if (!IsPending) {
            return false;
        }

        IsPending = false;

        if (!ABVariables.IS_UPDATE_AVAILABLE.Value ||
            Main.Session < SESSION_REQUIREMENT ||
            PlayerManager.Level < PLAYER_LEVEL_REQUIREMENT ||
            Statistics.get_num_advisors_unlocked(LineageType.Earth) == 0) {
            return false;
        }

        PopupManager.show<PopupVersionUpdate>(source);
        return true;
    }

    #region UI Callbacks

    public void on_confirm_click() {
        dismiss();
        UIManager.open_url(Main.WebAddressMarket);
    }

    #endregion

    #endregion
}
