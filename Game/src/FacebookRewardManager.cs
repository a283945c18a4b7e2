using System.Collections.Generic;
using UnityEngine;
using System.Diagnostics;

/// <summary>
/// Static manager for the social invite and request mechanic. All counters live in SaveSystem under
/// keys starting with "Social::", so they persist across sessions and are wiped together by the
/// debug delete.
/// </summary>
public static class FacebookRewardManager
{
	/// <summary>
	/// http://developers.facebook.com/docs/games/services/appinvites/#basic
	/// </summary>
	public const string AGREEMENT = "Agreement";

	/// <summary>
	/// The amount of crate keys required to fulfill a crate key request reward.
	/// </summary>
	public const int CRATE_KEY_REQUEST_AMOUNT = 5;

	/// <summary>
	/// The required level to unlock this mechanic.
	/// </summary>
	public const int REQUIRED_LEVEL = 7;

	/// <summary>
	/// Save keys for the persisted counters. Renaming any of these orphans existing player data
	/// under the old key.
	/// </summary>
	private const string SAVE_KEY_FACEBOOK_INVITE_COUNT = "Social::InviteCount";
	private const string SAVE_KEY_FACEBOOK_INVITE_TIER = "Social::InviteTier";
	private const string SAVE_KEY_FACEBOOK_INVITE_TIME = "Social::InviteTime";
	private const string SAVE_KEY_FACEBOOK_NUM_FRIENDS = "Social::NumFriends";
	private const string SAVE_KEY_FACEBOOK_NUM_FRIENDS_CLAIMED = "Social::NumFriendsClaimed";
	private const string SAVE_KEY_FACEBOOK_NUM_FRIENDS_VIEWED = "Social::NumFriendsViewed";
	/// <summary>
	/// Per-request-type keys; the request type string is substituted for {0}, so each type keeps
	/// its own list and its own daily reset time.
	/// </summary>
	private const string SAVE_KEY_FACEBOOK_REQUEST_LIST = "Social::RequestType{0}";
	private const string SAVE_KEY_FACEBOOK_REQUEST_TIME = "Social::RequestTime{0}";
	/// <summary>
	/// Daily caps. Invites are counted as a number, while requests are counted as the number of
	/// distinct friend ids stored for a type.
	/// </summary>
	private const int INVITE_LIMIT_PER_DAY = 5;
	private const int REQUEST_LIMIT_PER_DAY = 10;

	/// <summary>
	/// Gets or sets the reward for logging into the game.
	/// </summary>
	public static RewardPlayerResource LoginReward { get; set; }

	/// <summary>
	/// Gets the current friend reward.
	/// </summary>
	public static RewardPlayerResource CurrentFriendReward
	{
		get
		{
			// The tier indexes FRIEND_REWARDS, which has one more entry than FRIEND_REQUIREMENTS.
			// value_or_default covers an out-of-range tier.
			return FRIEND_REWARDS.value_or_default(CurrentFriendTier);
		}
	}

	/// <summary>
	/// Gets or sets the current friend invite tier.
	/// </summary>
	public static int CurrentFriendTier
	{
		get { return SaveSystem.get_int(SAVE_KEY_FACEBOOK_INVITE_TIER, 0); }
		private set { SaveSystem.set_int(SAVE_KEY_FACEBOOK_INVITE_TIER, value); }
	}

	/// <summary>
	/// Gets the text for when this mechanic is unavailable.
	/// </summary>
	public static string DescriptionUnavailable
	{
		get
		{
			if (IsAvailable)
			{
				return string.Empty;
			}

			return Localization.Format(StringDefinitions.KEYS_DESCRIPTION_LOCKED_FRANCHISE[LineageType.Earth], REQUIRED_LEVEL);
		}
	}

	/// <summary>
	/// Is this mechanic available?
	/// </summary>
	public static bool IsAvailable
	{
		get
		{
			// Any one of these conditions unlocks the mechanic. A logged-in player, or one who has
			// ever acquired a crate key, gets access below REQUIRED_LEVEL.
			return
				GCFacebookManager.Instance.IsLoggedIn ||
				(PlayerManager.Level >= REQUIRED_LEVEL) ||
				Statistics.get_num_acquired(PlayerResourceType.CrateKey) > 0;
		}
	}

	public static event System.Action<RewardPlayerResource> on_friend_reward_collected_event = null;

	/// <summary>
	/// Gets the number of daily invites sent.
	/// </summary>
	public static int NumDailyInviteSent
	{
		get { return SaveSystem.get_int(SAVE_KEY_FACEBOOK_INVITE_COUNT, 0); }
		// Clamped at zero so the remaining-invite count can never exceed INVITE_LIMIT_PER_DAY.
		private set { SaveSystem.set_int(SAVE_KEY_FACEBOOK_INVITE_COUNT, Mathf.Max(0, value)); }
	}

	/// <summary>
	/// Gets or sets the number of friend invites sent total.
	/// </summary>
	public static int NumFriends
	{
		get { return SaveSystem.get_int(SAVE_KEY_FACEBOOK_NUM_FRIENDS, 0); }
		// Only ever grows. Assigning a smaller value keeps the stored one, so a shrinking friend
		// list never takes back progress.
		private set { SaveSystem.set_int(SAVE_KEY_FACEBOOK_NUM_FRIENDS, Mathf.Max(value, NumFriends)); }
	}

	/// <summary>
	/// Gets or sets the number of friends claimed.
	/// </summary>
	public static int NumFriendsClaimed
	{
		get { return SaveSystem.get_int(SAVE_KEY_FACEBOOK_NUM_FRIENDS_CLAIMED, 0); }
		// Also only grows; on_reward_collected relies on this when it adds to the claimed count.
		set { SaveSystem.set_int(SAVE_KEY_FACEBOOK_NUM_FRIENDS_CLAIMED, Mathf.Max(value, NumFriendsClaimed)); }
	}

	/// <summary>
	/// Gets the number of friend requirement for the next reward.
	/// </summary>
	public static int NumFriendsRequired
	{
		get
		{
			// Friends needed beyond NumFriendsClaimed to earn the next reward. It is counted per
			// tier, not as a running total: with a tier-2 requirement of 4, claimed 3 and friends
			// 7, can_claim_friend_reward is true.
			return FRIEND_REQUIREMENTS.value_or_default(CurrentFriendTier, FRIEND_REQUIREMENTS.last());
		}
	}

	/// <summary>
	/// Gets or sets the number of friends viewed.
	/// </summary>
	public static int NumFriendsViewed
	{
		get { return SaveSystem.get_int(SAVE_KEY_FACEBOOK_NUM_FRIENDS_VIEWED, 0); }
		set { SaveSystem.set_int(SAVE_KEY_FACEBOOK_NUM_FRIENDS_VIEWED, Mathf.Max(value, NumFriendsViewed)); }
	}

	/// <summary>
	/// Gets the number of remaining invites.
	/// </summary>
	public static int NumRemainingInvites
	{
		// Example: 3 invites sent today gives 5 - 3 = 2 remaining.
		get { return Mathf.Max(0, INVITE_LIMIT_PER_DAY - NumDailyInviteSent); }
	}

	/// <summary>
	/// Sets up this login manager.
	/// </summary>
	public static void setup()
	{
		// Listeners are attached before Facebook is initialised, so a friends-loaded or invite
		// event raised during startup is not missed.
		add_listeners();

		// Setup Facebook
		GCFacebookManager.Instance.initialize(false);
	}

	/// <summary>
	/// Deletes the save data.
	/// </summary>
	[Conditional("DEBUG")]
	[Conditional("UNITY_EDITOR")]
	public static void debug_delete_save_data()
	{
		// Prefix match removes every save key this class writes.
		SaveSystem.delete_matching_keys("Social::");
	}

	[Conditional("DEBUG")]
	[Conditional("UNITY_EDITOR")]
	public static void debug_increment_friend_count()
	{
		NumFriends++;
	}

	[Conditional("DEBUG")]
	[Conditional("UNITY_EDITOR")]
	public static void debug_reset_requests(string app_request_type)
	{
		string save_key_request_time = get_save_key_request_time(app_request_type);
		SaveSystem.set_double(save_key_request_time, Main.Midnight);
		clear_friend_id_request_list(app_request_type);
	}

	/// <summary>
	/// Returns true if all conditions are met for the next post invite reward.
	/// </summary>
	/// <returns></returns>
	public static bool can_claim_friend_reward()
	{
		// Compares only friends not yet spent on a previous reward against the current tier's
		// requirement.
		return (NumFriends - NumFriendsClaimed) >= NumFriendsRequired;
	}

	/// <summary>
	/// Returns true if conditions are met to send another invitation today.
	/// </summary>
	/// <returns></returns>
	public static bool can_send_invites()
	{
		if (!GCFacebookManager.Instance.IsLoggedIn)
		{
			return false;
		}
		else if (Main.CurrentTime > SaveSystem.get_double(SAVE_KEY_FACEBOOK_INVITE_TIME, 0))
		{
			SaveSystem.set_double(SAVE_KEY_FACEBOOK_INVITE_TIME, Main.Midnight);
			NumDailyInviteSent = 0;
		}

		return NumRemainingInvites > 0;
	}

	/// <summary>
	/// Returns true if conditions are met to send another request today.
	/// </summary>
	/// <param name="app_request_type">The app request type.</param>
	/// <returns></returns>
	public static bool can_send_requests(string app_request_type)
	{
		// A null or empty type would produce an empty save key, so it is refused here.
		if (string.IsNullOrEmpty(app_request_type))
		{
			return false;
		}

		string save_key_request_time = get_save_key_request_time(app_request_type);
		// Same daily rollover as invites, but here it also clears the list of friend ids already
		// asked for this type.
		if (Main.CurrentTime > SaveSystem.get_double(save_key_request_time, 0))
		{
			SaveSystem.set_double(save_key_request_time, Main.Midnight);
			clear_friend_id_request_list(app_request_type);
		}

		return get_num_requests_remaining(app_request_type) > 0;
	}

	/// <summary>
	/// Cleans up outdated app requests.
	/// </summary>
	public static void clean_up_requests()
	{
		// Drops requests that cannot be shown or fulfilled, then deletes them in one batch call.
		List<GCFacebookRequest> requests = GCFacebookManager.Instance.Requests;
		if (ListExtensions.is_null_or_empty(requests))
		{
			return;
		}

		List<GCFacebookRequest> delete_requests = new List<GCFacebookRequest>(requests.Count);
		for (int cntr = 0; cntr < requests.Count; ++cntr)
		{
			GCFacebookRequest request = requests[cntr];

			// Null entries are queued for deletion as well, so the delete call must tolerate them.
			if (request == null ||
				 request.Friend == null ||
				string.IsNullOrEmpty(request.Friend.FullName) ||
				string.IsNullOrEmpty(request.Friend.FirstName) ||
				string.IsNullOrEmpty(request.RequestType))
			{
				delete_requests.Add(request);
			}
			else
			{
				// Agreement-style requests carry the AGREEMENT suffix on a resource name. It is
				// stripped before the lookup so both forms map to the same resource type.
				PlayerResourceType type = PlayerResourceManager.get_player_resource_type(request.RequestType.Replace(AGREEMENT, string.Empty));
				if (type == PlayerResourceType.Invalid)
				{
					delete_requests.Add(request);
				}
			}
		}

		// Delete invalid requests
		GCFacebookManager.Instance.delete_app_request(delete_requests, true);
	}

	/// <summary>
	/// Gets the remaining available friends for the given app request type.
	/// </summary>
	/// <param name="app_request_type">The app request type.</param>
	/// <returns></returns>
	public static List<GCFacebookFriend> get_available_friends(string app_request_type)
	{
		// Loads the list from save and also replaces the in-memory cache for this type. Any
		// unsaved cache entries are therefore dropped.
		List<string> friend_id_requests = build_friend_id_request_list(app_request_type);
		List<GCFacebookFriend> friends = GCFacebookManager.Instance.Friends;
		// Sized to the full friend list, which is the most that can be returned.
		List<GCFacebookFriend> available_friends = new List<GCFacebookFriend>(friends.Count);

		// Binary search requires a sorted list
		friend_id_requests.Sort();

		// Add the friends that haven't been requested today
		for (int cntr = 0; cntr < friends.Count; ++cntr)
		{
			string id = friends[cntr].Id;
			// A negative result means the id was not found, so this friend has not been asked
			// today.
			if (friend_id_requests.BinarySearch(id) < 0)
			{
				available_friends.Add(friends[cntr]);
			}
		}

		return available_friends;
	}

	/// <summary>
	/// Gets the number of requests remaining for the given request type.
	/// </summary>
	/// <param name="app_request_type">The app request type.</param>
	/// <returns></returns>
	public static int get_num_requests_remaining(string app_request_type)
	{
		if (string.IsNullOrEmpty(app_request_type))
		{
			return 0;
		}

		// Example: 4 ids stored for a type gives 10 - 4 = 6 remaining.
		return Mathf.Max(0, REQUEST_LIMIT_PER_DAY - get_num_requests_sent(app_request_type));
	}

	/// <summary>
	/// Gets the number of requests sent for the given request type.
	/// </summary>
	/// <param name="app_request_type"></param>
	/// <returns></returns>
	public static int get_num_requests_sent(string app_request_type)
	{
		if (string.IsNullOrEmpty(app_request_type))
		{
			return 0;
		}

		List<string> friend_id_requests = null;
		// Uses the cached list when one exists and only falls back to the saved string on first
		// access.
		s_friend_id_requests.TryGetValue(app_request_type, out friend_id_requests);
		if (friend_id_requests == null)
		{
			friend_id_requests = build_friend_id_request_list(app_request_type);
		}

		return friend_id_requests != null ? friend_id_requests.Count : 0;
	}

	/// <summary>
	/// Gets the number of seconds remaining before the daily time ends.
	/// </summary>
	/// <param name="app_request_type">The app request type.</param>
	/// <returns></returns>
	public static double get_seconds_remaining(string app_request_type)
	{
		string save_key_request_time = get_save_key_request_time(app_request_type);
		// Can be negative once the deadline has passed, or before any deadline has been stored.
		return SaveSystem.get_double(save_key_request_time, 0) - Main.CurrentTime;
	}

    public static void on_reward_collected(RewardPlayerResource reward)
	{
		// Spends exactly the current tier's requirement before the tier advances. Surplus friends
		// carry over to the next tier.
		NumFriendsClaimed += NumFriendsRequired;
		// Past the last reward, the tier wraps to 0 and the reward cycle starts again.
		if (++CurrentFriendTier >= FRIEND_REWARDS.Length)
		{
			CurrentFriendTier = 0;
		}

		if (on_friend_reward_collected_event != null)
		{
            on_friend_reward_collected_event(reward);
		}
	}

	/// <summary>
	/// Updates the sent app requests.
	/// </summary>
	public static void update_sent_app_requests(List<string> friend_ids, string app_request_type)
	{
		if (friend_ids == null || friend_ids.Count == 0 || string.IsNullOrEmpty(app_request_type))
		{
			return;
		}

		List<string> friend_id_requests = null;
		// Works on the cached list without loading saved ids first. If the cache was never filled,
		// saving here overwrites the stored list with only the new ids.
		s_friend_id_requests.TryGetValue(app_request_type, out friend_id_requests);
		if (friend_id_requests == null)
		{
			friend_id_requests = new List<string>(friend_ids.Count);
			s_friend_id_requests[app_request_type] = friend_id_requests;
		}

		// Binary search requires a sorted list
		friend_id_requests.Sort();

		// Add the friends that haven't been requested today
		for (int cntr = 0; cntr < friend_ids.Count; ++cntr)
		{
			string id = friend_ids[cntr];
			int index = friend_id_requests.BinarySearch(id);
			if (index < 0)
			{
				friend_id_requests.Insert(~index, id);
			}
		}

		string save_key_request_list = get_save_key_request_list(app_request_type);
		// Stored as a comma-joined string; build_friend_id_request_list splits it on commas, so
		// ids must not contain commas.
		SaveSystem.set_string(save_key_request_list, string.Join(",", friend_id_requests.ToArray()));
	}

	private static void add_listeners()
	{
		// Removing first makes repeated setup calls idempotent and avoids double-counted events.
		remove_listeners();
		GCFacebookManager.on_app_invite_completed_event += on_app_invite_completed_listener;
		GCFacebookManager.on_app_request_completed_event += update_sent_app_requests;
		GCFacebookManager.on_friends_loaded_event += on_friends_loaded_listener;
	}

	private static void remove_listeners()
	{
		GCFacebookManager.on_app_invite_completed_event -= on_app_invite_completed_listener;
		GCFacebookManager.on_app_request_completed_event -= update_sent_app_requests;
		GCFacebookManager.on_friends_loaded_event -= on_friends_loaded_listener;
	}

	private static List<string> build_friend_id_request_list(string app_request_type)
	{
		List<string> friend_id_requests = new List<string>();
		if (string.IsNullOrEmpty(app_request_type))
		{
			return friend_id_requests;
		}

		string save_key_request_list = get_save_key_request_list(app_request_type);
		string data = SaveSystem.get_string(save_key_request_list, string.Empty);
		if (!string.IsNullOrEmpty(data))
		{
			// An empty save string yields an empty list rather than one entry holding an empty id.
			friend_id_requests = new List<string>(data.Split(','));
		}

		s_friend_id_requests[app_request_type] = friend_id_requests;
		return friend_id_requests;
	}

	private static void clear_friend_id_request_list(string app_request_type)
	{
		if (string.IsNullOrEmpty(app_request_type))
		{
			return;
		}

		string save_key_request_list = get_save_key_request_list(app_request_type);
		// Clears both the saved list and the cache, so the count drops to zero right away.
		SaveSystem.set_string(save_key_request_list, string.Empty);

		// It is possible that the dictionary will not contain the key, so use the dictionary setter to always ensure creation
		s_friend_id_requests[app_request_type] = new List<string>(0);
	}

	/// <summary>
	/// Gets the save key for the given request type.
	/// This should be null safe because it is possible to invoke without valid parameters.
	/// </summary>
	/// <param name="app_request_type"></param>
	/// <returns></returns>
	private static string get_save_key_request_list(string app_request_type)
	{
		if (string.IsNullOrEmpty(app_request_type))
		{
			// An empty key is returned for an invalid type; callers check the type first or accept
			// an empty-key lookup.
			return string.Empty;
		}

		string id = string.Empty;
		// Caches formatted keys to avoid a string.Format on every call.
		if (!s_save_key_request_list.TryGetValue(app_request_type, out id))
		{
			id = string.Format(SAVE_KEY_FACEBOOK_REQUEST_LIST, app_request_type);
			s_save_key_request_list[app_request_type] = id;
		}

		return id;
	}

	/// <summary>
	/// Gets the save key for the given request type.
	/// This should be null safe because it is possible to invoke without valid parameters.
	/// </summary>
	/// <param name="app_request_type"></param>
	/// <returns></returns>
	private static string get_save_key_request_time(string app_request_type)
	{
		if (string.IsNullOrEmpty(app_request_type))
		{
			return string.Empty;
		}

		string id = string.Empty;
		if (!s_save_key_request_time.TryGetValue(app_request_type, out id))
		{
			id = string.Format(SAVE_KEY_FACEBOOK_REQUEST_TIME, app_request_type);
			s_save_key_request_time[app_request_type] = id;
		}

		return id;
	}

	private static void on_app_invite_completed_listener(List<string> friend_ids, string request_id)
	{
		if (friend_ids == null || friend_ids.Count == 0 || string.IsNullOrEmpty(request_id))
		{
			return;
		}

		// Plain app invites do not count toward the rewarded daily cap.
		if (request_id == "AppInvite")
		{
            // Ignore since this is a non-reward invite
            return;
        }

        // Counts every friend in one completed invite, so a single dialog can push past the cap;
        // NumRemainingInvites then clamps at 0.
        NumDailyInviteSent += friend_ids.Count;
    }

	private static void on_friends_loaded_listener()
	{
		if (GCFacebookManager.Instance.CurrentUser == null)
		{
			return;
		}

		// The setter already keeps the maximum; the outer Max makes the intent explicit.
		NumFriends = Mathf.Max(NumFriends, GCFacebookManager.Instance.FriendIds.Count);
		// On first run, existing friends are marked as claimed and viewed so they earn no
		// retroactive rewards.
		if (!SaveSystem.has_key(SAVE_KEY_FACEBOOK_NUM_FRIENDS_CLAIMED, SaveKeyType.Other))
		{
			// This is the intialization of the reward system, set the variables now
			NumFriendsViewed = NumFriendsClaimed = NumFriends;
		}
	}

	/// <summary>
	/// Unit tests change persisted state and expect a fresh save at the start.
	/// </summary>
	private static bool unit_test_CurrentFriendReward()
	{
		for (int cntr = 0; cntr < FRIEND_REWARDS.Length; ++cntr)
		{
			CurrentFriendTier = cntr;
			Unit.test(CurrentFriendReward == FRIEND_REWARDS.value_or_default(cntr));
		}

		return true;
	}

	private static bool unit_test_CurrentFriendTier()
	{
		for (int cntr = 0; cntr < FRIEND_REWARDS.Length; ++cntr)
		{
			CurrentFriendTier = cntr;
			Unit.test(CurrentFriendTier == cntr);
		}

		return true;
	}

	private static bool unit_test_DescriptionUnavailable()
	{
		if (GCFacebookManager.Instance.IsLoggedIn)
		{
			Unit.test(string.IsNullOrEmpty(DescriptionUnavailable));
		}
		else
		{
			Unit.test(string.IsNullOrEmpty(DescriptionUnavailable));
		}

		return true;
	}

	private static bool unit_test_IsAvailable()
	{
		if (GCFacebookManager.Instance.IsLoggedIn)
		{
			Unit.test(IsAvailable);
		}
		else
		{
			Unit.test(!IsAvailable);
			Unit.test(IsAvailable);
			Unit.test(!IsAvailable);
			PlayerResourceManager.add_amount(PlayerResourceType.CrateKey, 1, PlayerResourceSource.UnitTest);
			Unit.test(IsAvailable);
		}

		return true;
	}

	private static bool unit_test_NumDailyInviteSent()
	{
		Unit.test(NumDailyInviteSent == 0);
		NumDailyInviteSent = 1;
		Unit.test(NumDailyInviteSent == 1);
		NumDailyInviteSent = 0;
		Unit.test(NumDailyInviteSent == 0);
		NumDailyInviteSent = -1;
		Unit.test(NumDailyInviteSent == 0);
		return true;
	}

	private static bool unit_test_NumFriends()
	{
		Unit.test(NumFriends == 0);
		NumFriends = 1;
		Unit.test(NumFriends == 1);
		NumFriends = 2;
		Unit.test(NumFriends == 2);
		NumFriends = 0;
		Unit.test(NumFriends == 2);
		return true;
	}

	private static bool unit_test_NumFriendsClaimed()
	{
		Unit.test(NumFriendsClaimed == 0);
		NumFriendsClaimed = 1;
		Unit.test(NumFriendsClaimed == 1);
		NumFriendsClaimed = 2;
		Unit.test(NumFriendsClaimed == 2);
		NumFriendsClaimed = 0;
		Unit.test(NumFriendsClaimed == 2);
		return true;
	}

	private static bool unit_test_NumFriendsRequired()
	{
		for (int cntr = 0; cntr < FRIEND_REQUIREMENTS.Length; ++cntr)
		{
			CurrentFriendTier = cntr;
			Unit.test(NumFriendsRequired == FRIEND_REQUIREMENTS.value_or_default(cntr));
		}

		return true;
	}

	private static bool unit_test_NumFriendsViewed()
	{
		Unit.test(NumFriendsViewed == 0);
		NumFriendsViewed = 1;
		Unit.test(NumFriendsViewed == 1);
		NumFriendsViewed = 2;
		Unit.test(NumFriendsViewed == 2);
		NumFriendsViewed = 0;
		Unit.test(NumFriendsViewed == 2);
		return true;
	}

	private static bool unit_test_NumRemainingInvites()
	{
		for (int cntr = 0; cntr <= INVITE_LIMIT_PER_DAY; ++cntr)
		{
			NumDailyInviteSent = cntr;
			Unit.test(NumRemainingInvites == INVITE_LIMIT_PER_DAY - cntr);
		}

		NumDailyInviteSent = -1;
		Unit.test(NumRemainingInvites == INVITE_LIMIT_PER_DAY);
		return true;
	}

	private static bool unit_test_setup()
	{
		Unit.test(setup);
		return true;
	}

	private static bool unit_test_can_claim_friend_reward()
	{
		for (int cntr = 0; cntr < FRIEND_REQUIREMENTS.Length; ++cntr)
		{
			NumFriends = FRIEND_REQUIREMENTS.value_or_default(cntr);
			Unit.test(can_claim_friend_reward());

			NumFriendsClaimed = FRIEND_REQUIREMENTS.value_or_default(cntr);
			Unit.test(!can_claim_friend_reward());
		}

		return true;
	}

	private static bool unit_test_can_send_invites()
	{
		if (!GCFacebookManager.Instance.IsLoggedIn)
		{
			Unit.test(!can_send_invites());
		}
		else
		{
			Unit.test(can_send_invites());
			Unit.test(SaveSystem.get_double(SAVE_KEY_FACEBOOK_INVITE_TIME, 0) == Main.Midnight);
			Unit.test(NumDailyInviteSent == 0);

			// Max out invites
			NumDailyInviteSent = INVITE_LIMIT_PER_DAY;
			Unit.test(!can_send_invites());

			// Next day
			SaveSystem.set_double(SAVE_KEY_FACEBOOK_INVITE_TIME, 0);
			Unit.test(can_send_invites());
			Unit.test(SaveSystem.get_double(SAVE_KEY_FACEBOOK_INVITE_TIME, 0) == Main.Midnight);
			Unit.test(NumDailyInviteSent == 0);
		}

		return true;
	}

	private static bool unit_test_can_send_requests()
	{
		// Should be null safe since this class has the potential to be invoked with bad parameters
		Unit.test(!can_send_requests(null));

		for (int cntr = 0; cntr < EnumList.PLAYER_RESOURCE_TYPE.Length; ++cntr)
		{
			PlayerResourceType type = EnumList.PLAYER_RESOURCE_TYPE[cntr];
			string save_key_request_list = EnumCache.PLAYER_RESOURCE_TYPE[type];
			string save_key_request_time = get_save_key_request_time(save_key_request_list);

			Unit.test(can_send_requests(save_key_request_list));
			Unit.test(SaveSystem.get_double(save_key_request_time, 0) == Main.Midnight);
			Unit.test(s_friend_id_requests[save_key_request_list].Count == 0);
		}

		return true;
	}

	private static bool unit_test_clean_up_requests()
	{
		Unit.test(clean_up_requests);
		return true;
	}

	private static bool unit_test_get_available_friends()
	{
		Unit.test(get_available_friends(null).Count == 0);

		for (int cntr = 0; cntr < EnumList.PLAYER_RESOURCE_TYPE.Length; ++cntr)
		{
			PlayerResourceType type = EnumList.PLAYER_RESOURCE_TYPE[cntr];
			string save_key_request_list = EnumCache.PLAYER_RESOURCE_TYPE[type];

			Unit.test(get_available_friends(save_key_request_list).Count == GCFacebookManager.Instance.Friends.Count);
		}

		return true;
	}

	private static bool unit_test_get_num_requests_remaining()
	{
		// Should be null safe since this class has the potential to be invoked with bad parameters
		Unit.test(get_num_requests_remaining(null) == 0);

		for (int cntr = 0; cntr < EnumList.PLAYER_RESOURCE_TYPE.Length; ++cntr)
		{
			PlayerResourceType type = EnumList.PLAYER_RESOURCE_TYPE[cntr];
			string save_key_request_list = EnumCache.PLAYER_RESOURCE_TYPE[type];

			Unit.test(get_num_requests_remaining(save_key_request_list) == REQUEST_LIMIT_PER_DAY);
			s_friend_id_requests[save_key_request_list].Add("Test");
			Unit.test(get_num_requests_remaining(save_key_request_list) == (REQUEST_LIMIT_PER_DAY - 1));
		}

		return true;
	}

	private static bool unit_test_get_num_requests_sent()
	{
		// Should be null safe since this class has the potential to be invoked with bad parameters
		Unit.test(get_num_requests_sent(null) == 0);

		for (int cntr = 0; cntr < EnumList.PLAYER_RESOURCE_TYPE.Length; ++cntr)
		{
			PlayerResourceType type = EnumList.PLAYER_RESOURCE_TYPE[cntr];
			string save_key_request_list = EnumCache.PLAYER_RESOURCE_TYPE[type];

			Unit.test(get_num_requests_sent(save_key_request_list) == 0);
			s_friend_id_requests[save_key_request_list].Add("Test");
			Unit.test(get_num_requests_sent(save_key_request_list) == 1);
		}

		return true;
	}

	private static bool unit_test_get_seconds_remaining()
	{
		// Should be null safe since this class has the potential to be invoked with bad parameters
		Unit.test((get_seconds_remaining(null) <= 0));

		for (int cntr = 0; cntr < EnumList.PLAYER_RESOURCE_TYPE.Length; ++cntr)
		{
			PlayerResourceType type = EnumList.PLAYER_RESOURCE_TYPE[cntr];
			string save_key_request_list = EnumCache.PLAYER_RESOURCE_TYPE[type];
			string save_key_request_time = get_save_key_request_time(save_key_request_list);

			Unit.test((get_seconds_remaining(save_key_request_list) <= 0));
			SaveSystem.set_double(save_key_request_time, Main.CurrentTime + 86400d);
			Unit.test(get_seconds_remaining(save_key_request_list) == 86400d);
		}

		return true;
	}

	private static bool unit_test_on_reward_collected()
	{
		on_reward_collected(null);
		Unit.test(NumFriendsClaimed > 0);
		Unit.test(CurrentFriendTier > 0);
		return true;
	}

	private static bool unit_test_update_sent_app_requests()
	{
		// Should be null safe since this class has the potential to be invoked with bad parameters
		Unit.test(() => { update_sent_app_requests(null, null); });

		for (int cntr = 0; cntr < EnumList.PLAYER_RESOURCE_TYPE.Length; ++cntr)
		{
			PlayerResourceType type = EnumList.PLAYER_RESOURCE_TYPE[cntr];
			string save_key_request_list = EnumCache.PLAYER_RESOURCE_TYPE[type];

			update_sent_app_requests(null, save_key_request_list);
			Unit.test(!s_friend_id_requests.ContainsKey(save_key_request_list));

			List<string> friend_ids = new List<string>();
			friend_ids.Add("Test");
			update_sent_app_requests(friend_ids, save_key_request_list);
			Unit.test(s_friend_id_requests.ContainsKey(save_key_request_list));
			Unit.test(s_friend_id_requests[save_key_request_list].Count == 1);
		}

		return true;
	}

	private static bool unit_test_build_friend_id_request_list()
	{
		// Should be null safe since this class has the potential to be invoked with bad parameters
		Unit.test(() => { build_friend_id_request_list(null); });

		for (int cntr = 0; cntr < EnumList.PLAYER_RESOURCE_TYPE.Length; ++cntr)
		{
			PlayerResourceType type = EnumList.PLAYER_RESOURCE_TYPE[cntr];
			string save_key_request_list = EnumCache.PLAYER_RESOURCE_TYPE[type];

			build_friend_id_request_list(save_key_request_list);
			Unit.test(s_friend_id_requests.ContainsKey(save_key_request_list));
			Unit.test(s_friend_id_requests[save_key_request_list].Count == 0);
		}

		return true;
	}

	private static bool unit_test_clear_friend_id_request_list()
	{
		// Should be null safe since this class has the potential to be invoked with bad parameters
		Unit.test(() => { clear_friend_id_request_list(null); });

		for (int cntr = 0; cntr < EnumList.PLAYER_RESOURCE_TYPE.Length; ++cntr)
		{
			PlayerResourceType type = EnumList.PLAYER_RESOURCE_TYPE[cntr];
			string save_key_request_list = EnumCache.PLAYER_RESOURCE_TYPE[type];

			clear_friend_id_request_list(save_key_request_list);
			Unit.test(s_friend_id_requests.ContainsKey(save_key_request_list));
			Unit.test(s_friend_id_requests[save_key_request_list].Count == 0);
		}

		return true;
	}

	private static bool unit_test_get_save_key_request_list()
	{
		// Should be null safe since this class has the potential to be invoked with bad parameters
		Unit.test(string.IsNullOrEmpty(get_save_key_request_list(null)));

		for (int cntr = 0; cntr < EnumList.PLAYER_RESOURCE_TYPE.Length; ++cntr)
		{
			PlayerResourceType type = EnumList.PLAYER_RESOURCE_TYPE[cntr];
			string save_key_request_list = EnumCache.PLAYER_RESOURCE_TYPE[type];

			Unit.test(!string.IsNullOrEmpty(get_save_key_request_list(save_key_request_list)));
		}

		return true;
	}

	private static bool unit_test_get_save_key_request_time()
	{
		// Should be null safe since this class has the potential to be invoked with bad parameters
		Unit.test(string.IsNullOrEmpty(get_save_key_request_time(null)));

		for (int cntr = 0; cntr < EnumList.PLAYER_RESOURCE_TYPE.Length; ++cntr)
		{
			PlayerResourceType type = EnumList.PLAYER_RESOURCE_TYPE[cntr];
			string save_key_request_list = EnumCache.PLAYER_RESOURCE_TYPE[type];

			Unit.test(!string.IsNullOrEmpty(get_save_key_request_time(save_key_request_list)));
		}

		return true;
	}

	private static bool unit_test_on_app_invite_completed_listener()
	{
		// Should be null safe since this class has the potential to be invoked with bad parameters
		on_app_invite_completed_listener(null, null);
		Unit.test(NumDailyInviteSent == 0);

		string request_id = "Test";
		on_app_invite_completed_listener(null, request_id);
		Unit.test(NumDailyInviteSent == 0);

		List<string> friend_ids = new List<string>();
		on_app_invite_completed_listener(friend_ids, request_id);
		Unit.test(NumDailyInviteSent == 0);

		friend_ids.Add("Test");
		on_app_invite_completed_listener(friend_ids, request_id);
		Unit.test(NumDailyInviteSent == 1);

		return true;
	}

	private static bool unit_test_on_friends_loaded_listener()
	{
		on_friends_loaded_listener();

		if (GCFacebookManager.Instance.CurrentUser == null)
		{
			Unit.test(NumFriends == 0);
			Unit.test(NumFriendsViewed == 0);
			Unit.test(NumFriendsClaimed == 0);
		}
		else
		{
			int friend_count = GCFacebookManager.Instance.FriendIds.Count;
			Unit.test(NumFriends == friend_count);
			Unit.test(NumFriendsViewed == friend_count);
			Unit.test(NumFriendsClaimed == friend_count);
		}

		return true;
	}

	private static void unit_test_add_listener()
	{
		UnitTestManager.on_unit_test_start_event -= on_unit_test_start_listener;
		UnitTestManager.on_unit_test_start_event += on_unit_test_start_listener;
	}

	private static void on_unit_test_start_listener()
	{
		// Clears the request cache so each test run starts without ids from earlier runs.
		s_friend_id_requests.Clear();
	}

	#region Constants
	/// <summary>
	/// Friends needed per tier, counted since the last claim. Indexed by CurrentFriendTier.
	/// </summary>
	private static readonly int[] FRIEND_REQUIREMENTS = new int[]
	{
		/*  1 Tiers */	1,
		/*  2 Tiers */	2,
		/*  4 Tiers */	4,
		/*  6 Tiers */	6,
		/*  7 Tiers */	7,
		/*  8 Tiers */	8,
		/*  9 Tiers */	9,
		/* 10 Tiers */	10
    };

	/// <summary>
	/// Reward per tier. The ninth entry has no matching requirement, so NumFriendsRequired falls
	/// back to the last requirement there.
	/// </summary>
	private static readonly RewardPlayerResource[] FRIEND_REWARDS = new RewardPlayerResource[]
	{
		new RewardPlayerResource(PlayerResourceType.TokenGachaBronze, 1, RewardSouce.Facebook, TierType.Bronze),	/* 1 Invites */
		new RewardPlayerResource(PlayerResourceType.TokenGachaBronze, 1, RewardSouce.Facebook, TierType.Bronze),	/* 2 Invites */
		new RewardPlayerResource(PlayerResourceType.TokenGachaBronze, 1, RewardSouce.Facebook, TierType.Bronze),	/* 4 Invites */
		new RewardPlayerResource(PlayerResourceType.TokenGachaBronze, 1, RewardSouce.Facebook, TierType.Bronze),	/* 6 Invites */
		new RewardPlayerResource(PlayerResourceType.TokenGachaSilver, 1, RewardSouce.Facebook, TierType.Silver),	/* 7 Invites */
		new RewardPlayerResource(PlayerResourceType.TokenGachaSilver, 1, RewardSouce.Facebook, TierType.Silver),	/* 8 Invites */
		new RewardPlayerResource(PlayerResourceType.TokenGachaSilver, 1, RewardSouce.Facebook, TierType.Silver),	/* 9 Invites */
		new RewardPlayerResource(PlayerResourceType.TokenGachaGold,   1, RewardSouce.Facebook, TierType.Gold),		/* 10 Invites */
		new RewardPlayerResource(PlayerResourceType.TokenGachaGold,   1, RewardSouce.Facebook, TierType.Gold)
    };

	/// <summary>
	/// In-memory cache of friend ids already asked today, keyed by request type and mirrored to
	/// save by update_sent_app_requests.
	/// </summary>
	private static Dictionary<string, List<string>> s_friend_id_requests = new Dictionary<string, List<string>>(1);
	private static Dictionary<string, string> s_save_key_request_list = new Dictionary<string, string>(1);
	private static Dictionary<string, string> s_save_key_request_time = new Dictionary<string, string>(1);
	#endregion
}
