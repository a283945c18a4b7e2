using System;
using UnityEngine;

/// <summary>
/// Asks the player to turn notifications on. IsPending marks that it should be shown at the next
/// chance (for example after a profit boost starts).
/// </summary>
public class PopupNotificationsReminder : PopupBase
{
    public static bool IsPending { get; set; }

    /// <summary>
    /// Shown once per pending request, and only while notifications are off.
    /// </summary>
    public static bool show_if_pending(UIShowSource source)
    {
        if (!IsPending)
        {
            return false;
        }

        IsPending = false;
        if (Main.NotificationsOn)
        {
            return false;
        }

        PopupManager.show<PopupNotificationsReminder>(source);
        return true;
    }

    #region public methods
    public void on_confirm_click()
    {
        dismiss();
        Main.NotificationsOn = true;
        PopupNotificationsEnabled.show_if_unclaimed(UIShowSource.PopupNotificationsReminderButtonConfirm);
    }
    #endregion
}
