using System;
using System.Diagnostics;
using System.Collections.Generic;

/// <summary>
/// Spends fortune wheel tokens on weighted rewards, keeps jackpots back while a cooldown runs and
/// caps the daily ad videos that grant tokens.
/// </summary>
public class FortuneWheelManager : MonoBehaviourSingleton<FortuneWheelManager> {
	/// <summary>
	/// Wheel slots that hold jackpots; is_jackpot and the skip in fetch_reward_won both depend on
	/// these positions in s_rewards.
	/// </summary>
	static readonly int[] JACKPOT_INDICES = new int[] { 0, 6 };
	public const int NUM_REWARDS = 12;
	private const string SAVE_KEY_JACKPOT_COOLDOWN = "FortuneWheelManager::JackpotCooldown";
	private const string SAVE_KEY_NUM_VIDEOS = "FortuneWheelManager::NumVideos";
	private const string SAVE_KEY_TIME_VIDEO_RESET = "FortuneWheelManager::TimeVideoReset";
	private const int MIN_SESSION = 2;

	[UnityEngine.SerializeField] private List<RewardPlayerResource> m_rewards;

	[UnityEngine.SerializeField] private int m_jackpot_cooldown;
	
	/// <summary>
	/// Filled by fetch_rewards; until then fetch_reward_won finds no candidates and returns null.
	/// </summary>
	static private List<RewardPlayerResource> s_rewards = new List<RewardPlayerResource>(NUM_REWARDS);
	static private PlayerResourceDelta s_token_fortune_wheel = new PlayerResourceDelta(PlayerResourceType.TokenFortuneWheel, 1.0);

	//======================================================================//
	public static string DescriptionUnavailable {
		get {
			if(Main.Session < MIN_SESSION) {
				return Localization.Get("DESCRIPTION_LOCKED_KEEP_PLAYING");
			}
			else if(AdvisorManager.NumAdvisorsUnlocked == 0) {
				return Localization.Get("DESCRIPTION_LOCKED_ADVISOR");
			}
			return string.Empty;
		}
	}

	public static bool IsAvailable {
		// Also refuses to open while the clock is out of sync by a day or more.
		get { return ABVariables.FORTUNE_WHEEL_AVAILABLE.Value && Main.Session >= MIN_SESSION && AdvisorManager.NumAdvisorsUnlocked > 0 && Main.SecondsOutOfSync < 86400; }
	}
	
	/// <summary>
	/// Returns true if another incentivized video can be watched today.
	/// </summary>
	public static bool IsIncentAvailable {
		get {
			// Reading this property resets the daily count once the stored midnight has passed, so
			// a getter writes save data.
			if(TimeVideoReset < Main.CurrentTime) {
				NumVideosWatched = 0;
				TimeVideoReset = Main.Midnight;
			}
			return NumVideosWatched < ABVariables.FORTUNE_WHEEL_NUM_DAILY_VIDEOS.Value && IncentivizeManager.IsVideoAvailable;
		}
	}

	/// <summary>
	/// Gets the cooldown count before a jackpot reward can be won.
	/// </summary>
	public static int JackpotCooldown {
		// When no value is saved yet, the configured cooldown is used, so a new player starts on a
		// full cooldown.
		get { return SaveSystem.get_int(SAVE_KEY_JACKPOT_COOLDOWN, Data.m_jackpot_cooldown); }
		private set { SaveSystem.set_int(SAVE_KEY_JACKPOT_COOLDOWN, value); }
	}

	public static int NumVideosWatched {
		get { return SaveSystem.get_int(SAVE_KEY_NUM_VIDEOS); }
		private set { SaveSystem.set_int(SAVE_KEY_NUM_VIDEOS, value); }
	}
	public static double TimeVideoReset {
		get { return SaveSystem.get_double(SAVE_KEY_TIME_VIDEO_RESET); }
		private set { SaveSystem.set_double(SAVE_KEY_TIME_VIDEO_RESET, value); }
	}

	//======================================================================//
	/// <summary>
	/// Gets a reward from the fortune wheel.
	/// </summary>
	public static RewardPlayerResource fetch_reward_won(PlayerResourceType player_resource_type = PlayerResourceType.Invalid) {
		// Returns before choosing anything when the player holds no token, so nothing is spent.
		if(!PlayerResourceManager.has_amount(s_token_fortune_wheel)) {
			return null;
		}

		// Check preset.
		int num_spent = (int) Statistics.get_num_spent(PlayerResourceType.TokenFortuneWheel);
		// The number of tokens spent so far picks a scripted reward type for the first spins.
		bool use_preset = RewardManager.PRESET_REWARDS.is_index_valid(num_spent);
		if(use_preset) {
			player_resource_type = RewardManager.PRESET_REWARDS[num_spent];
		}

		// Apply debug override if set
		if(RewardManager.DebugPlayerResourceType != PlayerResourceType.Invalid) {
			player_resource_type = RewardManager.DebugPlayerResourceType;
		}

		//// Find the reward that was won
		RewardPlayerResource winning_reward = null;
		List<RewardPlayerResource> rewards = new List<RewardPlayerResource>(NUM_REWARDS);
		for(int i = 0; i < s_rewards.Count; ++i) {
			// If it's a jackpot reward in the on cooldown, skip it.
			bool is_jackpot = i == JACKPOT_INDICES[0] || i == JACKPOT_INDICES[1];
			// Jackpots are left out during preset spins and while the cooldown is above zero.
			if(is_jackpot && (use_preset || JackpotCooldown > 0)) {
				continue;
			}
			rewards.Add(s_rewards[i]);
		}

		// If there is a query, get an entry in the list with the same type.
		if(player_resource_type != PlayerResourceType.Invalid) {
			// If no slot has the requested type, the result is null and the random fallback below
			// takes over.
			winning_reward = rewards.FindAll(x => x.PlayerResourceType == player_resource_type).get_random_weighted_entry();
		}

		// If no winner was found, fetch a random winner.
		if(winning_reward == null) {
			winning_reward = rewards.get_random_weighted_entry();
		}
		if(winning_reward == null) {
			return null;
		}

		// Remove 1 fortune wheel token for using the wheel.
		if(!PlayerResourceManager.remove_amount(s_token_fortune_wheel, PlayerResourceSource.FortuneWheel)) {
			return null;
		}

		// Decrement or reset jackpot cooldown.
		if(is_jackpot(winning_reward)) {
			// Winning a jackpot restarts the cooldown at the configured value.
			JackpotCooldown = Data.m_jackpot_cooldown;
		}
		else {
			// The cooldown can go below zero; any value of zero or less makes jackpots eligible
			// again.
			--JackpotCooldown;
		}

		return winning_reward;
	}

	/// <summary>
	/// This just loads the rewards into the static list. Can be used when configuring the UI.
	/// </summary>
	public static List<RewardPlayerResource> fetch_rewards() {
		// New reward instances are built on every call, so rewards returned before this point no
		// longer match by reference in is_jackpot.
		s_rewards.Clear();
		for(int i = 0; i < NUM_REWARDS; ++i) {
			// Needs at least NUM_REWARDS configured entries or this throws.
			RewardPlayerResource reward = Data.m_rewards[i];
			s_rewards.Add(new RewardPlayerResource(reward, RewardSouce.FortuneWheel, TierType.Bronze, false, true));
		}
		return s_rewards;
	}

	/// <summary>
	/// Grants a fortune wheel token after a successful incentivized video.
	/// </summary>
	public static RewardPlayerResource incent_video_successful(bool successful) {
		if(!successful) {
			return null;
		}

		// The count is only raised here; the daily limit is checked in IsIncentAvailable.
		++NumVideosWatched;

		return new RewardPlayerResource(
			PlayerResourceType.TokenFortuneWheel, 1.0, RewardSouce.AdVideo, TierType.Bronze, false
		);
	}

	/// <summary>
	/// Returns true if the reward given is a jackpot.
	/// </summary>
	public static bool is_jackpot(RewardPlayerResource reward) {
		if(reward == null || s_rewards.is_null_or_empty()) {
			return false;
		}
		// Reference lookup; a reward not present in s_rewards gives -1 and is not a jackpot.
		int index = s_rewards.IndexOf(reward);
		return index == JACKPOT_INDICES[0] || index == JACKPOT_INDICES[1];
	}
	
	//======================================================================//
	/// <summary>
	/// Normalizes the player resource types of the rewards.
	/// </summary>
	public override void editor_validate() {
		// Folds each reward type onto the first type of its currency group, so the wheel holds
		// only the generic types.
		for(int i = 0; i < m_rewards.Count; ++i) {
			PlayerResourceType player_resource_type = m_rewards[i].PlayerResourceType;

			if(PlayerResourceManager.is_currency_festival(player_resource_type)) {
				m_rewards[i].editor_set(PlayerResource.DEFAULT_PLAYER_RESOURCE_TYPE_FESTIVAL);
			}
			else if(PlayerResourceManager.is_currency_prestige(player_resource_type)) {
				m_rewards[i].editor_set(PlayerResourceType.CurrencyPrestigeA);
			}
			else if(PlayerResourceManager.is_currency_soft(player_resource_type)) {
				m_rewards[i].editor_set(PlayerResourceType.CurrencySoftA);
			}
			else if(PlayerResourceManager.is_income_multiplier(player_resource_type)) {
				m_rewards[i].editor_set(PlayerResourceType.IncomeMultiplierA);
			}
		}
	}

	//======================================================================//
	[Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
	private static void debug_make_system_available() {
		PlayerResourceManager.add_amount(PlayerResourceType.TokenFortuneWheel, 1000.0, PlayerResourceSource.UnitTest);
		FortuneWheelManager.fetch_rewards();
	}

	//============================================================================================================//
	/** Test that the unavailable description matches the availability. */
	private static bool unit_test_DescriptionUnavailable() {
		Unit.test(IsAvailable == string.IsNullOrEmpty(DescriptionUnavailable));
		Unit.test(DescriptionUnavailable == Localization.Get("DESCRIPTION_LOCKED_KEEP_PLAYING"));
		Unit.test(DescriptionUnavailable == Localization.Get("DESCRIPTION_LOCKED_ADVISOR"));
		Unit.test(string.IsNullOrEmpty(DescriptionUnavailable));
		return true;
	}

	private static bool unit_test_IsAvailable() {
		Unit.test(!IsAvailable);
		Unit.test(!IsAvailable);
		Unit.test(IsAvailable);
		return true;
	}

	/** Test that incentivized videos are limited per day. */
	private static bool unit_test_IsIncentAvailable() {
		if(!NetworkStateManager.isConnected) {
			Unit.test(!IsIncentAvailable);
		}
		Unit.test(IncentivizeManager.IsVideoAvailable);
		Unit.test(!TimeVideoReset.approximately(Main.Midnight, 1.0));
		Unit.test(NumVideosWatched == 0);
		Unit.test(IsIncentAvailable);

		FortuneWheelManager.NumVideosWatched = ABVariables.FORTUNE_WHEEL_NUM_DAILY_VIDEOS.Value;
		Unit.test(!IsIncentAvailable);
		return true;
	}

	/** Test the jackpot cooldown count can update correctly. */
	private static bool unit_test_JackpotCooldown() {
		Unit.test(JackpotCooldown == Data.m_jackpot_cooldown);
		JackpotCooldown = 1;
		Unit.test(JackpotCooldown == 1);
		return true;
	}

	/** Test the number of videos watched is updated correctly. */
	private static bool unit_test_NumVideosWatched() {
		Unit.test(NumVideosWatched == 0);
		NumVideosWatched = 1;
		Unit.test(NumVideosWatched == 1);
		return true;
	}

	/** Test the video reset time is updated correctly. */
	private static bool unit_test_TimeVideoReset() {
		Unit.test(TimeVideoReset == 0);
		TimeVideoReset = 100;
		Unit.test(TimeVideoReset == 100);
		return true;
	}

	/** Test that fetch_reward_won() returns the expected rewards. */
	private static bool unit_test_fetch_reward_won() {
		PlayerResourceType ptype = PlayerResourceType.Invalid;
		s_rewards.Clear();

		//////////////////////
		// Test that no reward is returned if no TOKEN_FORTUNE_WHEEL.
		RewardPlayerResource rs = FortuneWheelManager.fetch_reward_won();
		Unit.test(rs == null);

		//////////////////////
		// Test that no reward is returned after choosing random.
		PlayerResourceManager.add_amount(s_token_fortune_wheel, PlayerResourceSource.UnitTest);
		rs = FortuneWheelManager.fetch_reward_won();
		Unit.test(rs == null);

		//////////////////////
		// Test preset set.
		PlayerResourceManager.add_amount(PlayerResourceType.TokenFortuneWheel, 1000, PlayerResourceSource.UnitTest);
		List<RewardPlayerResource> rewards = FortuneWheelManager.fetch_rewards();
		for(int i = 0; i < RewardManager.PRESET_REWARDS.Length; ++i) {
			ptype = RewardManager.PRESET_REWARDS[i];
			rs = FortuneWheelManager.fetch_reward_won();
			Unit.test(rs != null);
		}

		//////////////////////
		// Test getting forced player resource.
		for(int i = 1; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i) {
			ptype = EnumList.PLAYER_RESOURCE_TYPE[i];
			if(PlayerResourceManager.is_currency_festival(ptype)) {
				continue;
			}

			PlayerResourceManager.add_amount(ptype, 1, PlayerResourceSource.Debug);
			rs = FortuneWheelManager.fetch_reward_won(ptype);
			if(rs == null || rs.PlayerResourceType !=  ptype) {
				if(rs == null) {
					Unit.test(rewards.Find(x => x.PlayerResourceType == ptype) == null);
				}
				if(rs != null) {
					Unit.test(rs.Weight > 0);
				}
				continue;
			}

			Unit.test(rs != null);
			Unit.test(rs.PlayerResourceType == ptype);
		}

		//////////////////////
		// Reward without forcing ptype.
		// Do it twice the cooldown time.
		for(int i = 0; i < FortuneWheelManager.JackpotCooldown * 2; ++i) {
			int cooldown = FortuneWheelManager.JackpotCooldown;
			rs = FortuneWheelManager.fetch_reward_won();
			if(FortuneWheelManager.is_jackpot(rs)) {
				Unit.test(cooldown == 0);
				Unit.test(JackpotCooldown == Data.m_jackpot_cooldown);
			}
		}

		return true;
	}
	
	/** Test that fetch_rewards() loads every reward. */
	private static bool unit_test_fetch_rewards() {
		s_rewards.Clear();
		FortuneWheelManager.fetch_rewards();

		Unit.test(s_rewards.Count == NUM_REWARDS);
		for(int i = 0; i < NUM_REWARDS; ++i) {
			RewardPlayerResource rs = s_rewards[i];
			Unit.test(rs != null);

			Data.m_rewards[i].build(RewardSouce.FortuneWheel, true);
			Unit.test(rs.PlayerResourceDelta.PlayerResourceType == Data.m_rewards[i].PlayerResourceDelta.PlayerResourceType);
			Unit.test(rs.PlayerResourceDelta.Amount == Data.m_rewards[i].PlayerResourceDelta.Amount);
		}
		return true;
	}

	/** Test that incent_video_successful() rewards when it should. */
	private static bool unit_test_incent_video_successful() {
		FortuneWheelManager.incent_video_successful(false);
		Unit.test(NumVideosWatched == 0);

		RewardPlayerResource rs = FortuneWheelManager.incent_video_successful(true);
		Unit.test(NumVideosWatched == 1);
		Unit.test(rs != null);
		Unit.test(rs.PlayerResourceDelta.PlayerResourceType == s_token_fortune_wheel.PlayerResourceType);
		Unit.test(rs.PlayerResourceDelta.Amount == s_token_fortune_wheel.Amount);
		Unit.test(PlayerResourceManager.get_amount(s_token_fortune_wheel.PlayerResourceType) == 1);
		return true;
	}

	/** Should check for jackpot rewards. */
	private static bool unit_test_is_jackpot() {
		RewardPlayerResource rs = null;
		Unit.test(!is_jackpot(rs));

		JackpotCooldown = 10;
		rs = FortuneWheelManager.fetch_reward_won();
		int index = s_rewards.IndexOf(rs);
		Unit.test(index != JACKPOT_INDICES[0] && index != JACKPOT_INDICES[1]);
		Unit.test(!is_jackpot(rs));

		rs = s_rewards[JACKPOT_INDICES[0]];
		Unit.test(is_jackpot(rs));
		return true;
	}

	private static void unit_test_add_listener() {
		UnitTestManager.on_unit_test_start_event -= on_unit_test_start_listener;
		UnitTestManager.on_unit_test_start_event += on_unit_test_start_listener;
	}
	
	private static void unit_test_clear_ab_variables() {
	}
	
	private static void unit_test_set_ab_variables() {
	}
	
	private static void on_unit_test_start_listener() {
		MonoBehaviourSingleton<FortuneWheelManager>.stop_all_coroutines();
	}
}
