// Stand-in for the app-store utilities: no other application is installed on this device.
public static class MarketUtilities
{
    #region Methods

    public static bool is_application_installed(string package_name)
    {
        return false;
    }

    #endregion
}
