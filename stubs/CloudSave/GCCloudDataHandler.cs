// Stand-in for the cloud data handler: posts to the local cloud folder finish at once, so no post is ever
// still processing; clearing a user removes their folder.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class GCCloudDataHandler
{
    #region Properties

    public static string DeviceId { get; private set; }

    public static bool IsPostProcessBusy { get { return false; } }

    #endregion

    #region Methods

    public static void initialize(string device_id)
    {
        DeviceId = device_id;
    }

    public static void clear_user_data(List<string> user_ids)
    {
        for (int i = 0; i < user_ids.Count; i++)
        {
            if (string.IsNullOrEmpty(user_ids[i]))
                continue;

            string folder = Path.Combine(CloudSaveHandler.CloudPath, user_ids[i]);
            if (Directory.Exists(folder))
                Directory.Delete(folder, true);

            Debug.Log("GCCloudDataHandler: cleared cloud data of " + user_ids[i]);
        }
    }

    #endregion
}
