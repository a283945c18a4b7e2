// Stand-in for the cloud patch service: a patch is a save state waiting in the local cloud folder's
// "patches" subfolder; fetching applies each one (oldest name first) as a cloud load, then removes it.
using System.IO;
using UnityEngine;

public static class CloudPatchHandler
{
    #region Constants

    public const string PATCHES_FOLDER = "patches";

    #endregion

    #region Properties

    public static bool IsCustomerSupportTool { get { return false; } }

    public static string PatchesPath { get { return Path.Combine(CloudSaveHandler.CloudPath, PATCHES_FOLDER); } }

    #endregion

    #region Methods

    public static void setup()
    {
        Directory.CreateDirectory(PatchesPath);
    }

    public static void fetch_new_cloud_data()
    {
        if (!Directory.Exists(PatchesPath))
            return;

        string[] files = Directory.GetFiles(PatchesPath);
        System.Array.Sort(files, System.StringComparer.Ordinal);

        for (int i = 0; i < files.Length; i++)
        {
            byte[] data = File.ReadAllBytes(files[i]);
            File.Delete(files[i]);
            Debug.Log("CloudPatchHandler: applying patch " + Path.GetFileName(files[i]));
            CloudSaveHandler.apply(data);
        }
    }

    #endregion
}
