/*
 * A scene singleton that keeps social progress in persistent save keys: friend counts, claimed and
 * viewed counts, the current friend-reward tier, daily invite and request counters and per-friend
 * request dates. setup must run before the tier members are used, because it subscribes the event
 * handlers, parses the per-tier friend requirements from an A/B variable, builds the matching
 * rewards and initializes the social manager. Tier progress flows from can_claim_friend_reward,
 * which compares unclaimed friends with the current requirement, to on_reward_collected, which
 * advances the tier and wraps it to 0 with freshly rolled rewards. Daily invite and request
 * counters reset lazily inside can_send_invites and can_send_requests once the current time passes
 * the stored deadline.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Diagnostics;

public class SocialManager: MonoBehaviourSingleton<SocialManager>
{
	public const string FACEBOOK_URL_BASE = "http://cdn-p.example/boa/facebook/";
	
	private const string SAVE_KEY_FACEBOOK_LOGIN_REWARD = "Social::LoginReward";
	private const string SAVE_KEY_FACEBOOK_INVITE_TIME = "Social::InviteDate";
	private const string SAVE_KEY_FACEBOOK_INVITE_COUNT = "Social::InviteCount";
	private const string SAVE_KEY_FACEBOOK_INVITE_TIER = "Social::InviteTier";
	private const string SAVE_KEY_FACEBOOK_NUM_FRIENDS = "Social::NumFriends";
	private const string SAVE_KEY_FACEBOOK_NUM_FRIENDS_CLAIMED = "Social::NumFriendsClaimed";
	private const string SAVE_KEY_FACEBOOK_NUM_FRIENDS_VIEWED = "Social::NumFriendsViewed";
	/// <summary>
	/// {0} is the request type and {1} the friend id, giving one timestamp per friend and type.
	/// </summary>
	private const string SAVE_KEY_FACEBOOK_REQUEST = "Social::Request{0}FriendId{1}";
	private const string SAVE_KEY_FACEBOOK_REQUEST_TIME = "Social::RequestDate";
	private const string SAVE_KEY_FACEBOOK_REQUEST_COUNT = "Social::RequestCount";
	private const string SAVE_KEY_FACEBOOK_UNLOCK_FRIEND = "Social::UnlockFriend{0}";

	[SerializeField]
	private PlayerResourceChangeData m_facebook_login_reward;
	
	private List<List<string>> m_friends_at_progression_index;
	
	/// <summary>
	/// Both lists are indexed by CurrentFriendTier but parsed independently, so their lengths can
	/// differ.
	/// </summary>
	private List<int> m_friend_requirements;
	private List<Reward> m_friend_rewards;
	
	public static event Action<Reward> on_friend_reward_collected_event;
	
	public bool IsLeaderboardLoaded { get; private set; }
	
	public bool IsSocialAvailable
	{
		// Available when logged in or once the player reaches the level set by the A/B variable.
		get { return GCFacebookManager.Instance.IsLoggedIn || PlayerManager.Level >= ABVariables.SOCIAL_REQUIRED_LEVEL.Value; }
	}
	
	public int NumFriendsRequired
	{
		// Throws when the current tier has no matching requirement, for example when no
		// requirement parsed.
		get{ return m_friend_requirements[CurrentFriendTier]; }
	}
	
	public Reward CurrentFriendReward
	{
		// Null when the tier has no reward, for example when no reward names parsed.
		get{ return (m_friend_rewards.is_index_valid(CurrentFriendTier)) ? m_friend_rewards[CurrentFriendTier] : null; }
	}
	
	public PlayerResourceChangeData FacebookLoginReward
	{
		get{ return m_facebook_login_reward; }
	}
	
	public int NumFriends
	{
		get { return SaveSystem.get_int(SAVE_KEY_FACEBOOK_NUM_FRIENDS, 0); }
		// The setter never lowers the stored count: with 12 stored, assigning 9 keeps 12.
		private set { SaveSystem.set_int(SAVE_KEY_FACEBOOK_NUM_FRIENDS, Mathf.Max(value, NumFriends)); }
	}
	
	public int NumFriendsClaimed
	{
		get { return SaveSystem.get_int(SAVE_KEY_FACEBOOK_NUM_FRIENDS_CLAIMED, 0); }
		// Same rule: the claimed count only grows.
		set { SaveSystem.set_int(SAVE_KEY_FACEBOOK_NUM_FRIENDS_CLAIMED, Mathf.Max(value, NumFriendsClaimed)); }
	}
	
	public int NumFriendsViewed
	{
		get { return SaveSystem.get_int(SAVE_KEY_FACEBOOK_NUM_FRIENDS_VIEWED, 0); }
		set { SaveSystem.set_int(SAVE_KEY_FACEBOOK_NUM_FRIENDS_VIEWED, Mathf.Max(value, NumFriendsViewed)); }
	}
	
	public int CurrentFriendTier
	{
		get { return SaveSystem.get_int(SAVE_KEY_FACEBOOK_INVITE_TIER, 0); }
		// Not clamped here; on_reward_collected wraps it back to 0.
		private set { SaveSystem.set_int(SAVE_KEY_FACEBOOK_INVITE_TIER, value); }
	}

	public int NumInviteSent
	{
		get { return SaveSystem.get_int(SAVE_KEY_FACEBOOK_INVITE_COUNT, 0); }
		private set { SaveSystem.set_int(SAVE_KEY_FACEBOOK_INVITE_COUNT, value); }
	}
	
	public int NumRequestSent
	{
		get { return SaveSystem.get_int(SAVE_KEY_FACEBOOK_REQUEST_COUNT, 0); }
		private set { SaveSystem.set_int(SAVE_KEY_FACEBOOK_REQUEST_COUNT, value); }
	}
	
	public int NumRemainingInvites
	{
		// Clamped at 0, so a limit of 20 with 25 sent gives 0, not -5.
		get { return Mathf.Max(0, ABVariables.SOCIAL_INVITE_LIMIT_PER_DAY.Value - NumInviteSent); }
	}
	
	public int NumRemainingRequests
	{
		get{ return Mathf.Max(0, ABVariables.SOCIAL_REQUEST_LIMIT_PER_DAY.Value - NumRequestSent); }
	}
	
	public bool HasCollectedFacebookLoginReward
	{
		get { return SaveSystem.get_bool(SAVE_KEY_FACEBOOK_LOGIN_REWARD, false); }
		private set { SaveSystem.set_bool(SAVE_KEY_FACEBOOK_LOGIN_REWARD, value); }
	}

	/// <summary>
	/// Calls to these methods are dropped unless DEBUG or UNITY_EDITOR is defined where they are
	/// called.
	/// </summary>
	[Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
	public void debug_increment_friend_count()
	{
		NumFriends++;
	}
	
	[Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
	public void debug_delete_save_data()
	{
		// Every save key in this class begins with this prefix.
		SaveSystem.delete_matching_keys("Social::");
	}
	
	[Conditional("UNITY_EDITOR"), Conditional("DEBUG")]
	public void debug_send_app_request(List<string> friend_ids, string app_request_type)
	{
		on_app_request_completed_listener(friend_ids, app_request_type);
	}
	
	public void setup()
	{
		add_listeners();
		
		m_friend_requirements = new List<int>(10);
		
		if (!string.IsNullOrEmpty(ABVariables.SOCIAL_FRIEND_REQUIREMENTS.Value))
		{
			// Splits on newline or pipe and skips tokens that fail to parse, so "3|5||10" yields
			// 3, 5, 10.
			string[] string_list = ABVariables.SOCIAL_FRIEND_REQUIREMENTS.Value.Split(new char[] { '\n', '|' });
			
			for (int i = 0; i < string_list.Length; i++)
			{
				int value = int.MaxValue;
				if (int.TryParse(string_list[i], out value))
				{
					m_friend_requirements.Add(value);
				}
			}
		}
		
		// Runs after the requirements are parsed, since the reward list uses their count as
		// capacity.
		build_friend_rewards();
		
		// Each call to setup adds the static event handlers again.
		GCFacebookManager.Instance.initialize(false);
	}
	
	public void clean_up_requests()
	{
		List<GCFacebookRequest> requests_to_delete = new List<GCFacebookRequest>(GCFacebookManager.Instance.Requests.Count);
		
		for (int i = 0; i < GCFacebookManager.Instance.Requests.Count; i++)
		{
			GCFacebookRequest request = GCFacebookManager.Instance.Requests[i];
			// The "Agreement" suffix is removed before the lookup, so a type "XAgreement" looks up
			// "X"; requests whose type maps to no resource are deleted.
			PlayerResourceType res_type = PlayerResourceManager.get_player_resource_type(request.RequestType.Replace("Agreement", string.Empty));
			
			if (res_type == PlayerResourceType.Invalid)
			{
				requests_to_delete.Add(request);
			}
		}
		
		GCFacebookManager.Instance.delete_app_request(requests_to_delete, false);
	}
	
	public bool can_claim_friend_reward()
	{
		// With 12 friends, 5 claimed and 5 required, 7 >= 5 gives true.
		return (NumFriends - NumFriendsClaimed) >= NumFriendsRequired;
	}

	public void on_reward_collected(Reward reward)
	{
		// Must come before the tier increment, because NumFriendsRequired reads the tier that was
		// just completed.
		NumFriendsClaimed += NumFriendsRequired;
		CurrentFriendTier++;
		
		// Wraps when either list runs out, rebuilding rewards so the next cycle gets new,
		// unclaimed rolls.
		if (CurrentFriendTier >= m_friend_rewards.Count || CurrentFriendTier >= m_friend_requirements.Count)
		{
			build_friend_rewards();
			CurrentFriendTier = 0;
		}	
		
		if (on_friend_reward_collected_event != null)
			on_friend_reward_collected_event(reward);
	}
	
	public bool can_send_invites()
	{
		if (!GCFacebookManager.Instance.IsLoggedIn)
			return false;
		
		// The stored value is a deadline; a missing key reads 0.0, so the first call resets the
		// counter and stores Main.Midnight as the next deadline.
		if (Main.CurrentTime > SaveSystem.get_double(SAVE_KEY_FACEBOOK_INVITE_TIME, 0.0))
		{
			SaveSystem.set_double(SAVE_KEY_FACEBOOK_INVITE_TIME, Main.Midnight);
			NumInviteSent = 0;
		}
		return NumRemainingInvites > 0;
	}
	
	public bool can_send_requests()
	{
		// Same lazy daily reset as invites, but without the login check.
		if (Main.CurrentTime > SaveSystem.get_double(SAVE_KEY_FACEBOOK_REQUEST_TIME, 0.0))
		{
			SaveSystem.set_double(SAVE_KEY_FACEBOOK_REQUEST_TIME, Main.Midnight);
			NumRequestSent = 0;
		}
		return NumRemainingRequests > 0;
	}
	
	public List<GCFacebookFriend> get_available_friends(string app_request_type)
	{
		List<GCFacebookFriend> friends = new List<GCFacebookFriend>(GCFacebookManager.Instance.Friends.Count);
		
		for (int i = 0; i < GCFacebookManager.Instance.Friends.Count; i++)
		{
			string date_key = string.Format(SAVE_KEY_FACEBOOK_REQUEST, app_request_type, GCFacebookManager.Instance.Friends[i].Id);
			DateTime request_date = SaveSystem.get_date(date_key);
			// A friend is offered again only once 1440 minutes, one day, have passed since the
			// last request of this type.
			double request_age_minutes = (Main.Date - request_date).TotalMinutes;
			if (request_age_minutes >= 1440.0)
			{
				friends.Add(GCFacebookManager.Instance.Friends[i]);
			}
		}
		
		return friends;
	}
	
	public GCFacebookFriend get_friend_for_progression_index(int index)
	{
		// Returns the first friend id stored for the index, or null when not logged in, the
		// leaderboard is not loaded or the index has no friends.
		if (!IsLeaderboardLoaded || !GCFacebookManager.Instance.IsLoggedIn)
			return null;
		
		if (!m_friends_at_progression_index.is_index_valid(index))
			return null;
		
		if (m_friends_at_progression_index[index] == null || m_friends_at_progression_index[index].Count == 0)
			return null;
		
		return GCFacebookManager.Instance.get_friend(m_friends_at_progression_index[index][0]);
	}

	public PlayerResourceChangeData get_reward(TierType variant)
	{
		return null;
	}

	private void build_friend_rewards()
	{
		// Invalid resource names are skipped, so there can be fewer rewards than requirements.
		m_friend_rewards = new List<Reward>(m_friend_requirements.Count);
		
		if (string.IsNullOrEmpty(ABVariables.SOCIAL_FRIEND_REWARDS.Value))
			return;
		
		string[] string_list = ABVariables.SOCIAL_FRIEND_REWARDS.Value.Split(new char[] { '\n', '|' });
		for (int i = 0; i < string_list.Length; i++)
		{
			PlayerResourceType resource_type = PlayerResourceManager.get_player_resource_type(string_list[i]);
			if (resource_type != PlayerResourceType.Invalid)
			{
				// Amount 1 means a soft currency reward becomes one second of best income, rounded
				// up.
				m_friend_rewards.Add(new Reward(resource_type, 1, PlayerResourceSource.Facebook));
			}
		}
	}
	
	private void add_listeners()
	{
		GCFacebookManager.on_app_invite_completed_event				+= on_app_invite_completed_listener;
		GCFacebookManager.on_app_request_completed_event			+= on_app_request_completed_listener;
		GCFacebookManager.on_current_user_updated_event				+= on_current_user_updated_listener;
		GCFacebookManager.on_friends_loaded_event					+= on_friends_loaded_listener;
		GCFacebookManager.on_login_complete_event					+= on_login_complete_listener;
		GCFacebookManager.on_logout_complete_event					+= on_logout_complete_listener;
		
		LeaderboardsManager.s_post_fail_event						+= on_leaderboard_post_failed_listener;
		LeaderboardsManager.s_post_success_event					+= on_leaderboard_post_success_listener;

		SessionManager.OnApplicationResumeEvent						+= on_application_resume_listener;
	}
	
	private void on_app_invite_completed_listener(List<string> friend_ids, string request_id)
	{
		// Only completions with the id "AppInvite" count toward the daily invite limit.
		if (request_id == "AppInvite")
		{
			NumInviteSent += friend_ids.Count;
		}
	}
	
	private void on_app_request_completed_listener(List<string> friend_ids, string app_request_type)
	{
		// Each friend gets a timestamp under the type-specific key, which get_available_friends
		// uses to hide them for a day.
		NumRequestSent += friend_ids.Count;
		
		for (int i = 0; i < friend_ids.Count; i++)
		{
			string save_key = string.Format(SAVE_KEY_FACEBOOK_REQUEST, app_request_type, friend_ids[i]);
			SaveSystem.set_date(save_key, Main.Date);
		}
	}
	
	private void on_current_user_updated_listener(GCFacebookFriend current_user)
	{
		if (IsLeaderboardLoaded || GCFacebookManager.Instance.FriendIds == null || GCFacebookManager.Instance.FriendIds.Count == 0)
			return;
	}
	
	private void on_friends_loaded_listener()
	{
		if (GCFacebookManager.Instance.CurrentUser == null)
			return;
		
		// The friend count only grows, so losing friends never takes back earned progress.
		NumFriends = Mathf.Max(NumFriends, GCFacebookManager.Instance.FriendIds.Count);
		
		// On the first load with no claimed key, existing friends count as already claimed and
		// viewed, so only friends added later earn rewards.
		if (!SaveSystem.has_key(SAVE_KEY_FACEBOOK_NUM_FRIENDS_CLAIMED))
		{
			NumFriendsViewed = NumFriendsClaimed = NumFriends;
		}
		
		if (!IsLeaderboardLoaded)
		{

		}
	}
	
	private void on_login_complete_listener()
	{
		// One-time grant: skipped when already collected or when the amount is 0, and the flag is
		// set before the resources are added.
		if (HasCollectedFacebookLoginReward || m_facebook_login_reward.Amount == 0)
			return;
		
		HasCollectedFacebookLoginReward = true;
		PlayerResourceManager.add_amount(m_facebook_login_reward, PlayerResourceSource.Facebook);
	}
	
	private void on_logout_complete_listener()
	{
		// Clearing the flag makes get_friend_for_progression_index return null until it is set
		// again.
		IsLeaderboardLoaded = false;
	}
	
	private void on_leaderboard_post_failed_listener(string adapter_name, string error)
	{

	}
	
	private void on_leaderboard_post_success_listener(string adapter_name)
	{
	}
	
	private void on_application_resume_listener(bool is_new_session_on_return)
	{
		if (NetworkStateManager.isConnected && GCFacebookManager.Instance.IsInitialized && GCFacebookManager.Instance.IsLoggedIn && GCFacebookManager.Instance.CurrentUser != null)
		{
		}
	}
	
	private void Awake()
	{
		// Registers this component as the singleton instance as soon as Unity wakes it.
		MonoBehaviourSingleton<SocialManager>.Instance = this;
	}
}
