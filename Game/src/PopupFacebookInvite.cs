/*
 * A popup that shows progress toward the current Facebook friend-invite reward and offers either a
 * claim button or an invite button. It refreshes when shown and again whenever a friend reward is
 * collected. Each refresh recomputes which button is visible, the progress label and fill, and the
 * description text, and records how many friends have been viewed. The invite button runs
 * connection, login and invite-limit checks in turn, opening a different popup for the first one
 * that fails, before it sends the app invite request. The subscription to the static collected
 * event is added and removed as a pair.
 */
using UnityEngine;

public class PopupFacebookInvite : PopupBase
{
    [SerializeField] private UIButton m_button_claim;
    [SerializeField] private UIButton m_button_invite;
    [SerializeField] private UILabel m_label_description;
    [SerializeField] private UILabel m_label_progress;
    [SerializeField] private UISprite m_sprite_progress;
    [SerializeField] private WidgetPlayerResourceDelta m_widget_player_resource;

    #region Buttons

    public void on_claim_click()
    {
        // The view is not refreshed here; it updates only through the friend-reward-collected
        // listener below.
        PopupManager.handle_reward(FacebookRewardManager.CurrentFriendReward, false, UIShowSource.PopupFacebookInviteButtonCollect);
    }

    public void on_facebook_invite_click()
    {
        // The checks run in a fixed order: network, then login, then invite limit. The first
        // failure shows its popup and ends the click.
        if (!NetworkStateManager.isConnected)
        {
            PopupManager.show<PopupNoInternet>(UIShowSource.PopupFacebookInviteButtonInvite);
            return;
        }

        if (!GCFacebookManager.Instance.IsLoggedIn)
        {
            PopupManager.show<PopupFacebookInfo>(UIShowSource.PopupFacebookInviteButtonInvite);
            return;
        }

        if (!FacebookRewardManager.can_send_invites())
        {
            // The true argument makes PopupFacebookLimitReached show its app-invite display rather
            // than the request one.
            PopupManager.show<PopupFacebookLimitReached>(true, UIShowSource.PopupFacebookInviteButtonInvite);
            return;
        }

        GCFacebookManager.Instance.show_app_invite_request(
            Localization.Get("DESCRIPTION_FACEBOOK_APP_INVITE"),
            Localization.Get("TITLE_FACEBOOK_APP_INVITE"),
            "AppInvite", null
        );
    }

    #endregion

    #region PopupBase

    protected override void on_show_start()
    {
        base.on_show_start();

        refresh();
    }

    protected override void add_listeners()
    {
        base.add_listeners();

        FacebookRewardManager.on_friend_reward_collected_event += on_friend_reward_collected_listener;
    }

    protected override void remove_listeners()
    {
        base.remove_listeners();

        FacebookRewardManager.on_friend_reward_collected_event -= on_friend_reward_collected_listener;
    }

    #endregion

    #region Listeners

    private void on_friend_reward_collected_listener(RewardPlayerResource reward)
    {
        refresh();
    }

    #endregion

    #region Internal

    private void refresh()
    {
        NGUITools.SetActive(m_button_claim, FacebookRewardManager.can_claim_friend_reward());
        // The invite button reads the claim button's state just set above, so exactly one of the
        // two is active.
        NGUITools.SetActive(m_button_invite, !m_button_claim.gameObject.activeSelf);

        // Friends who count toward the next reward: the total minus those already used by claims.
        int num_friends_claimable = FacebookRewardManager.NumFriends - FacebookRewardManager.NumFriendsClaimed;
        PlayerResourceDelta prd = FacebookRewardManager.CurrentFriendReward.PlayerResourceDelta;

        // With no reward delta, both labels are cleared and the bar is drawn full.
        if (prd == null)
        {
            UIHelper.set_value(m_label_progress, string.Empty);
            UIHelper.set_value(m_label_description, string.Empty);
            m_sprite_progress.fillAmount = 1;
        }
        else
        {
            int num_friends_required = FacebookRewardManager.NumFriendsRequired;
            // The display count is clamped to the requirement. With 5 required, 7 claimable shows
            // 5/5, a fill of 1 and the earned text, while 2 claimable shows 2/5, a fill of 0.4 and
            // asks for 3 more.
            int num_friends_display = Mathf.Min(num_friends_claimable, num_friends_required);

            UIHelper.set_value(m_label_progress, string.Format("{0}/{1}", num_friends_display, num_friends_required));
            // The zero check avoids dividing by zero when no friends are required.
            m_sprite_progress.fillAmount = (num_friends_required > 0) ? (num_friends_display / (float)num_friends_required) : 0;

            if (num_friends_display == num_friends_required)
            {
                UIHelper.set_loc(m_label_description, "DESCRIPTION_EARNED_PLURAL", new object[] {
                    StringDefinitions.build_string(prd, 0, StringDefinitions.FLAGS.PREFIX)
                });
            }
            else
            {
                UIHelper.set_loc(m_label_description, "DESCRIPTION_FACEBOOK_INVITE_TO_EARN", new object[] {
                    StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE[prd.PlayerResourceType],
                    (num_friends_required - num_friends_display)
                });
            }

            // Marks friends up to the shown count as viewed; for example, 10 claimed plus 5 shown
            // gives 15.
            FacebookRewardManager.NumFriendsViewed = (FacebookRewardManager.NumFriendsClaimed + num_friends_display);
        }

        // The widget is populated even when prd is null.
        m_widget_player_resource.populate(prd, false);
    }

    #endregion
}
