// Stand-in for the Tapjoy offer-wall adapter: showing the wall is recorded in the log (the app paused and
// resumed meanwhile); points arrive only through AdSystem.debug_add_offer_wall_points (a test's own call).
using UnityEngine;

public static class TapjoyAdapter
{
    #region Enums

    public enum Method
    {
        PLACEMENT_SINGLE,
        PLACEMENT_MULTIPLE,
        OFFER_POINT,
    }

    #endregion

    #region Properties

    public static bool IsInitialized { get { return true; } }

    public static bool IsViewShowing { get { return false; } }

    public static Method RewardMethod { get; set; }

    #endregion

    #region Methods

    public static void action_complete(string action_id)
    {
        Debug.Log("TapjoyAdapter: action complete " + action_id);
    }

    public static void show_offer_wall(string placement_name)
    {
        Debug.Log("TapjoyAdapter: offer wall " + placement_name + " shown (" + RewardMethod + ")");
        AdSystem.play_in_background();
    }

    #endregion
}
