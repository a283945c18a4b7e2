/*
 * A confirmation for signing out of Google Play Games. Declining reopens PopupGameSocial, while
 * confirming dismisses the popup and logs out.
 */
using UnityEngine;

public class PopupGooglePlaySignOut : PopupBase
{
    #region Buttons

    public void on_decline_click()
    {
        dismiss();
        PopupManager.show<PopupGameSocial>(UIShowSource.PopupGooglePlaySignOutButtonDecline);
    }

    public void on_sign_out_click()
    {
        dismiss();
        GCGooglePlayGamesManager.Instance.logout();
    }
    
    public override bool navigate_backwards()
    {
        // Back navigation acts as decline only when the base handles it, and then returns true.
        if (base.navigate_backwards())
        {
            on_decline_click();
            return true;
        }

        return false;
    }

    #endregion
}
