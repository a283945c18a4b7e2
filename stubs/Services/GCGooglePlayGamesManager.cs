// Stand-in for the Google Play Games wrapper: login signs in the local player at once; logout signs out.
using System;
using UnityEngine;

/// <summary>
/// login and logout raise their event only when IsLoggedIn actually changes; repeated calls do
/// nothing.
/// </summary>
public class GCGooglePlayGamesManager
{
    #region Events

    public static event Action on_login_complete_event;
    public static event Action on_logout_complete_event;

    #endregion

    #region Properties

    public static GCGooglePlayGamesManager Instance { get; } = new GCGooglePlayGamesManager();

    public bool IsLoggedIn { get; private set; }

    #endregion

    #region Methods

    public void login()
    {
        if (IsLoggedIn)
            return;

        IsLoggedIn = true;
        Debug.Log("GCGooglePlayGamesManager: logged in");

        if (on_login_complete_event != null)
            on_login_complete_event();
    }

    public void logout()
    {
        if (!IsLoggedIn)
            return;

        IsLoggedIn = false;
        Debug.Log("GCGooglePlayGamesManager: logged out");

        if (on_logout_complete_event != null)
            on_logout_complete_event();
    }

    #endregion
}
