using System;
using UnityEngine;

/// <summary>
/// Thanks the player for turning notifications on and hands out the reward for it.
/// </summary>
public class PopupNotificationsEnabled : PopupBase
{
    #region public methods
    public void on_collect_click()
    {
        throw new NotImplementedException();
    }
    #endregion
}
