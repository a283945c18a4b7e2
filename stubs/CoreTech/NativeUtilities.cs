// Stand-in for the CoreTech native-utilities plugin: every permission is granted, and the device's
// advertiser and vendor ids are fixed local strings. DeviceUtilities sits in the global namespace, where
// the files that use it without `using CoreTech.NativeUtilities` find it.
using System;
using UnityEngine;
using CoreTech.NativeUtilities;

public static class DeviceUtilities
{
    #region Constants

    public const string ADVERTISER_ID = "00000000-0000-0000-0000-000000000001";

    #endregion

    #region Events

    /// <summary>
    /// The id is known from the start, so each listener hears it as it subscribes.
    /// </summary>
    public static event Action<string> OnAdvertiserIDObtained
    {
        add { value(ADVERTISER_ID); }
        remove { }
    }

    #endregion

    #region Properties

    public static bool IsAdTrackingEnabled { get { return true; } }

    public static string vendor_id { get { return "local-vendor-0001"; } }

    #endregion

    #region Methods

    public static bool is_permission_granted(AndroidDangerousPermissions permission)
    {
        return true;
    }

    public static void check_and_request_permission(AndroidDangerousPermissions permission)
    {
        NativeUtilitiesCallbackManager.on_request_permissions_result(permission, true);
    }

    #endregion
}

namespace CoreTech.NativeUtilities
{
    public enum AndroidDangerousPermissions
    {
        ACCESS_COARSE_LOCATION,
        WRITE_EXTERNAL_STORAGE,
    }

    public static class NativeUtilitiesCallbackManager
    {
        #region Events

        public static event Action<AndroidDangerousPermissions> OnRequestPermissionsResultDenied;
        public static event Action<AndroidDangerousPermissions> OnRequestPermissionsResultGranted;

        #endregion

        #region Methods

        internal static void on_request_permissions_result(AndroidDangerousPermissions permission, bool is_granted)
        {
            Action<AndroidDangerousPermissions> handler = is_granted ? OnRequestPermissionsResultGranted : OnRequestPermissionsResultDenied;
            if (handler != null)
                handler(permission);
        }

        #endregion
    }
}
