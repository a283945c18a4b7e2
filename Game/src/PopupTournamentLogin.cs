/*
 * Tournament login choice: each button closes this popup and opens either the Facebook info popup
 * or the guest user-name popup.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/Popups/PopupTournamentLogin")]
public class PopupTournamentLogin : PopupBase {
    #region Methods

    #region UI Callbacks

    public void on_facebook_click() {
        dismiss();
        PopupManager.show<PopupFacebookInfo>(UIShowSource.PopupTournamentLoginButtonFacebook);
    }

    public void on_guest_click() {
        dismiss();
        PopupManager.show<PopupTournamentUserName>(UIShowSource.PopupTournamentLoginButtonGuest);
    }

    #endregion

    #endregion
}
