using System;
using UnityEngine;

/// <summary>
/// Asks the player to turn notifications on. IsPending marks that it should be shown at the next
/// chance (for example after a profit boost starts).
/// </summary>
public class PopupNotificationsReminder : PopupBase
{
    public static bool IsPending { get; set; }

    #region public methods
    public void on_confirm_click()
    {
        throw new NotImplementedException();
    }
    #endregion
}
