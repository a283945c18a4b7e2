// Stand-in for the asset-bundle downloader: there is nothing to download, so setup completes at once and
// no bundle is on disk.
using UnityEngine;

public static class AssetBundleManager
{
    #region Methods

    public static void setup()
    {
        Debug.Log("AssetBundleManager: no bundles to download");
    }

    public static bool is_available_on_disk(System.Enum asset_bundle_type)
    {
        return false;
    }

    #endregion
}
