// Stand-in for the cloud-save service: a folder on this machine is the cloud
// (Application.persistentDataPath/cloud/<user id>/<save type>/<unix seconds>.sav). Posting writes the
// bytes there; loading reads a state back and hands it to on_load_data_event between the load begin and
// load complete events.
using System;
using System.IO;
using UnityEngine;

public static class CloudSaveHandler
{
    #region Constants

    public const string CLOUD_FOLDER = "cloud";
    public const string SAVE_EXTENSION = ".sav";
    public const string SAVE_TYPE = "default";

    public static readonly DateTime UNIX_EPOCH = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    #endregion

    #region Events

    public static event Action on_load_begin_event;
    public static event Action<byte[]> on_load_data_event;
    public static event Action on_load_complete_event;

    #endregion

    #region Properties

    public static string CloudPath { get { return Path.Combine(Application.persistentDataPath, CLOUD_FOLDER); } }

    public static string LastPostedFacebookId { get; private set; }

    /// <summary>
    /// The cloud account is the signed-in Facebook user; without one there is nowhere to post.
    /// </summary>
    public static string PrimaryId
    {
        get { return GCFacebookManager.Instance.IsLoggedIn ? GCFacebookManager.Instance.CurrentUser.Id : null; }
    }

    #endregion

    #region Methods

    public static void setup()
    {
        Directory.CreateDirectory(CloudPath);
        Debug.Log("CloudSaveHandler: cloud folder " + CloudPath);
    }

    public static void post(byte[] data, bool is_forced)
    {
        string user_id = PrimaryId;
        if (string.IsNullOrEmpty(user_id))
            return;

        string folder = Path.Combine(CloudPath, user_id, SAVE_TYPE);
        Directory.CreateDirectory(folder);

        int id = (int)(DateTime.UtcNow - UNIX_EPOCH).TotalSeconds;
        File.WriteAllBytes(Path.Combine(folder, id + SAVE_EXTENSION), data);
        LastPostedFacebookId = user_id;

        Debug.Log(string.Format("CloudSaveHandler: posted {0} bytes for {1} as {2}", data.Length, user_id, id));
    }

    /// <summary>
    /// Loads the newest state posted by the signed-in user. Returns false when there is none.
    /// </summary>
    public static bool load()
    {
        string user_id = PrimaryId;
        if (string.IsNullOrEmpty(user_id))
            return false;

        int newest = -1;
        foreach (int id in GCCloudSaveManager.get_ids(user_id, SAVE_TYPE))
            newest = Math.Max(newest, id);

        if (newest < 0)
            return false;

        GCCloudSaveManager.load_save_state(user_id, null, SAVE_TYPE, newest);
        return true;
    }

    internal static void apply(byte[] data)
    {
        if (on_load_begin_event != null)
            on_load_begin_event();

        if (on_load_data_event != null)
            on_load_data_event(data);

        if (on_load_complete_event != null)
            on_load_complete_event();
    }

    #endregion
}
