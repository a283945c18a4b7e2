/*
 * Lets a player choose a tournament user name, with a generated "Player#" name proposed when the
 * name is still a default. Confirming strips spaces, validates the name, saves it and moves on to
 * the prestige warning popup; an invalid name shows an error and leaves this popup open.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/Popups/PopupTournamentUserName")]
public class PopupTournamentUserName : PopupBase {
    #region Fields
    
    [SerializeField] private UIInput m_input = null;
    
    #endregion

    #region Methods

    #region UI Callbacks

    public void on_confirm_click() {
        // Leading, trailing and inner spaces are all removed before validation.
        var player_name = m_input.value.Trim();
        player_name = player_name.Replace(" ", string.Empty);
        // On failure, only the error popup opens; this popup stays open for another try.
        if (!PlayerManager.is_valid_user_name(player_name)) {
            PopupManager.show<PopupGenericMessage>(Localization.Get("TITLE_ERROR"), Localization.Get("ERROR_BANNED_WORD"));
            return;
        }

        dismiss();
        PlayerManager.set_user_name(player_name);
        PopupManager.show<PopupTournamentPrestige>(UIShowSource.PopupTournamentUserNameButtonConfirm);
    }

    /// <summary>
    /// Username validation is restored once the text no longer starts with the generated prefix.
    /// </summary>
    public void on_input_changed() {
        if (!m_input.value.StartsWith("Player#")) {
            m_input.validation = UIInput.Validation.Username;
        }
    }

    #endregion

    #region Overridden Methods

    protected override void on_show_start() {
        base.on_show_start();

        m_input.validation = UIInput.Validation.Username;

        // A name of "Player", or one that already has the prefix, is replaced by the prefix plus a
        // four-digit number from Random.Range, with validation turned off so the generated text
        // can be set.
        var player_name = PlayerManager.UserName;
        if (player_name == "Player" || player_name.StartsWith("Player#")) {
            player_name = "Player#" + Random.Range(1000, 9999);
            m_input.validation = UIInput.Validation.None;
        }

        m_input.value = player_name;
    }

    #endregion

    #endregion
}
