// Stand-in for the Facebook wrapper: login signs in the one local user of Services/facebook_user.json, with
// their friends and incoming requests. Invites and requests are recorded in History and printed; an invited
// friend accepts at once and joins the friends. The session (the user, then the friends who joined) is
// remembered in a file of Application.persistentDataPath until logout, as the SDK's token is.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using UnityEngine;

/// <summary>
/// load_user fills CurrentUser, Friends and FriendIds, the invitable list and Requests from the
/// JSON file. It then moves any invitable friend whose id is listed in the session file into the
/// friends. login writes the session file with the user id only if the file is absent. It then
/// raises login complete, user updated, friends loaded and requests loaded, in that order. An
/// invite appends the invited ids to the session file, so the next load_user restores them, and
/// logout clears everything and deletes the file.
/// </summary>
public class GCFacebookManager
{
    #region Constants

    private const string SESSION_FILE = "facebook_session";
    private const string USER_FILE = "facebook_user.json";

    #endregion

    #region Members

    private List<GCFacebookFriend> m_invitable_friends = new List<GCFacebookFriend>();

    #endregion

    #region Events

    public static event Action<List<string>, string> on_app_invite_completed_event;
    public static event Action<List<string>, string> on_app_request_completed_event;
    public static event Action<GCFacebookFriend> on_current_user_updated_event;
    public static event Action on_friends_loaded_event;
    public static event Action on_login_complete_event;
    public static event Action<string> on_login_failed_event;
    public static event Action on_logout_complete_event;
    public static event Action<List<GCFacebookRequest>> on_requests_loaded_event;

    #endregion

    #region Properties

    public static GCFacebookManager Instance { get; } = new GCFacebookManager();

    public bool IsInitialized { get; private set; }

    public bool IsLoggedIn { get; private set; }

    public GCFacebookFriend CurrentUser { get; private set; }

    public List<GCFacebookFriend> Friends { get; private set; } = new List<GCFacebookFriend>();

    public List<string> FriendIds { get; private set; } = new List<string>();

    public bool FriendsLoaded { get; private set; }

    public List<GCFacebookRequest> Requests { get; private set; } = new List<GCFacebookRequest>();

    public bool AreRequestsPending { get { return Requests.Count > 0; } }

    public List<string> History { get; private set; } = new List<string>();

    private static string SessionPath { get { return Path.Combine(Application.persistentDataPath, SESSION_FILE); } }

    #endregion

    #region Methods

    /// <summary>
    /// A session kept from an earlier run signs in again without a prompt.
    /// </summary>
    public void initialize(bool is_login_prompted)
    {
        if (IsInitialized)
            return;

        IsInitialized = true;

        if (is_login_prompted || File.Exists(SessionPath))
            login();
    }

    public void login()
    {
        if (IsLoggedIn)
            return;

        if (!load_user())
        {
            Debug.Log("GCFacebookManager: login failed, no local user");
            if (on_login_failed_event != null)
                on_login_failed_event("no local user");
            return;
        }

        IsLoggedIn = true;
        Directory.CreateDirectory(Application.persistentDataPath);
        if (!File.Exists(SessionPath))
            File.WriteAllLines(SessionPath, new[] { CurrentUser.Id });
        Debug.Log("GCFacebookManager: logged in as " + CurrentUser.FullName + " with " + Friends.Count + " friends and " + Requests.Count + " requests");

        if (on_login_complete_event != null)
            on_login_complete_event();
        if (on_current_user_updated_event != null)
            on_current_user_updated_event(CurrentUser);
        if (on_friends_loaded_event != null)
            on_friends_loaded_event();
        if (on_requests_loaded_event != null)
            on_requests_loaded_event(Requests);
    }

    public void logout()
    {
        if (!IsLoggedIn)
            return;

        IsLoggedIn = false;
        CurrentUser = null;
        Friends.Clear();
        FriendIds.Clear();
        FriendsLoaded = false;
        Requests.Clear();
        m_invitable_friends.Clear();
        File.Delete(SessionPath);
        Debug.Log("GCFacebookManager: logged out");

        if (on_logout_complete_event != null)
            on_logout_complete_event();
    }

    public GCFacebookFriend get_friend(string id)
    {
        if (CurrentUser != null && CurrentUser.Id == id)
            return CurrentUser;

        return Friends.Find(x => x.Id == id);
    }

    /// <summary>
    /// Null entries are skipped. After a deletion, a refresh reports the remaining requests as a
    /// fresh load; with nothing deleted no call is made, so nothing is reloaded.
    /// </summary>
    public void delete_app_request(List<GCFacebookRequest> requests, bool is_refresh_requested)
    {
        bool is_deleted = false;
        for (int i = 0; i < requests.Count; i++)
        {
            if (requests[i] != null && Requests.Remove(requests[i]))
            {
                record("deleted request " + requests[i].Id);
                is_deleted = true;
            }
        }

        if (is_deleted && is_refresh_requested && on_requests_loaded_event != null)
            on_requests_loaded_event(Requests);
    }

    public void send_app_request(string message, string title, string request_type, string data, List<string> friend_ids)
    {
        record(string.Format("request {0} to {1}: {2}", request_type, string.Join(",", friend_ids), message));

        if (on_app_request_completed_event != null)
            on_app_request_completed_event(new List<string>(friend_ids), request_type);
    }

    /// <summary>
    /// The invite dialog sends to every invitable friend of the local user, who then join the friends.
    /// </summary>
    public void show_app_invite_request(string message, string title, string request_id, string data)
    {
        List<string> friend_ids = m_invitable_friends.ConvertAll(x => x.Id);
        record(string.Format("invite {0} to {1}: {2}", request_id, string.Join(",", friend_ids), message));

        if (on_app_invite_completed_event != null)
            on_app_invite_completed_event(friend_ids, request_id);

        if (friend_ids.Count == 0)
            return;

        File.AppendAllLines(SessionPath, friend_ids);
        join_invited_friends(friend_ids);
        if (on_friends_loaded_event != null)
            on_friends_loaded_event();
    }

    private void record(string action)
    {
        History.Add(action);
        Debug.Log("GCFacebookManager: " + action);
    }

    private bool load_user()
    {
        string path = Path.Combine(AppContext.BaseDirectory, "Services", USER_FILE);
        if (!File.Exists(path))
            return false;

        using (JsonDocument document = JsonDocument.Parse(File.ReadAllText(path)))
        {
            JsonElement root = document.RootElement;

            CurrentUser = read_user(root);

            Friends.Clear();
            FriendIds.Clear();
            foreach (JsonElement element in root.GetProperty("friends").EnumerateArray())
            {
                GCFacebookFriend friend = read_user(element);
                Friends.Add(friend);
                FriendIds.Add(friend.Id);
            }
            FriendsLoaded = true;

            m_invitable_friends.Clear();
            foreach (JsonElement element in root.GetProperty("invitable_friends").EnumerateArray())
                m_invitable_friends.Add(read_user(element));

            if (File.Exists(SessionPath))
                join_invited_friends(new List<string>(File.ReadAllLines(SessionPath)));

            Requests.Clear();
            foreach (JsonElement element in root.GetProperty("requests").EnumerateArray())
            {
                // Senders are resolved after the invited friends have joined, so a request from
                // one of them finds its friend; an unknown sender leaves Friend null.
                Requests.Add(new GCFacebookRequest(element.GetProperty("id").GetString(),
                                                   get_friend(element.GetProperty("from").GetString()),
                                                   element.GetProperty("type").GetString()));
            }
        }

        return true;
    }

    private void join_invited_friends(List<string> friend_ids)
    {
        foreach (GCFacebookFriend friend in m_invitable_friends.FindAll(x => friend_ids.Contains(x.Id)))
        {
            m_invitable_friends.Remove(friend);
            Friends.Add(friend);
            FriendIds.Add(friend.Id);
        }
    }

    private static GCFacebookFriend read_user(JsonElement element)
    {
        List<string> secondary_ids = new List<string>();
        JsonElement ids;
        if (element.TryGetProperty("secondary_ids", out ids))
        {
            foreach (JsonElement id in ids.EnumerateArray())
                secondary_ids.Add(id.GetString());
        }

        JsonElement score;
        return new GCFacebookFriend(element.GetProperty("id").GetString(),
                                    element.GetProperty("first_name").GetString(),
                                    element.GetProperty("full_name").GetString(),
                                    secondary_ids,
                                    element.TryGetProperty("score", out score) ? score.GetInt32() : 0);
    }

    #endregion
}
