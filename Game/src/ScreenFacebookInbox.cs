using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Lists incoming friend requests. Accepting an ordinary request sends an "Agreement" request back
/// to its sender, and accepting an agreement pays out one of the resource it names.
/// </summary>
public class ScreenFacebookInbox : ScreenFacebookScrollable {
    #region Constants

    private const string AGREEMENT = "Agreement";
    #endregion
    #region Events

    public static event Action<int> on_facebook_requests_accepted_event;
    #endregion
    #region UI

    public void on_accept_click() {
        Dictionary<PlayerResourceType, List<string>> dict_resource_type_friend_ids = new Dictionary<PlayerResourceType, List<string>>(m_scrollable_base.Data.Length);
        List<GCFacebookRequest> list_requests = new List<GCFacebookRequest>(m_scrollable_base.Data.Length);
        Dictionary<PlayerResourceType, int> dict_resource_type_agreements = new Dictionary<PlayerResourceType, int>();
        for (int i = 0; i < m_scrollable_base.Data.Length; i++) {
            WidgetScrollableFacebook.WidgetData data = m_scrollable_base.Data[i] as WidgetScrollableFacebook.WidgetData;
            if (!data.IsSelected) {
                continue;
            }
            list_requests.Add(data.Request);
            PlayerResourceType player_resource_type = PlayerResourceType.Invalid;
            // A request type that contains "Agreement" is a reply to help this player asked for.
            // Anything else is a friend asking for help, which gets answered below.
            if (data.Request.RequestType.Contains(AGREEMENT)) {
                player_resource_type = PlayerResourceManager.get_player_resource_type(data.Request.RequestType.Replace(AGREEMENT, string.Empty));
                int count = 0;
                dict_resource_type_agreements.TryGetValue(player_resource_type, out count);
                dict_resource_type_agreements[player_resource_type] = count + 1;
            } else {
                player_resource_type = PlayerResourceManager.get_player_resource_type(data.Request.RequestType);
                List<string> list_friend_ids = null;
                // Help requests are grouped by resource type, so each type gets a single outgoing
                // request that names all of its friends.
                if (!dict_resource_type_friend_ids.TryGetValue(player_resource_type, out list_friend_ids)) {
                    list_friend_ids = new List<string>(m_scrollable_base.Data.Length);
                    dict_resource_type_friend_ids[player_resource_type] = list_friend_ids;
                }
                list_friend_ids.Add(data.Friend.Id);
            }
        }
        foreach (KeyValuePair<PlayerResourceType, List<string>> pair in dict_resource_type_friend_ids) {
            string message = string.Format(StringDefinitions.AGREEMENTS_PLAYER_RESOURCE[pair.Key], GCFacebookManager.Instance.CurrentUser.Name);
            // The request type is "Agreement" plus the enum name, for example
            // "AgreementCurrencySoftA". The agreement branch strips the prefix and then resolves
            // that name again.
            GCFacebookManager.Instance.send_app_request(message, "Help me in Taps to Riches!", AGREEMENT + pair.Key.ToString(), null, pair.Value);
        }
        // Every selected request is deleted, agreements and help requests alike, so none of them
        // is listed again.
        GCFacebookManager.Instance.delete_app_request(list_requests, false);
        if (on_facebook_requests_accepted_event != null) {
            on_facebook_requests_accepted_event(list_requests.Count);
        }
        float flyoff_duration = 0f;
        foreach (KeyValuePair<PlayerResourceType, int> pair in dict_resource_type_agreements) {
            // Input stays off while the flyoffs play, and the dismiss is delayed by the longest.
            // With no reward the delay is 0 and the screen closes straight away.
            disable_input(this);
            PlayerResourceManager.add_amount(pair.Key, pair.Value, PlayerResourceSource.Facebook);
            flyoff_duration = Mathf.Max(flyoff_duration, FlyoffManager.show_popup_resource_flyoffs(this, pair.Key, pair.Value, 0f, m_button_accept.transform));
        }
        GameHelper.wait_to_call(this, dismiss, flyoff_duration);
    }
    #endregion
    #region ScreenScrollable

    protected override ISortable[] fetch_data() {
        // The base class calls this from on_show_start. This guard keeps the list empty if the
        // screen is not showing.
        if (!IsShowing) {
            return new ISortable[0];
        }
        List<WidgetScrollableFacebook.WidgetData> list = new List<WidgetScrollableFacebook.WidgetData>(GCFacebookManager.Instance.Requests.Count);
        for (int i = 0; i < GCFacebookManager.Instance.Requests.Count; ++i) {
            GCFacebookRequest request = GCFacebookManager.Instance.Requests[i];
            // The "Agreement" prefix is stripped before the type is resolved, so agreements and
            // help requests pass the same filter. A type that does not resolve is left out.
            PlayerResourceType player_resource_type = PlayerResourceManager.get_player_resource_type(request.RequestType.Replace(AGREEMENT, string.Empty));
            if (player_resource_type != PlayerResourceType.Invalid) {
                list.Add(new WidgetScrollableFacebook.WidgetData(request));
            }
        }
        return list.ToArray();
    }
    #endregion
}
