// Stand-in for the network time service: the server's clock is this machine's clock.
using System;
using UnityEngine;

public static class NetworkTime
{
    #region Properties

    public static DateTime Date { get; private set; }

    #endregion

    #region Methods

    public static void initialize()
    {
        Date = DateTime.UtcNow;
    }

    public static void update_network_date()
    {
        Date = DateTime.UtcNow;
        Debug.Log("NetworkTime: network date " + Date.ToString("u"));
    }

    #endregion
}
