/*
 * Lets the player pick friends to ask for one resource type, which is passed in the show
 * arguments. show stores that type before calling the base show, so fetch_data, which runs when
 * the screen starts showing, lists only the friends available for it. on_request_click then sends
 * one app request to all selected friends and closes the screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class ScreenFacebookRequest : ScreenFacebookScrollable {
    #region Fields

    private PlayerResourceType m_player_resource_type = PlayerResourceType.Invalid;
    #endregion
    #region UI

    public override void show(params object[] args) {
        // Set before base.show, because the fetch that the show triggers already reads it; Invalid
        // is the default handed to get_enum.
        m_player_resource_type = args.get_enum(PlayerResourceType.Invalid);
        base.show(args);
    }

    public void on_request_click() {
        List<string> list_selected_friend_ids = new List<string>(m_scrollable_base.Data.Length);
        for (int i = 0; i < m_scrollable_base.Data.Length; i++) {
            WidgetScrollableFacebook.WidgetData  data = m_scrollable_base.Data[i] as WidgetScrollableFacebook.WidgetData;
            if (data.IsSelected) {
                list_selected_friend_ids.Add(data.Friend.Id);
            }
        }
        string message = string.Format(StringDefinitions.REQUESTS_PLAYER_RESOURCE[m_player_resource_type], GCFacebookManager.Instance.CurrentUser.Name);
        // The request type is the EnumCache string for the type; the inbox turns incoming request
        // types back into a type with get_player_resource_type.
        GCFacebookManager.Instance.send_app_request(message, "Help me in Taps to Riches!", EnumCache.PLAYER_RESOURCE_TYPE[m_player_resource_type], null, list_selected_friend_ids);
        dismiss();
    }
    #endregion
    #region ScreenScrollable

    protected override ISortable[] fetch_data() {
        // A screen that is not showing gets an empty list.
        if (!IsShowing) {
            return new ISortable[0];
        }
        // Only friends that FacebookRewardManager reports as available for this resource type are offered.
        List<GCFacebookFriend> list_friends = FacebookRewardManager.get_available_friends(EnumCache.PLAYER_RESOURCE_TYPE[m_player_resource_type]);
        List<WidgetScrollableFacebook.WidgetData> list = new List<WidgetScrollableFacebook.WidgetData>(list_friends.Count);
        for (int i = 0; i < list_friends.Count; i++) {
            list.Add(new WidgetScrollableFacebook.WidgetData(list_friends[i]));
        }
        return list.ToArray();
    }
    #endregion
}
