// Stand-in for the cloud-save manager: lists the states kept in the local cloud folder for the signed-in
// user (save type to unix-second ids) and loads one of them back.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public static class GCCloudSaveManager
{
    #region Properties

    public static Dictionary<string, List<int>> header
    {
        get
        {
            Dictionary<string, List<int>> dictionary = new Dictionary<string, List<int>>();
            string user_id = CloudSaveHandler.PrimaryId;
            string folder = string.IsNullOrEmpty(user_id) ? null : Path.Combine(CloudSaveHandler.CloudPath, user_id);
            if (folder == null || !Directory.Exists(folder))
                return dictionary;

            foreach (string save_type_folder in Directory.GetDirectories(folder))
            {
                string save_type = Path.GetFileName(save_type_folder);
                dictionary[save_type] = get_ids(user_id, save_type);
            }

            return dictionary;
        }
    }

    #endregion

    #region Methods

    /// <summary>
    /// The state is looked up under the user's id first, then under each secondary id.
    /// </summary>
    public static void load_save_state(string user_id, List<string> secondary_ids, string save_type, int id)
    {
        List<string> user_ids = new List<string>();
        user_ids.Add(user_id);
        if (secondary_ids != null)
            user_ids.AddRange(secondary_ids);

        for (int i = 0; i < user_ids.Count; i++)
        {
            string path = get_path(user_ids[i], save_type, id);
            if (File.Exists(path))
            {
                Debug.Log("GCCloudSaveManager: loading " + path);
                CloudSaveHandler.apply(File.ReadAllBytes(path));
                return;
            }
        }

        Debug.LogWarning(string.Format("GCCloudSaveManager: no state {0} of type {1} for {2}", id, save_type, user_id));
    }

    internal static List<int> get_ids(string user_id, string save_type)
    {
        List<int> ids = new List<int>();
        string folder = Path.Combine(CloudSaveHandler.CloudPath, user_id, save_type);
        if (!Directory.Exists(folder))
            return ids;

        foreach (string file in Directory.GetFiles(folder, "*" + CloudSaveHandler.SAVE_EXTENSION))
        {
            int id;
            if (int.TryParse(Path.GetFileNameWithoutExtension(file), out id))
                ids.Add(id);
        }

        ids.Sort();
        return ids;
    }

    private static string get_path(string user_id, string save_type, int id)
    {
        return Path.Combine(CloudSaveHandler.CloudPath, user_id, save_type, id + CloudSaveHandler.SAVE_EXTENSION);
    }

    #endregion
}
