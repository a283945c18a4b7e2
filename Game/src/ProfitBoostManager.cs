/*
 * Runs a timed income multiplier for each lineage, plus a recurring 24-hour bonus window that can
 * raise that multiplier above the base of 2. Counters, states and times live in SaveSystem under
 * per-lineage keys, and a TimedEffect per lineage holds the running boost time. setup must run
 * first, since it builds those effects, parses the bonus weights and subscribes to game events.
 * select_bonus opens a window and marks lineages Available, activate_boost turns Available into
 * Active, and expire_bonus puts every lineage back to Invalid and schedules the next window.
 * Coroutines wait for the soonest boost end and the window edges, and the daily counters reset
 * lazily.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using UnityEngine;

#region Classes - ProfitBoostManager

/// <summary>
/// Every member is static, so all callers share the same state. The MonoBehaviourSingleton base
/// supplies the start_coroutine, wait_to_call and stop_all_coroutines helpers used here.
/// </summary>
public class ProfitBoostManager : MonoBehaviourSingleton<ProfitBoostManager>
{
	#region Fields - Constants

	/// <summary>
	/// Each activation adds 3600 * 4 = 14400 seconds, which is four hours, to a lineage's boost.
	/// </summary>
	public const double PROFIT_BOOST_DURATION = 3600 * 4.000f;

	/// <summary>
	/// is_expiring reports true during the last 60 * 5 = 300 seconds of a boost.
	/// </summary>
	public const double PROFIT_BOOST_WARNING_TIME = 60 * 5.000f;

	/// <summary>
	/// The cooldown draw uses Unity's integer Random.Range, which excludes its maximum, so the gap
	/// between bonus windows is 3, 4, 5 or 6 whole days.
	/// </summary>
	private const int BONUS_COOLDOWN_DAYS_MAX = 7;

	private const int BONUS_COOLDOWN_DAYS_MIN = 3;

	/// <summary>
	/// This is the multiplier used when no bonus applies. A bonus entry is only used if its Value
	/// is strictly greater than this.
	/// </summary>
	private const double PROFIT_BOOST_COEFFICIENT = 2.000f;

	#endregion

	#region Fields - SaveSystem

	private const string SAVE_KEY_BONUS_TIER_TYPE = "ProfitBoostManager::BonusTierType";

	private const string SAVE_KEY_BONUS_TIER_TYPE_FORCED = "ProfitBoostManager::BonusTierTypeForced";

	private const string SAVE_KEY_TIME_DAILY_RESET = "ProfitBoostManager::TimeDailyReset";

	private const string SAVE_KEY_TIME_BONUS_AVAILABLE = "ProfitBoostManager::TimeBonusAvailable";

	/// <summary>
	/// Each of these tables maps every playable lineage to its own save key, so the three lineages
	/// keep separate states, flags and counters.
	/// </summary>
	private static readonly Dictionary<LineageType, string> SAVE_KEY_BONUS_STATE = new Dictionary<LineageType, string>()
	{
		{ LineageType.Earth, "ProfitBoostManager::BonusStateA" },
		{ LineageType.Space, "ProfitBoostManager::BonusStateB" },
		{ LineageType.Jungle, "ProfitBoostManager::BonusStateC" }
	};

	private static readonly Dictionary<LineageType, string> SAVE_KEY_INCOME_MULTIPLIER_EFFECT = new Dictionary<LineageType, string>()
	{
		{ LineageType.Earth, "ProfitBoostManager::IncomeMultiplierEffectA" },
		{ LineageType.Space, "ProfitBoostManager::IncomeMultiplierEffectB" },
		{ LineageType.Jungle, "ProfitBoostManager::IncomeMultiplierEffectC" }
	};

	private static readonly Dictionary<LineageType, string> SAVE_KEY_IS_VALID = new Dictionary<LineageType, string>()
	{
		{ LineageType.Earth, "ProfitBoostManager::IsValidA" },
		{ LineageType.Space, "ProfitBoostManager::IsValidB" },
		{ LineageType.Jungle, "ProfitBoostManager::IsValidC" }
	};

	private static readonly Dictionary<LineageType, string> SAVE_KEY_NUM_ADDITIONS = new Dictionary<LineageType, string>()
	{
		{ LineageType.Earth, "ProfitBoostManager::NumAddTimeA" },
		{ LineageType.Space, "ProfitBoostManager::NumAddTimeB" },
		{ LineageType.Jungle, "ProfitBoostManager::NumAddTimeC" }
	};

	private static readonly Dictionary<LineageType, string> SAVE_KEY_NUM_PURCHASES = new Dictionary<LineageType, string>()
	{
		{ LineageType.Earth, "ProfitBoostManager::NumPurchasesA" },
		{ LineageType.Space, "ProfitBoostManager::NumPurchasesB" },
		{ LineageType.Jungle, "ProfitBoostManager::NumPurchasesC" }
	};

	private static readonly Dictionary<LineageType, string> SAVE_KEY_NUM_TOKENS = new Dictionary<LineageType, string>()
	{
		{ LineageType.Earth, "ProfitBoostManager::NumTokensA" },
		{ LineageType.Space, "ProfitBoostManager::NumTokensB" },
		{ LineageType.Jungle, "ProfitBoostManager::NumTokensC" }
	};

	private static readonly Dictionary<LineageType, string> SAVE_KEY_NUM_VIDEOS = new Dictionary<LineageType, string>()
	{
		{ LineageType.Earth, "ProfitBoostManager::NumVideosA" },
		{ LineageType.Space, "ProfitBoostManager::NumVideosB" },
		{ LineageType.Jungle, "ProfitBoostManager::NumVideosC" }
	};

	#endregion

	#region Events

	/// <summary>
	/// Raised at the end of activate_boost, after the counters are saved and the expiration
	/// coroutine is restarted, so listeners see the new remaining time.
	/// </summary>
	public static event Action<LineageType, ProfitBoostSource> on_profit_boost_activated_event = null;

	/// <summary>
	/// Raised by expire_profit_boost when a lineage's boost runs out, once its state and valid flag
	/// have been updated.
	/// </summary>
	public static event Action<LineageType> on_profit_boost_expired_event = null;

	public static event Action on_profit_boost_bonus_available_event = null;

	public static event Action on_profit_boost_bonus_expired_event = null;

	#endregion

	#region Interfaces - Properties

	/// <summary>
	/// Held in memory only. On each launch select_bonus rebuilds it from the saved BonusTierType,
	/// and a null value means no bonus window is open.
	/// </summary>
	public static ProfitBoostBonus ProfitBoostBonus
	{
		get;
		private set;
	}

	/// <summary>
	/// Held in memory only. A debug tier set here is used once by the next select_bonus call, which
	/// then resets it to None.
	/// </summary>
	public static TierType DebugBonusTierType
	{
		get;
		private set;
	}

	public static double SecondsRemainingBonus
	{
		// The bonus window lasts 24 hours from TimeBonusAvailable. For example, if the window
		// opened 3600 seconds ago this returns 86400 - 3600 = 82800, and once the window has ended
		// it is clamped to 0.
		get { return (Math.Max(0.000f, (TimeBonusAvailable + 3600 * 24.000f) - Main.CurrentTime)); }
	}

	public static double SecondsUntilBonusAvailable
	{
		// If the next window opens in two days this returns 172800. Once that time has passed it
		// stays at 0.
		get { return (Math.Max(0.000f, TimeBonusAvailable - Main.CurrentTime)); }
	}

	/// <summary>
	/// Marks when the current or next bonus window opens. It is read from SaveSystem on every
	/// access rather than cached.
	/// </summary>
	public static double TimeBonusAvailable
	{
		get { return (SaveSystem.get_double(SAVE_KEY_TIME_BONUS_AVAILABLE)); }
		private set { SaveSystem.set_double(SAVE_KEY_TIME_BONUS_AVAILABLE, value); }
	}

	/// <summary>
	/// Holds the time of the next daily counter reset, not the time of the last one.
	/// check_daily_reset compares it against the current time.
	/// </summary>
	public static double TimeDailyReset
	{
		get { return (SaveSystem.get_double(SAVE_KEY_TIME_DAILY_RESET)); }
		private set { SaveSystem.set_double(SAVE_KEY_TIME_DAILY_RESET, value); }
	}

	private static TierType BonusTierType
	{
		// When nothing is saved this reads as None, meaning no tier is committed for the current
		// window.
		get { return (SaveSystem.get_enum(SAVE_KEY_BONUS_TIER_TYPE, TierType.None)); }
		set { SaveSystem.set_enum(SAVE_KEY_BONUS_TIER_TYPE, value); }
	}

	private static TierType BonusTierTypeForced
	{
		// The default of Bronze makes Bronze the first forced tier on a fresh save. select_bonus
		// moves it up one tier per new window, and after Platinum sets it to None.
		get { return (SaveSystem.get_enum(SAVE_KEY_BONUS_TIER_TYPE_FORCED, TierType.Bronze)); }
		set { SaveSystem.set_enum(SAVE_KEY_BONUS_TIER_TYPE_FORCED, value); }
	}

	#endregion

	#region Fields - Private Static

	/// <summary>
	/// Filled by setup with one effect per lineage. Lookups with a lineage that has no entry would
	/// throw, which is why the public getters check for Invalid first.
	/// </summary>
	private static Dictionary<LineageType, TimedEffect> s_income_multiplier_effect = new Dictionary<LineageType, TimedEffect>(3);

	/// <summary>
	/// Holds the four tier entries parsed in setup, and stays empty if the weight string does not
	/// split into exactly four parts.
	/// </summary>
	private static List<ProfitBoostBonus> s_bonuses = new List<ProfitBoostBonus>(4);

	/// <summary>
	/// The fallback activation price is 20 premium currency, used when the player holds no profit
	/// boost token.
	/// </summary>
	private static PlayerResourceDelta s_activation_price = new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, 20.000f);

	private static PlayerResourceDelta s_token_profit_boost = new PlayerResourceDelta(PlayerResourceType.TokenProfitBoost, 1.000f);

	/// <summary>
	/// These handles are passed by ref to the base helpers so they can be stored and replaced.
	/// boost_expiration_coroutine clears its own handle when it finishes.
	/// </summary>
	private static Coroutine s_coroutine_bonus_expiration = null;

	private static Coroutine s_coroutine_bonus_selection = null;

	private static Coroutine s_coroutine_boost_expiration = null;

	#endregion

	#region Functions - Public Static

	/// <summary>
	/// Must run before any other member is used, because the income effects and the bonus list are
	/// only filled here. Calling it again is harmless for the listeners, since add_listeners
	/// unsubscribes first.
	/// </summary>
	public static void setup()
	{
		ProfitBoostManager.add_listeners();

		// The key tables only name Earth, Space and Jungle. These calls are given "NULL" as filler
		// for the other enum values, before any loop below indexes the tables.
		GameHelperTycoon.pad_missing_enums(SAVE_KEY_BONUS_STATE, "NULL");
		GameHelperTycoon.pad_missing_enums(SAVE_KEY_INCOME_MULTIPLIER_EFFECT, "NULL");
		GameHelperTycoon.pad_missing_enums(SAVE_KEY_IS_VALID, "NULL");
		GameHelperTycoon.pad_missing_enums(SAVE_KEY_NUM_ADDITIONS, "NULL");
		GameHelperTycoon.pad_missing_enums(SAVE_KEY_NUM_PURCHASES, "NULL");
		GameHelperTycoon.pad_missing_enums(SAVE_KEY_NUM_TOKENS, "NULL");
		GameHelperTycoon.pad_missing_enums(SAVE_KEY_NUM_VIDEOS, "NULL");

		// Starts at index 1, so the first entry of LINEAGE_TYPE gets no effect. The per-lineage
		// loops in the rest of this class start at the same index.
		for (int index = 1; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			// Each effect is created with its own save key, so the boost time left from earlier
			// sessions is tied to that key.
			TimedEffect timed_effect = new TimedEffect(SAVE_KEY_INCOME_MULTIPLIER_EFFECT[lineage_type]);

			s_income_multiplier_effect[lineage_type] = timed_effect;
		}

		// The string must split on '|' into exactly four numbers, one weight per tier. For example
		// "5|3|1|1" gives Bronze a weight of 5 and the next three tiers 3, 1 and 1.
		string[] bonus_weights = ABVariables.PROFIT_BOOST_BONUS_WEIGHTS.Value.Split('|');

		if (bonus_weights.Length == 4)
		{
			TierType tier_type = TierType.Bronze;

			for (int index = 0; index < bonus_weights.Length; ++index)
			{
				int value;
				// A part that fails to parse leaves value at 0, and negatives are raised to 0
				// below, so a bad part just gives that tier no weight.
				int.TryParse(bonus_weights[index], out value);

				// The post-increment hands Bronze to the first entry, then each following tier in
				// enum order to the next entries.
				s_bonuses.Add(new ProfitBoostBonus(tier_type++, Math.Max(0, value)));
			}
		}

		DebugBonusTierType = TierType.None;

		// With no saved window time at all, this is treated as a fresh save: every state is set to
		// Invalid and the first window is scheduled 3 to 6 days ahead.
		if (!SaveSystem.has_key(SAVE_KEY_TIME_BONUS_AVAILABLE))
			ProfitBoostManager.expire_bonus(true);

		// Clamps boost time left over from earlier sessions and applies any due daily reset before
		// a bonus is picked.
		ProfitBoostManager.clamp_time();
		ProfitBoostManager.select_bonus();

		// If select_bonus found no open window, it is run again when the next window opens.
		// SecondsUntilBonusAvailable is 0 if that time has already passed.
		if (ProfitBoostBonus == null)
			wait_to_call(ProfitBoostManager.select_bonus, ref s_coroutine_bonus_selection, (float)SecondsUntilBonusAvailable);
	}

	/// <summary>
	/// Adds one boost duration to the lineage and counts the activation against today's limit for
	/// its source. The caller is expected to have charged the price from get_activation_price,
	/// since nothing is deducted here.
	/// </summary>
	public static void activate_boost(LineageType lineage_type, ProfitBoostSource source)
	{
		if (lineage_type == LineageType.Invalid)
			return;

		// The valid flag is what lets boost_expiration_coroutine track this lineage.
		ProfitBoostManager.set_boost_is_valid(lineage_type, true);

		// Only a bonus offered but not yet used becomes Active. States such as Expired are left as
		// they are, so a bonus is applied to one boost per window.
		if (ProfitBoostManager.get_bonus_state(lineage_type) == ProfitBoostBonus.State.Available)
			ProfitBoostManager.set_bonus_state(lineage_type, ProfitBoostBonus.State.Active);

		// This is measured before add_time below. Measuring it afterwards would count every
		// activation as an extension.
		bool is_additional_boost = (ProfitBoostManager.get_seconds_remaining(lineage_type) > 0.000f);

		// The multiplier is set before the time is added, and applies to the whole remaining time
		// of this lineage's effect, including time added earlier.
		s_income_multiplier_effect[lineage_type].Multiplier = ProfitBoostManager.get_multiplier(lineage_type);
		s_income_multiplier_effect[lineage_type].add_time(PROFIT_BOOST_DURATION);

		string save_key = null;

		switch (source)
		{
			case ProfitBoostSource.CurrencyPremium: save_key = SAVE_KEY_NUM_PURCHASES[lineage_type]; break;
			case ProfitBoostSource.TokenProfitBoost: save_key = SAVE_KEY_NUM_TOKENS[lineage_type]; break;
			case ProfitBoostSource.Video: save_key = SAVE_KEY_NUM_VIDEOS[lineage_type]; break;
		}

		// Counts the activation against today's limit for its source, for example one more premium
		// purchase for this lineage.
		SaveSystem.increment_int(save_key);

		// An activation while time was still running also counts as an addition, which
		// get_num_additions_remaining limits each day.
		if (is_additional_boost)
		{
			save_key = SAVE_KEY_NUM_ADDITIONS[lineage_type];

			SaveSystem.increment_int(save_key);
		}

		// Restarts the watcher so it measures its wait from the new end time.
		start_coroutine(ProfitBoostManager.boost_expiration_coroutine(), ref s_coroutine_boost_expiration);

		if (ProfitBoostManager.on_profit_boost_activated_event != null)
			ProfitBoostManager.on_profit_boost_activated_event(lineage_type, source);
	}

	/// <summary>
	/// Uses a token whenever the player holds at least one. Otherwise the price is 20 premium
	/// currency. The shared static delta is returned each time, not a new one.
	/// </summary>
	public static PlayerResourceDelta get_activation_price()
	{
		if (PlayerResourceManager.has_amount(s_token_profit_boost))
			return (s_token_profit_boost);

		return (s_activation_price);
	}

	public static ProfitBoostBonus.State get_bonus_state(LineageType lineage_type)
	{
		// With no bonus window open, every lineage reads as Invalid, whatever state is saved for
		// it.
		if (lineage_type == LineageType.Invalid || ProfitBoostManager.ProfitBoostBonus == null)
			return (ProfitBoostBonus.State.Invalid);

		// Any lineage without a saved state also reads as Invalid.
		return (SaveSystem.get_enum<ProfitBoostBonus.State>(SAVE_KEY_BONUS_STATE[lineage_type], ProfitBoostBonus.State.Invalid));
	}

	public static double get_income_bonus(LineageType lineage_type, double value, double time)
	{
		if (lineage_type == LineageType.Invalid)
			return (0.000f);

		return (s_income_multiplier_effect[lineage_type].get_bonus(value, time));
	}

	public static double get_income_multiplier(LineageType lineage_type)
	{
		if (lineage_type == LineageType.Invalid)
			return (1.000f);

		return (s_income_multiplier_effect[lineage_type].Multiplier);
	}

	/// <summary>
	/// Returns the bonus Value only when a window is open, that Value is above 2, and this
	/// lineage's bonus is Available or Active. For example, with a Value of 3 and the bonus Expired
	/// for this lineage, the result is 2.
	/// </summary>
	public static double get_multiplier(LineageType lineage_type)
	{
		ProfitBoostBonus.State state = ProfitBoostManager.get_bonus_state(lineage_type);

		if (ProfitBoostManager.ProfitBoostBonus != null && ProfitBoostManager.ProfitBoostBonus.Value > ProfitBoostManager.PROFIT_BOOST_COEFFICIENT)
		{
			if (state == ProfitBoostBonus.State.Active || state == ProfitBoostBonus.State.Available)
				return (ProfitBoostManager.ProfitBoostBonus.Value);
		}

		return (ProfitBoostManager.PROFIT_BOOST_COEFFICIENT);
	}

	public static int get_num_additions_done(LineageType lineage_type)
	{
		// Applies any due midnight reset first, so the count returned always belongs to the
		// current day. The other count getters below do the same.
		ProfitBoostManager.check_daily_reset();

		return (SaveSystem.get_int(SAVE_KEY_NUM_ADDITIONS[lineage_type]));
	}

	/// <summary>
	/// While the bonus is Active for this lineage no more additions are allowed. Otherwise, for
	/// example, with a daily maximum of 3 and 1 done, this returns 2, and it never goes below 0.
	/// </summary>
	public static int get_num_additions_remaining(LineageType lineage_type)
	{
		ProfitBoostBonus.State state = ProfitBoostManager.get_bonus_state(lineage_type);

		if (ProfitBoostManager.ProfitBoostBonus != null && state == ProfitBoostBonus.State.Active)
			return (0);

		return (Math.Max(0, ABVariables.PROFIT_BOOST_MAX_ADDITIONS.Value - ProfitBoostManager.get_num_additions_done(lineage_type)));
	}

	public static int get_num_purchases_made(LineageType lineage_type)
	{
		ProfitBoostManager.check_daily_reset();

		return (SaveSystem.get_int(SAVE_KEY_NUM_PURCHASES[lineage_type]));
	}

	/// <summary>
	/// This is the daily maximum minus today's count, floored at 0. The token and video variants
	/// below work the same way.
	/// </summary>
	public static int get_num_purchases_remaining(LineageType lineage_type)
	{
		return (Math.Max(0, ABVariables.PROFIT_BOOST_MAX_PURCHASES.Value - ProfitBoostManager.get_num_purchases_made(lineage_type)));
	}

	public static int get_num_tokens_used(LineageType lineage_type)
	{
		ProfitBoostManager.check_daily_reset();

		return (SaveSystem.get_int(SAVE_KEY_NUM_TOKENS[lineage_type]));
	}

	public static int get_num_tokens_remaining(LineageType lineage_type)
	{
		return (Math.Max(0, ABVariables.PROFIT_BOOST_MAX_TOKENS.Value - ProfitBoostManager.get_num_tokens_used(lineage_type)));
	}

	public static int get_num_videos_watched(LineageType lineage_type)
	{
		ProfitBoostManager.check_daily_reset();

		return (SaveSystem.get_int(SAVE_KEY_NUM_VIDEOS[lineage_type]));
	}

	public static int get_num_videos_remaining(LineageType lineage_type)
	{
		return (Math.Max(0, ABVariables.PROFIT_BOOST_MAX_VIDEOS.Value - ProfitBoostManager.get_num_videos_watched(lineage_type)));
	}

	public static double get_seconds_remaining(LineageType lineage_type)
	{
		if (lineage_type == LineageType.Invalid)
			return (0.000f);

		return (s_income_multiplier_effect[lineage_type].SecondsRemaining);
	}

	public static double get_time_end(LineageType lineage_type)
	{
		if (lineage_type == LineageType.Invalid)
			return (0.000f);

		return (s_income_multiplier_effect[lineage_type].TimeEnd);
	}

	public static bool is_expiring(LineageType lineage_type)
	{
		// With 200 seconds left this is true. With 0 seconds, or any amount above 300, it is
		// false.
		double seconds_remaining = ProfitBoostManager.get_seconds_remaining(lineage_type);

		return (seconds_remaining > 0.000f && seconds_remaining <= ProfitBoostManager.PROFIT_BOOST_WARNING_TIME);
	}

	/// <summary>
	/// Because of the Conditional attributes, calls to this method are removed at compile time
	/// unless DEBUG or UNITY_EDITOR is defined. The same holds for the other debug methods.
	/// </summary>
	[Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
	public static void debug_cycle_tier_type()
	{
		// Tier cycling only works while no tier is committed for the current window.
		if (ProfitBoostManager.BonusTierType != TierType.None)
			return;

		if (ProfitBoostManager.DebugBonusTierType == TierType.None)
		{
			ProfitBoostManager.DebugBonusTierType = TierType.Bronze;

			return;
		}

		// Steps through the tiers from Bronze to Platinum. One more call after Platinum goes back
		// to None.
		if (ProfitBoostManager.DebugBonusTierType >= TierType.Bronze && ProfitBoostManager.DebugBonusTierType < TierType.Platinum)
		{
			++ProfitBoostManager.DebugBonusTierType;

			return;
		}

		ProfitBoostManager.DebugBonusTierType = TierType.None;
	}

	[Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
	public static void debug_end_bonus(double seconds)
	{
		// Moves the window start back so that SecondsRemainingBonus works out to exactly
		// `seconds`: (now - 86400 + seconds) + 86400 - now.
		TimeBonusAvailable = (Main.CurrentTime - 24.000f * 3600) + seconds;

		wait_to_call(ProfitBoostManager.expire_bonus, ref s_coroutine_bonus_expiration, (float)SecondsRemainingBonus);
	}

	[Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
	public static void debug_reset(LineageType lineage_type)
	{
		TimeDailyReset = float.MaxValue;
	}

	[Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
	public static void debug_start_bonus(double seconds)
	{
		// SecondsUntilBonusAvailable then equals `seconds`, so select_bonus runs after that delay.
		TimeBonusAvailable = Main.CurrentTime + seconds;

		wait_to_call(ProfitBoostManager.select_bonus, ref s_coroutine_bonus_selection, (float)SecondsUntilBonusAvailable);
	}

	[Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
	public static void debug_set_seconds_remaining(LineageType lineage_type, double time)
	{
		if (lineage_type == LineageType.Invalid)
			return;

		s_income_multiplier_effect[lineage_type].set_time(time);

		// Restarts the watcher so it picks up the changed end time instead of the wait it had
		// already computed.
		start_coroutine(ProfitBoostManager.boost_expiration_coroutine(), ref s_coroutine_boost_expiration);
	}

	#endregion

	#region Functions - Override

	public override void editor_validate()
	{
	}

	protected override void on_stop_all_coroutines()
	{
		// Clears the handles so the helpers do not treat the stopped coroutines as still running.
		s_coroutine_bonus_expiration = null;
		s_coroutine_boost_expiration = null;
	}

	#endregion

	#region Functions - Private Static

	private static void add_listeners()
	{
		// Removing a handler that is not subscribed has no effect in C#, so unsubscribing first
		// keeps repeated setup calls from doubling the handlers.
		ProfitBoostManager.remove_listeners();

		AdSystem.OnRewardGrantedEvent += ProfitBoostManager.on_incentivized_reward_granted_listener;
		Main.on_game_unpause_event += ProfitBoostManager.on_game_unpause_listener;
		ProductBase.on_product_purchased_event += ProfitBoostManager.on_product_purchased_listener;
	}
	private static void remove_listeners()
	{
		AdSystem.OnRewardGrantedEvent -= ProfitBoostManager.on_incentivized_reward_granted_listener;
		Main.on_game_unpause_event -= ProfitBoostManager.on_game_unpause_listener;
		ProductBase.on_product_purchased_event -= ProfitBoostManager.on_product_purchased_listener;
	}

	private static void check_daily_reset()
	{
		// TimeDailyReset holds the next reset point. Until the current time reaches it, today's
		// counters are kept. A fresh save reads it as 0, so the first call resets.
		if (TimeDailyReset > Main.CurrentTime)
			return;

		// The next reset point is stored before the counters are cleared.
		TimeDailyReset = Main.Midnight;

		for (int lineage_index = 1; lineage_index < EnumList.LINEAGE_TYPE.Length; ++lineage_index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[lineage_index];

			SaveSystem.set_int(SAVE_KEY_NUM_ADDITIONS[lineage_type], 0);
			SaveSystem.set_int(SAVE_KEY_NUM_PURCHASES[lineage_type], 0);
			SaveSystem.set_int(SAVE_KEY_NUM_TOKENS[lineage_type], 0);
			SaveSystem.set_int(SAVE_KEY_NUM_VIDEOS[lineage_type], 0);
		}
	}

	private static void clamp_time()
	{
		// The cap is one duration plus one per allowed daily addition. For example, with 2
		// additions it is 14400 + 28800 = 43200 seconds, or 12 hours.
		double max = ProfitBoostManager.PROFIT_BOOST_DURATION + (ProfitBoostManager.PROFIT_BOOST_DURATION * ABVariables.PROFIT_BOOST_MAX_ADDITIONS.Value);

		for (int lineage_index = 1; lineage_index < EnumList.LINEAGE_TYPE.Length; ++lineage_index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[lineage_index];

			// Only a boost at or above the cap is changed. If Main reports time cheating, it is
			// cut back to a single 14400-second duration instead of the cap.
			if (ProfitBoostManager.get_seconds_remaining(lineage_type) >= max)
				s_income_multiplier_effect[lineage_type].set_time(Main.IsTimeCheater ? ProfitBoostManager.PROFIT_BOOST_DURATION : max);
		}

		ProfitBoostManager.check_daily_reset();
	}

	/// <summary>
	/// This parameterless overload matches the callback shape used by wait_to_call and the
	/// listeners, and always schedules the next window.
	/// </summary>
	private static void expire_bonus()
	{
		ProfitBoostManager.expire_bonus(true);
	}
	/// <summary>
	/// Ends the current window. With increment_time set, it also moves the next opening 3 to 6 days
	/// past now; with it false, the saved window time is left unchanged.
	/// </summary>
	private static void expire_bonus(bool increment_time)
	{
		ProfitBoostManager.BonusTierType = TierType.None;
		ProfitBoostManager.ProfitBoostBonus = null;

		if (increment_time)
			TimeBonusAvailable = Main.CurrentTime + (24 * 3600 * UnityEngine.Random.Range(ProfitBoostManager.BONUS_COOLDOWN_DAYS_MIN, ProfitBoostManager.BONUS_COOLDOWN_DAYS_MAX));

		// Every lineage goes back to Invalid, so the next select_bonus can mark it Available
		// again.
		for (int lineage_index = 1; lineage_index < EnumList.LINEAGE_TYPE.Length; ++lineage_index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[lineage_index];

			ProfitBoostManager.set_bonus_state(lineage_type, ProfitBoostBonus.State.Invalid);
		}

		if (ProfitBoostManager.on_profit_boost_bonus_expired_event != null)
			ProfitBoostManager.on_profit_boost_bonus_expired_event();
	}
	/// <summary>
	/// Only an Active bonus becomes Expired. A bonus that is still Available stays usable after a
	/// plain boost ends.
	/// </summary>
	private static void expire_profit_boost(LineageType lineage_type)
	{
		if (ProfitBoostManager.get_bonus_state(lineage_type) == ProfitBoostBonus.State.Active)
			ProfitBoostManager.set_bonus_state(lineage_type, ProfitBoostBonus.State.Expired);

		// Clearing the valid flag takes this lineage out of boost_expiration_coroutine's scan.
		ProfitBoostManager.set_boost_is_valid(lineage_type, false);

		if (ProfitBoostManager.on_profit_boost_expired_event != null)
			ProfitBoostManager.on_profit_boost_expired_event(lineage_type);
	}

	private static bool get_boost_is_valid(LineageType lineage_type)
	{
		return (SaveSystem.get_bool(SAVE_KEY_IS_VALID[lineage_type]));
	}

	/// <summary>
	/// Runs at setup, when the window opens, and after unpausing. It keeps a committed tier across
	/// restarts, and otherwise picks a new one. It leaves ProfitBoostBonus null whenever no window
	/// is open or the chosen entry is not above the base multiplier.
	/// </summary>
	private static void select_bonus()
	{
		ProfitBoostManager.ProfitBoostBonus = null;

		// The window started more than 24 hours ago, so it has ended: clear it and schedule the
		// next one.
		if (ProfitBoostManager.TimeBonusAvailable < (Main.CurrentTime - 24.000f * 3600))
		{
			ProfitBoostManager.expire_bonus();

			return;
		}

		// The window has not opened yet. Clear the runtime state but keep the saved opening time.
		if (ProfitBoostManager.TimeBonusAvailable > Main.CurrentTime)
		{
			ProfitBoostManager.expire_bonus(false);

			return;
		}

		if (ProfitBoostManager.DebugBonusTierType >= TierType.Bronze && ProfitBoostManager.DebugBonusTierType <= TierType.Platinum)
		{
			ProfitBoostManager.BonusTierType = ProfitBoostManager.DebugBonusTierType;
			ProfitBoostManager.DebugBonusTierType = TierType.None;
		}

		// While the profit boost bonus statistic reads 0, a fresh window uses the forced tier. On
		// a new save that gives Bronze first, then the next tier on the next window.
		if (ProfitBoostManager.BonusTierType == TierType.None && Statistics.get_num_profit_boost_bonus() == 0 && ProfitBoostManager.BonusTierTypeForced >= TierType.Bronze && ProfitBoostManager.BonusTierTypeForced <= TierType.Platinum)
			ProfitBoostManager.BonusTierType = ProfitBoostManager.BonusTierTypeForced;

		ProfitBoostBonus random_entry = null;

		// A saved tier from earlier in the same window is looked up again, so a restart restores
		// the same bonus.
		if (ProfitBoostManager.BonusTierType >= TierType.Bronze && ProfitBoostManager.BonusTierType <= TierType.Platinum)
			random_entry = ProfitBoostManager.s_bonuses.Find(x => x.TierType == ProfitBoostManager.BonusTierType);

		// With no committed tier, all states are first set to Invalid so the loop below offers the
		// new bonus to every lineage, and then a weighted random tier is drawn.
		if (random_entry == null)
		{
			ProfitBoostManager.expire_bonus(false);

			random_entry = WeightedObjectHelper.get_random_weighted_entry(ProfitBoostManager.s_bonuses);
		}

		// A missing entry, or one not above the base of 2, leaves no bonus in effect. The states
		// stay Invalid and no expiry is scheduled.
		if (random_entry == null || random_entry.Value <= ProfitBoostManager.PROFIT_BOOST_COEFFICIENT)
			return;

		ProfitBoostManager.BonusTierType = random_entry.TierType;
		ProfitBoostManager.ProfitBoostBonus = random_entry;

		bool has_any_bonuses = false;

		for (int lineage_index = 1; lineage_index < EnumList.LINEAGE_TYPE.Length; ++lineage_index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[lineage_index];

			// Only Invalid states become Available. An Active or Expired state saved earlier in
			// this window is kept, so a restart does not offer the bonus again.
			if (ProfitBoostManager.get_bonus_state(lineage_type) == ProfitBoostBonus.State.Invalid)
			{
				ProfitBoostManager.set_bonus_state(lineage_type, ProfitBoostBonus.State.Available);

				has_any_bonuses = true;
			}
		}

		// has_any_bonuses is only true when a window is freshly opened, so the forced tier moves
		// up once per window, not once per restart.
		if (has_any_bonuses && Statistics.get_num_profit_boost_bonus() == 0)
		{
			if (ProfitBoostManager.BonusTierTypeForced < TierType.Platinum)
				++ProfitBoostManager.BonusTierTypeForced;
			else
				ProfitBoostManager.BonusTierTypeForced = TierType.None;
		}

		// Schedules the end of the window. For example, if selected 3600 seconds after opening,
		// expire_bonus runs 82800 seconds later.
		wait_to_call(ProfitBoostManager.expire_bonus, ref s_coroutine_bonus_expiration, (float)SecondsRemainingBonus);

		if (ProfitBoostManager.on_profit_boost_bonus_available_event != null)
			ProfitBoostManager.on_profit_boost_bonus_available_event();
	}

	private static void set_bonus_state(LineageType lineage_type, ProfitBoostBonus.State state)
	{
		SaveSystem.set_enum<ProfitBoostBonus.State>(SAVE_KEY_BONUS_STATE[lineage_type], state);
	}
	private static void set_boost_is_valid(LineageType lineage_type, bool is_valid)
	{
		SaveSystem.set_bool(SAVE_KEY_IS_VALID[lineage_type], is_valid);
	}

	#endregion

	#region Coroutines - Private Static

	/// <summary>
	/// Each pass clamps boost times, finds the tracked lineage with the least time left, waits that
	/// long, then expires it. It repeats until no valid boost remains, then runs the daily reset
	/// check and clears its own handle.
	/// </summary>
	private static IEnumerator boost_expiration_coroutine()
	{
		LineageType lineage_expiring = LineageType.Invalid;

		while (true)
		{
			// Waiting one frame before the first scan lets an activation in progress finish saving
			// its state first.
			yield return null;

			ProfitBoostManager.clamp_time();

			// The search starts at seven days, so only a boost with less than 604800 seconds left
			// is picked.
			double min_seconds_remaining = 7 * 24 * 3600f;
			lineage_expiring = LineageType.Invalid;

			for (int lineage_index = 1; lineage_index < EnumList.LINEAGE_TYPE.Length; ++lineage_index)
			{
				LineageType lineage_type = EnumList.LINEAGE_TYPE[lineage_index];

				if (!ProfitBoostManager.get_boost_is_valid(lineage_type))
					continue;

				double seconds_remaining = ProfitBoostManager.get_seconds_remaining(lineage_type);

				if (seconds_remaining < min_seconds_remaining)
				{
					min_seconds_remaining = seconds_remaining;
					lineage_expiring = lineage_type;
				}
			}

			if (lineage_expiring == LineageType.Invalid)
				break;

			// A boost that is already at zero, for example after the game was closed past its end,
			// is expired with no wait.
			if (min_seconds_remaining > 0.000f)
				yield return new WaitForSeconds((float)min_seconds_remaining);

			ProfitBoostManager.expire_profit_boost(lineage_expiring);
		}

		ProfitBoostManager.check_daily_reset();

		s_coroutine_boost_expiration = null;
	}

	#endregion

	#region Listeners

	/// <summary>
	/// Every wait is worked out again from the current time after the game resumes, so time that
	/// passed while paused is taken into account.
	/// </summary>
	private static void on_game_unpause_listener()
	{
		ProfitBoostManager.start_coroutine(ProfitBoostManager.boost_expiration_coroutine(), ref s_coroutine_boost_expiration);

		// With no open window, wait for the next opening. Otherwise wait for the current window to
		// close.
		if (ProfitBoostManager.ProfitBoostBonus == null)
			wait_to_call(ProfitBoostManager.select_bonus, ref s_coroutine_bonus_selection, (float)SecondsUntilBonusAvailable);
		else
			wait_to_call(ProfitBoostManager.expire_bonus, ref s_coroutine_bonus_expiration, (float)SecondsRemainingBonus);
	}

	private static void on_incentivized_reward_granted_listener(ref RewardInfo info)
	{
		// This does nothing while a bonus window is open or for a non-positive reward.
		if (ProfitBoostManager.ProfitBoostBonus != null || info.m_reward_amount <= 0)
			return;

		// A rewarded ad watched while no window is open moves the next window to 3 to 6 days from
		// now.
		ProfitBoostManager.expire_bonus();
	}
	private static void on_product_purchased_listener(ProductBase product, ProductSource source)
	{
		// Since && binds tighter than ||, this returns when a window is open, or when the product
		// is neither a premium currency pack nor a subscription. A null product fails both is
		// checks, so it also returns.
		if (ProfitBoostManager.ProfitBoostBonus != null || (!(product is ProductIAPCurrencyPremium)) && !(product is ProductIAPSubscription))
			return;

		// Such a purchase while no window is open moves the next window to 3 to 6 days from now,
		// like a rewarded ad.
		ProfitBoostManager.expire_bonus();
	}

	#endregion

	#region UnitTest

	private static bool unit_test_SecondsRemainingBonus()
	{
		// On a fresh save TimeBonusAvailable is 0, so the window ended long ago and the result
		// clamps to 0.
		Unit.test(ProfitBoostManager.SecondsRemainingBonus == 0);

		TimeBonusAvailable = Main.CurrentTime - (24.000f * 3600);
		Unit.test(ProfitBoostManager.SecondsRemainingBonus == 0);

		TimeBonusAvailable = Main.CurrentTime;
		// Opening the window now gives the full 86400 seconds.
		Unit.test(ProfitBoostManager.SecondsRemainingBonus == 24.000f * 3600);

		return (true);
	}

	private static bool unit_test_SecondsUntilBonusAvailable()
	{
		Unit.test(ProfitBoostManager.SecondsUntilBonusAvailable == 0);

		TimeBonusAvailable = Main.CurrentTime + (24.000f * 3600);
		Unit.test(ProfitBoostManager.SecondsUntilBonusAvailable == 24.000f * 3600);

		TimeBonusAvailable = Main.CurrentTime - (24.000f * 3600);
		Unit.test(ProfitBoostManager.SecondsUntilBonusAvailable == 0);

		return (true);
	}

	private static bool unit_test_TimeBonusAvailable()
	{
		Unit.test(ProfitBoostManager.TimeBonusAvailable == 0);

		ProfitBoostManager.TimeBonusAvailable = Main.CurrentTime;
		Unit.test(ProfitBoostManager.TimeBonusAvailable == Main.CurrentTime);

		ProfitBoostManager.TimeBonusAvailable = Main.CurrentTime + 3600;
		Unit.test(ProfitBoostManager.TimeBonusAvailable == (Main.CurrentTime + 3600));

		return (true);
	}

	private static bool unit_test_TimeDailyReset()
	{
		Unit.test(ProfitBoostManager.TimeDailyReset == 0);

		TimeDailyReset = Main.CurrentTime;
		Unit.test(ProfitBoostManager.TimeDailyReset == Main.CurrentTime);

		TimeDailyReset = Main.CurrentTime + 3600;
		Unit.test(ProfitBoostManager.TimeDailyReset == (Main.CurrentTime + 3600));

		return (true);
	}

	private static bool unit_test_BonusTierType()
	{
		Unit.test(ProfitBoostManager.BonusTierType == TierType.None);

		ProfitBoostManager.BonusTierType = TierType.Bronze;
		Unit.test(ProfitBoostManager.BonusTierType == TierType.Bronze);

		ProfitBoostManager.BonusTierType = TierType.Platinum;
		Unit.test(ProfitBoostManager.BonusTierType == TierType.Platinum);

		return (true);
	}

	private static bool unit_test_BonusTierTypeForced()
	{
		Unit.test(ProfitBoostManager.BonusTierTypeForced == TierType.Bronze);

		ProfitBoostManager.BonusTierTypeForced = TierType.Silver;
		Unit.test(ProfitBoostManager.BonusTierTypeForced == TierType.Silver);

		ProfitBoostManager.BonusTierTypeForced = TierType.Platinum;
		Unit.test(ProfitBoostManager.BonusTierTypeForced == TierType.Platinum);

		return (true);
	}

	private static bool unit_test_setup()
	{
		ProfitBoostManager.setup();

		Unit.test(s_income_multiplier_effect.is_null_or_empty() == false);
		// One effect per lineage from index 1 onward, so the count is one less than the enum list.
		Unit.test(s_income_multiplier_effect.Count == EnumList.LINEAGE_TYPE.Length - 1);

		foreach (KeyValuePair<LineageType, TimedEffect> kv in s_income_multiplier_effect)
		{
			TimedEffect effect = kv.Value;

			Unit.test(effect != null);
			Unit.test(effect.SecondsRemaining >= 0.000f);
			Unit.test(effect.SecondsRemaining <= PROFIT_BOOST_DURATION);
		}

		return (true);
	}

	private static bool unit_test_activate_boost()
	{
		ProfitBoostManager.activate_boost(LineageType.Invalid, ProfitBoostSource.CurrencyPremium);
		Unit.test(ProfitBoostManager.get_seconds_remaining(LineageType.Invalid) == 0);

		for (int index = 1; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			ProfitBoostManager.activate_boost(lineage_type, ProfitBoostSource.CurrencyPremium);
			Unit.test(ProfitBoostManager.get_seconds_remaining(lineage_type) != 0);

			PlayerResourceDelta activation_price = ProfitBoostManager.get_activation_price();
			PlayerResourceManager.add_amount(activation_price, PlayerResourceSource.UnitTest);

			ProfitBoostManager.activate_boost(lineage_type, ProfitBoostSource.CurrencyPremium);
			Unit.test(ProfitBoostManager.get_seconds_remaining(lineage_type) != 0);
		}

		return (true);
	}

	private static bool unit_test_get_activation_price()
	{
		Unit.test(ProfitBoostManager.get_activation_price() == s_activation_price);

		PlayerResourceManager.add_amount(s_token_profit_boost, PlayerResourceSource.UnitTest);
		Unit.test(ProfitBoostManager.get_activation_price() == s_token_profit_boost);

		return (true);
	}

	private static bool unit_test_get_bonus_state()
	{
		Unit.test(ProfitBoostManager.get_bonus_state(LineageType.Invalid) == ProfitBoostBonus.State.Invalid);

		for (int lineage_index = 1; lineage_index < EnumList.LINEAGE_TYPE.Length; ++lineage_index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[lineage_index];

			for (int state_index = 0; state_index < EnumList.PROFIT_BOOST_BONUS_STATE.Length; ++state_index)
			{
				ProfitBoostBonus.State state = EnumList.PROFIT_BOOST_BONUS_STATE[state_index];

				SaveSystem.set_enum<ProfitBoostBonus.State>(SAVE_KEY_BONUS_STATE[lineage_type], state);

				// With no bonus selected the getter hides every saved state as Invalid. With a
				// bonus present, the saved state shows through unchanged.
				ProfitBoostManager.ProfitBoostBonus = null;
				Unit.test(ProfitBoostManager.get_bonus_state(lineage_type) == ProfitBoostBonus.State.Invalid);

				ProfitBoostManager.ProfitBoostBonus = s_bonuses.first();
				Unit.test(ProfitBoostManager.get_bonus_state(lineage_type) == state);
			}
		}

		return (true);
	}

	private static bool unit_test_get_income_bonus()
	{
		for (int index = 0; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			if (lineage_type == LineageType.Invalid)
				Unit.test(ProfitBoostManager.get_income_bonus(lineage_type, 1, 1) == 0);
			else
				Unit.test(ProfitBoostManager.get_income_bonus(lineage_type, 1, 1) > 0);
		}

		return (true);
	}

	private static bool unit_test_get_multiplier()
	{
		for (int index = 0; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			Unit.test(ProfitBoostManager.get_multiplier(lineage_type) == ProfitBoostManager.PROFIT_BOOST_COEFFICIENT);
		}

		ProfitBoostManager.TimeBonusAvailable = Main.CurrentTime;
		// TimeBonusAvailable equal to now falls inside the window, so select_bonus picks a tier
		// and marks each lineage Available, which raises its multiplier above 2.
		ProfitBoostManager.select_bonus();
		Unit.test(ProfitBoostManager.get_multiplier(LineageType.Invalid) == ProfitBoostManager.PROFIT_BOOST_COEFFICIENT);

		for (int index = 1; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			Unit.test(ProfitBoostManager.get_multiplier(lineage_type) > ProfitBoostManager.PROFIT_BOOST_COEFFICIENT);
		}

		return (true);
	}

	private static bool unit_test_get_num_additions_done()
	{
		for (int index = 0; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			Unit.test(ProfitBoostManager.get_num_additions_done(lineage_type) == 0);

			SaveSystem.set_int(SAVE_KEY_NUM_ADDITIONS[lineage_type], index);
			Unit.test(ProfitBoostManager.get_num_additions_done(lineage_type) == index);

			// Setting the next reset point to 0 forces the following getter call to reset the
			// counters to 0.
			ProfitBoostManager.TimeDailyReset = 0;
			Unit.test(ProfitBoostManager.get_num_additions_done(lineage_type) == 0);
		}

		return (true);
	}

	private static bool unit_test_get_num_additions_remaining()
	{
		int max_additions = ABVariables.PROFIT_BOOST_MAX_ADDITIONS.Value;

		for (int index = 0; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			Unit.test(ProfitBoostManager.get_num_additions_remaining(lineage_type) == max_additions);

			SaveSystem.set_int(SAVE_KEY_NUM_ADDITIONS[lineage_type], index);
			Unit.test(ProfitBoostManager.get_num_additions_remaining(lineage_type) == max_additions - index);

			ProfitBoostManager.TimeDailyReset = 0;
			Unit.test(ProfitBoostManager.get_num_additions_remaining(lineage_type) == max_additions);
		}

		return (true);
	}

	private static bool unit_test_get_num_purchases_made()
	{
		for (int index = 0; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			Unit.test(ProfitBoostManager.get_num_purchases_made(lineage_type) == 0);

			SaveSystem.set_int(SAVE_KEY_NUM_PURCHASES[lineage_type], index);
			Unit.test(ProfitBoostManager.get_num_purchases_made(lineage_type) == index);

			ProfitBoostManager.TimeDailyReset = 0;
			Unit.test(ProfitBoostManager.get_num_purchases_made(lineage_type) == 0);
		}

		return (true);
	}

	private static bool unit_test_get_num_purchases_remaining()
	{
		int max_purchases = ABVariables.PROFIT_BOOST_MAX_PURCHASES.Value;

		for (int index = 0; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			Unit.test(ProfitBoostManager.get_num_purchases_remaining(lineage_type) == max_purchases);

			SaveSystem.set_int(SAVE_KEY_NUM_PURCHASES[lineage_type], index);
			Unit.test(ProfitBoostManager.get_num_purchases_remaining(lineage_type) == max_purchases - index);

			ProfitBoostManager.TimeDailyReset = 0;
			Unit.test(ProfitBoostManager.get_num_purchases_remaining(lineage_type) == max_purchases);
		}

		return (true);
	}

	private static bool unit_test_get_num_tokens_used()
	{
		for (int index = 0; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			Unit.test(ProfitBoostManager.get_num_tokens_used(lineage_type) == 0);

			SaveSystem.set_int(SAVE_KEY_NUM_TOKENS[lineage_type], index);
			Unit.test(ProfitBoostManager.get_num_tokens_used(lineage_type) == index);

			ProfitBoostManager.TimeDailyReset = 0;
			Unit.test(ProfitBoostManager.get_num_tokens_used(lineage_type) == 0);
		}

		return (true);
	}

	private static bool unit_test_get_num_tokens_remaining()
	{
		int max_tokens = ABVariables.PROFIT_BOOST_MAX_TOKENS.Value;

		for (int index = 0; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			Unit.test(ProfitBoostManager.get_num_tokens_remaining(lineage_type) == max_tokens);

			SaveSystem.set_int(SAVE_KEY_NUM_TOKENS[lineage_type], index);
			Unit.test(ProfitBoostManager.get_num_tokens_remaining(lineage_type) == max_tokens - index);

			ProfitBoostManager.TimeDailyReset = 0;
			Unit.test(ProfitBoostManager.get_num_tokens_remaining(lineage_type) == max_tokens);
		}

		return (true);
	}

	private static bool unit_test_get_num_videos_watched()
	{
		for (int index = 0; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			Unit.test(ProfitBoostManager.get_num_videos_watched(lineage_type) == 0);

			SaveSystem.set_int(SAVE_KEY_NUM_VIDEOS[lineage_type], index);
			Unit.test(ProfitBoostManager.get_num_videos_watched(lineage_type) == index);

			ProfitBoostManager.TimeDailyReset = 0;
			Unit.test(ProfitBoostManager.get_num_videos_watched(lineage_type) == 0);
		}

		return (true);
	}

	private static bool unit_test_get_num_videos_remaining()
	{
		int max_videos = ABVariables.PROFIT_BOOST_MAX_VIDEOS.Value;

		for (int index = 0; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			Unit.test(ProfitBoostManager.get_num_videos_remaining(lineage_type) == max_videos);

			SaveSystem.set_int(SAVE_KEY_NUM_VIDEOS[lineage_type], index);
			Unit.test(ProfitBoostManager.get_num_videos_remaining(lineage_type) == max_videos - index);

			ProfitBoostManager.TimeDailyReset = 0;
			Unit.test(ProfitBoostManager.get_num_videos_remaining(lineage_type) == max_videos);
		}

		return (true);
	}

	private static bool unit_test_get_seconds_remaining()
	{
		for (int index = 0; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			Unit.test(ProfitBoostManager.get_seconds_remaining(lineage_type) == 0);

			PlayerResourceManager.add_amount(s_token_profit_boost, PlayerResourceSource.UnitTest);
			ProfitBoostManager.activate_boost(lineage_type, ProfitBoostSource.TokenProfitBoost);

			if (lineage_type == LineageType.Invalid)
				Unit.test(ProfitBoostManager.get_seconds_remaining(lineage_type) == 0);
			else
				Unit.test(ProfitBoostManager.get_seconds_remaining(lineage_type) == PROFIT_BOOST_DURATION);
		}

		return (true);
	}

	private static bool unit_test_get_time_end()
	{
		for (int index = 0; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			Unit.test(ProfitBoostManager.is_expiring(lineage_type) == false);

			PlayerResourceManager.add_amount(s_token_profit_boost, PlayerResourceSource.UnitTest);
			ProfitBoostManager.activate_boost(lineage_type, ProfitBoostSource.TokenProfitBoost);

			if (lineage_type == LineageType.Invalid)
				Unit.test(ProfitBoostManager.get_time_end(lineage_type) == 0);
			else
				Unit.test(ProfitBoostManager.get_time_end(lineage_type) == Main.CurrentTime + PROFIT_BOOST_DURATION);
		}

		return (true);
	}

	private static bool unit_test_is_expiring()
	{
		for (int index = 0; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			Unit.test(ProfitBoostManager.is_expiring(lineage_type) == false);

			PlayerResourceManager.add_amount(s_token_profit_boost, PlayerResourceSource.UnitTest);
			ProfitBoostManager.activate_boost(lineage_type, ProfitBoostSource.TokenProfitBoost);
			Unit.test(ProfitBoostManager.is_expiring(lineage_type) == false);

			if (lineage_type == LineageType.Invalid)
				Unit.test(ProfitBoostManager.is_expiring(lineage_type) == false);
			else
				Unit.test(ProfitBoostManager.is_expiring(lineage_type) == true);
		}

		return (true);
	}

	private static bool unit_test_on_stop_all_coroutines()
	{
		Unit.test(s_coroutine_bonus_expiration == null);
		Unit.test(s_coroutine_boost_expiration == null);

		return (true);
	}

	private static bool unit_test_check_daily_reset()
	{
		ProfitBoostManager.check_daily_reset();
		// The first call on a fresh save resets, because the stored reset point is 0.
		Unit.test(ProfitBoostManager.TimeDailyReset == Main.Midnight);

		for (int index = 1; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			Unit.test(ProfitBoostManager.get_num_additions_done(lineage_type) == 0);
			Unit.test(ProfitBoostManager.get_num_purchases_made(lineage_type) == 0);
			Unit.test(ProfitBoostManager.get_num_tokens_used(lineage_type) == 0);
			Unit.test(ProfitBoostManager.get_num_videos_watched(lineage_type) == 0);

			SaveSystem.set_int(SAVE_KEY_NUM_ADDITIONS[lineage_type], index);
			SaveSystem.set_int(SAVE_KEY_NUM_PURCHASES[lineage_type], index);
			SaveSystem.set_int(SAVE_KEY_NUM_TOKENS[lineage_type], index);
			SaveSystem.set_int(SAVE_KEY_NUM_VIDEOS[lineage_type], index);

			// The reset point is now Main.Midnight, so this second call does not reset and the
			// counts written just above survive.
			ProfitBoostManager.check_daily_reset();
			Unit.test(ProfitBoostManager.get_num_additions_done(lineage_type) == index);
			Unit.test(ProfitBoostManager.get_num_purchases_made(lineage_type) == index);
			Unit.test(ProfitBoostManager.get_num_tokens_used(lineage_type) == index);
			Unit.test(ProfitBoostManager.get_num_videos_watched(lineage_type) == index);

			ProfitBoostManager.TimeDailyReset = 0;

			ProfitBoostManager.check_daily_reset();
			Unit.test(ProfitBoostManager.get_num_additions_done(lineage_type) == 0);
			Unit.test(ProfitBoostManager.get_num_purchases_made(lineage_type) == 0);
			Unit.test(ProfitBoostManager.get_num_tokens_used(lineage_type) == 0);
			Unit.test(ProfitBoostManager.get_num_videos_watched(lineage_type) == 0);
		}

		return (true);
	}

	private static bool unit_test_clamp_time()
	{
		double max = PROFIT_BOOST_DURATION + (PROFIT_BOOST_DURATION * ABVariables.PROFIT_BOOST_MAX_ADDITIONS.Value);

		for (int index = 1; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			// One hour is under the cap and is left alone. Then adding 365 days pushes it over, so
			// clamp_time cuts it down to the cap.
			s_income_multiplier_effect[lineage_type].add_time(1 * 3600);
			ProfitBoostManager.clamp_time();
			Unit.test(s_income_multiplier_effect[lineage_type].SecondsRemaining == (1 * 3600));

			s_income_multiplier_effect[lineage_type].add_time(365 * 24 * 3600);
			ProfitBoostManager.clamp_time();
			Unit.test(s_income_multiplier_effect[lineage_type].SecondsRemaining == max);
		}

		return (true);
	}

	private static bool unit_test_expire_bonus()
	{
		ProfitBoostManager.BonusTierType = TierType.Bronze;
		ProfitBoostManager.ProfitBoostBonus = s_bonuses.first();

		for (int index = 1; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			ProfitBoostManager.set_bonus_state(lineage_type, ProfitBoostBonus.State.Active);
		}

		ProfitBoostManager.expire_bonus(false);

		// With increment_time false the saved window time is never written, so it still reads 0 on
		// a fresh save.
		Unit.test(ProfitBoostManager.TimeBonusAvailable == 0);
		Unit.test(ProfitBoostManager.BonusTierType == TierType.None);
		Unit.test(ProfitBoostManager.ProfitBoostBonus == null);

		for (int index = 1; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			Unit.test(ProfitBoostManager.get_bonus_state(lineage_type) == ProfitBoostBonus.State.Invalid);
		}

		ProfitBoostManager.expire_bonus(true);

		// With increment_time true the next window falls between 3 and 7 days ahead, which the
		// integer Random.Range draw of 3 to 6 days satisfies.
		Unit.test(ProfitBoostManager.TimeBonusAvailable >= (Main.CurrentTime + 24 * 3600 * BONUS_COOLDOWN_DAYS_MIN));
		Unit.test(ProfitBoostManager.TimeBonusAvailable <= (Main.CurrentTime + 24 * 3600 * BONUS_COOLDOWN_DAYS_MAX));

		return (true);
	}

	private static bool unit_test_expire_profit_boost()
	{
		for (int index = 1; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			// Expiring a boost while its bonus is only Available must not mark the bonus Expired.
			ProfitBoostManager.set_bonus_state(lineage_type, ProfitBoostBonus.State.Available);

			ProfitBoostManager.expire_profit_boost(lineage_type);
			Unit.test(ProfitBoostManager.get_boost_is_valid(lineage_type) == false);
			Unit.test(ProfitBoostManager.get_bonus_state(lineage_type) != ProfitBoostBonus.State.Expired);

			ProfitBoostManager.ProfitBoostBonus = s_bonuses.first();
			ProfitBoostManager.set_bonus_state(lineage_type, ProfitBoostBonus.State.Active);

			ProfitBoostManager.expire_profit_boost(lineage_type);
			Unit.test(ProfitBoostManager.get_bonus_state(lineage_type) == ProfitBoostBonus.State.Expired);
		}

		return (true);
	}

	private static bool unit_test_get_boost_is_valid()
	{
		Unit.test(ProfitBoostManager.get_boost_is_valid(LineageType.Invalid) == false);

		for (int index = 1; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			Unit.test(ProfitBoostManager.get_boost_is_valid(lineage_type) == false);

			ProfitBoostManager.set_boost_is_valid(lineage_type, true);
			Unit.test(ProfitBoostManager.get_boost_is_valid(lineage_type) == true);

			ProfitBoostManager.set_boost_is_valid(lineage_type, false);
			Unit.test(ProfitBoostManager.get_boost_is_valid(lineage_type) == false);
		}

		return (true);
	}

	private static bool unit_test_select_bonus()
	{
		// On a fresh save TimeBonusAvailable is 0, more than a day in the past, so select_bonus
		// closes the window and schedules the next one in the future.
		ProfitBoostManager.select_bonus();

		Unit.test(ProfitBoostManager.ProfitBoostBonus == null);
		Unit.test(ProfitBoostManager.TimeBonusAvailable > Main.CurrentTime);

		ProfitBoostManager.TimeBonusAvailable = Main.CurrentTime;

		ProfitBoostManager.select_bonus();

		Unit.test(ProfitBoostManager.ProfitBoostBonus != null);
		Unit.test(ProfitBoostManager.ProfitBoostBonus.Value > ProfitBoostManager.PROFIT_BOOST_COEFFICIENT);
		Unit.test(ProfitBoostManager.BonusTierType != TierType.Invalid);
		Unit.test(ProfitBoostManager.BonusTierType != TierType.None);
		Unit.test(ProfitBoostManager.BonusTierType != TierType.Global);
		// Bronze is expected because the forced tier defaults to Bronze and the statistic reads 0
		// in a fresh test run.
		Unit.test(ProfitBoostManager.BonusTierType == TierType.Bronze);
		Unit.test(s_coroutine_bonus_expiration != null);

		for (int index = 1; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			Unit.test(ProfitBoostManager.get_bonus_state(lineage_type) == ProfitBoostBonus.State.Available);
		}

		return (true);
	}

	private static bool unit_test_set_bonus_state()
	{
		ProfitBoostManager.set_bonus_state(LineageType.Invalid, ProfitBoostBonus.State.Active);

		Unit.test(ProfitBoostManager.get_bonus_state(LineageType.Invalid) == ProfitBoostBonus.State.Invalid);

		for (int lineage_index = 1; lineage_index < EnumList.LINEAGE_TYPE.Length; ++lineage_index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[lineage_index];

			Unit.test(ProfitBoostManager.get_bonus_state(lineage_type) == ProfitBoostBonus.State.Invalid);

			for (int state_index = 0; state_index < EnumList.PROFIT_BOOST_BONUS_STATE.Length; ++state_index)
			{
				ProfitBoostBonus.State state = EnumList.PROFIT_BOOST_BONUS_STATE[state_index];

				ProfitBoostManager.ProfitBoostBonus = s_bonuses.first();
				ProfitBoostManager.set_bonus_state(lineage_type, state);
				Unit.test(ProfitBoostManager.get_bonus_state(lineage_type) == state);
			}
		}

		return (true);
	}

	private static bool unit_test_set_boost_is_valid()
	{
		for (int index = 0; index < EnumList.LINEAGE_TYPE.Length; ++index)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[index];

			Unit.test(ProfitBoostManager.get_boost_is_valid(lineage_type) == false);

			ProfitBoostManager.set_boost_is_valid(lineage_type, true);
			Unit.test(ProfitBoostManager.get_boost_is_valid(lineage_type) == true);
		}

		return (true);
	}

	private static bool unit_test_boost_expiration_coroutine()
	{
		return (true);
	}

	private static bool unit_test_on_game_unpause_listener()
	{
		ProfitBoostManager.on_game_unpause_listener();
		Unit.test(s_coroutine_boost_expiration != null);

		PlayerResourceManager.add_amount(s_token_profit_boost, PlayerResourceSource.UnitTest);
		ProfitBoostManager.activate_boost(LineageType.Earth, ProfitBoostSource.TokenProfitBoost);

		ProfitBoostManager.on_game_unpause_listener();
		Unit.test(s_coroutine_boost_expiration != null);

		return (true);
	}

	private static bool unit_test_on_incentivized_reward_granted_listener()
	{
		// The value 1 works as a marker: any call that reschedules the window replaces it with a
		// time at least three days past now.
		ProfitBoostManager.TimeBonusAvailable = 1;

		ProfitBoostManager.ProfitBoostBonus = s_bonuses.first();

		RewardInfo info = default(RewardInfo);

		ProfitBoostManager.on_incentivized_reward_granted_listener(ref info);
		Unit.test(ProfitBoostManager.TimeBonusAvailable == 1);

		ProfitBoostManager.ProfitBoostBonus = null;
		ProfitBoostManager.on_incentivized_reward_granted_listener(ref info);
		Unit.test(ProfitBoostManager.TimeBonusAvailable == 1);

		ProfitBoostManager.ProfitBoostBonus = s_bonuses.first();

		info = new RewardInfo(null, null, null, false, 1, null, null);
		ProfitBoostManager.on_incentivized_reward_granted_listener(ref info);
		Unit.test(ProfitBoostManager.TimeBonusAvailable == 1);

		ProfitBoostManager.ProfitBoostBonus = null;

		info = new RewardInfo(null, null, null, false, 1, null, null);
		ProfitBoostManager.on_incentivized_reward_granted_listener(ref info);

		Unit.test(ProfitBoostManager.TimeBonusAvailable > (Main.CurrentTime + (24 * 3600)));

		return (true);
	}

	private static bool unit_test_on_product_purchased_listener()
	{
		ProfitBoostManager.TimeBonusAvailable = 1;

		ProfitBoostManager.ProfitBoostBonus = s_bonuses.first();

		// A null product with a window open returns early, and so does the same call with no
		// window, since null is neither product type.
		ProfitBoostManager.on_product_purchased_listener(null, ProductSource.UnitTest);
		Unit.test(ProfitBoostManager.TimeBonusAvailable == 1);

		ProfitBoostManager.ProfitBoostBonus = null;
		ProfitBoostManager.on_product_purchased_listener(null, ProductSource.UnitTest);
		Unit.test(ProfitBoostManager.TimeBonusAvailable == 1);

		ProfitBoostManager.ProfitBoostBonus = s_bonuses.first();
		ProductIAPCurrencyPremium premium_product = ProductManager.get_product(ProductIAPCurrencyPremium.Variant.One);

		ProfitBoostManager.on_product_purchased_listener(premium_product, ProductSource.UnitTest);
		Unit.test(ProfitBoostManager.TimeBonusAvailable == 1);

		ProfitBoostManager.ProfitBoostBonus = null;
		// A standard resource product is neither type checked by the listener, so it is ignored
		// even with no window open.
		ProductStandardPlayerResource standard_product = ProductManager.get_product(PlayerResourceType.CurrencyGoldEmpire, ProductStandardPlayerResource.Variant.GoldEmpireSoft);
		ProfitBoostManager.on_product_purchased_listener(standard_product, ProductSource.UnitTest);
		Unit.test(ProfitBoostManager.TimeBonusAvailable == 1);

		ProfitBoostManager.ProfitBoostBonus = null;
		premium_product = ProductManager.get_product(ProductIAPCurrencyPremium.Variant.One);

		ProfitBoostManager.on_product_purchased_listener(premium_product, ProductSource.UnitTest);
		Unit.test(ProfitBoostManager.TimeBonusAvailable > (Main.CurrentTime + (24 * 3600)));

		return (true);
	}

	private static void unit_test_add_listener()
	{
		UnitTestManager.on_unit_test_start_event -= ProfitBoostManager.on_unit_test_start_listener;
		UnitTestManager.on_unit_test_start_event += ProfitBoostManager.on_unit_test_start_listener;
	}

	private static void unit_test_clear_ab_variables()
	{
	}

	private static void unit_test_set_ab_variables()
	{
	}

	/// <summary>
	/// Clears the running coroutines and the in-memory bonus and debug tier, so each test starts
	/// with no window selected.
	/// </summary>
	private static void on_unit_test_start_listener()
	{
		ProfitBoostManager.stop_all_coroutines();

		ProfitBoostManager.ProfitBoostBonus = null;
		ProfitBoostManager.DebugBonusTierType = TierType.None;
	}

	#endregion
}

#endregion
