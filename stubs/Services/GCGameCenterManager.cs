// Stand-in for the Game Center wrapper: this device is not an iOS device, so no one is signed in.
public static class GCGameCenterManager
{
    #region Properties

    public static bool IsLoggedIn { get { return false; } }

    #endregion
}
