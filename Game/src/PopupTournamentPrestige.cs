/*
 * Confirmation popup warning that joining the tournament affects prestige. Its text is built from
 * the plural display name of the active prestige currency, and confirming opens the prestige
 * confirmation popup. It also shows a countdown to the tournament's end.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/Popups/PopupTournamentPrestige")]
public class PopupTournamentPrestige : PopupConfirmation {
    #region Methods

    /// <summary>
    /// Both descriptions insert the plural name of the active prestige currency before they are
    /// passed to the confirmation base.
    /// </summary>
    public override void show(params object[] args) {
        var prestige_title = StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL[KingdomManager.ActiveCurrencyPrestige];
        var description = Localization.Format("DESCRIPTION_TOURNAMENT_PRESTIGE_WARNING", prestige_title);
        var secondary_description = Localization.Format("DESCRIPTION_TOURNAMENT_PRESTIGE_WARNING_INFO", prestige_title);
        base.show(
            Localization.Get("TITLE_PRESTIGE_WARNING"),
            description,
            secondary_description,
            args.get_enum<UIShowSource>());
    }

    /// <summary>
    /// The confirmation popup opens only while no decision has been recorded yet.
    /// </summary>
    public override void invoke_confirm_callback() {
        if (DescisionState == DescisionState.None) {
            PopupManager.show<PopupPrestigeConfirmation>(UIShowSource.PopupTournamentPrestigeConfirm);
        }
    }

    protected override void on_show_start() {
        base.on_show_start();

        start_timer();
    }

    protected override void fetch_seconds() {
        m_seconds = TournamentManager.SecondsRemaining;
    }

    #endregion
}
