// Stand-in for the network-state monitor: this machine counts as connected. A test may set isConnected to
// false to take the game offline.
using UnityEngine;

public static class NetworkStateManager
{
    #region Properties

    public static bool isConnected { get; set; } = true;

    #endregion

    #region Methods

    public static void stop()
    {
        Debug.Log("NetworkStateManager: stopped");
    }

    #endregion
}
