/*
 * Records lifetime and per-level player statistics in the save system by listening to game events,
 * and exposes them through read-only properties and getters. setup stamps the level start time and
 * subscribes the listeners. Each listener then increments counters, accumulates amounts or raises
 * stored maxima under keys built from the constants below, many of them filled with a lineage,
 * kingdom, building or franchise label from EnumCache. Per-lineage values are totalled by looping
 * EnumList.LINEAGE_TYPE from index 1, so its first entry is never included. A player level change
 * restarts the level timer and clears every per-level value, while lifetime values keep growing.
 */
using System;
using System.Collections.Generic;

public static class Statistics
{
	#region Constants

	private const string SAVE_KEY_BASE = "Statistics::";
	/// <summary>
	/// The "{0}" and "{1}" placeholders are filled with EnumCache labels through string.Format;
	/// SAVE_KEY_NUM_PURCHASES_BUILDING takes the lineage label first and the building label second.
	/// </summary>
	private const string SAVE_KEY_NUM_ADVISORS = SAVE_KEY_BASE + "NumAdvisors::{0}";
	private const string SAVE_KEY_NUM_CRIT_TAPS = SAVE_KEY_BASE + "NumCritTaps";
	private const string SAVE_KEY_NUM_CURRENCY_PREMIUM_REFUND = SAVE_KEY_BASE + "NumCurrencyPremiumRefund";
	private const string SAVE_KEY_NUM_DAILY_GIFT_COLLECTED = SAVE_KEY_BASE + "NumDailyGiftCollected";
	private const string SAVE_KEY_NUM_FRANCHISE_UPGRADES_LEVEL = SAVE_KEY_BASE + "NumFranchiseUpgradesLevel";
	private const string SAVE_KEY_NUM_GEM_BOOST = SAVE_KEY_BASE + "NumGemBoost";
	private const string SAVE_KEY_NUM_HOUSE_PURCHASES = SAVE_KEY_BASE + "NumHousePurchases::{0}";
	private const string SAVE_KEY_NUM_LUCKY_EVENTS = SAVE_KEY_BASE + "NumLuckyEvents::{0}";
	private const string SAVE_KEY_NUM_OFFER_WALLS = SAVE_KEY_BASE + "NumOfferWalls";
	/// <summary>
	/// Stored as a double, unlike the other counters, because it accumulates offer wall reward
	/// amounts rather than a count; its read, its increments and its reset on level change all use
	/// the double accessors.
	/// </summary>
	private const string SAVE_KEY_NUM_OFFER_WALL_LEVEL = SAVE_KEY_BASE + "NumOfferWallLevel";
	private const string SAVE_KEY_NUM_PRESTIGES = SAVE_KEY_BASE + "NumPrestiges::{0}";
	private const string SAVE_KEY_NUM_PROFIT_BOOST = SAVE_KEY_BASE + "NumProfitBoost";
	private const string SAVE_KEY_NUM_PROFIT_BOOST_BONUS = SAVE_KEY_BASE + "NumProfitBoostBonus";
	private const string SAVE_KEY_NUM_PURCHASES_BUILDING = SAVE_KEY_BASE + "NumPurchases::{0}::{1}";
	private const string SAVE_KEY_NUM_PURCHASES_FRANCHISE = SAVE_KEY_BASE + "NumPurchasesFranchise::{0}";
	private const string SAVE_KEY_NUM_QUESTS_COMPLETE = SAVE_KEY_BASE + "NumQuestsComplete";
	private const string SAVE_KEY_NUM_REWARD_CRATES = SAVE_KEY_BASE + "NumRewardCrates";
	private const string SAVE_KEY_NUM_REWARD_CRATES_DAILY_GIFT = SAVE_KEY_BASE + "NumRewardCratesDailyGift";
	private const string SAVE_KEY_NUM_REWARD_CRATES_QUEST = SAVE_KEY_BASE + "NumRewardCratesQuest";
	private const string SAVE_KEY_NUM_TAPS_HOUSE = SAVE_KEY_BASE + "NumTapsHouse::{0}";
	private const string SAVE_KEY_NUM_TOURNAMENT_REWARDS = SAVE_KEY_BASE + "NumTournamentRewards";
	private const string SAVE_KEY_NUM_UPGRADES_BUILDING = SAVE_KEY_BASE + "NumUpgrades::{0}";
	private const string SAVE_KEY_NUM_UPGRADES_CATEGORY = SAVE_KEY_BASE + "NumUpgradesCategory::{0}";
	private const string SAVE_KEY_NUM_VIDEOS = SAVE_KEY_BASE + "NumVideos";
	private const string SAVE_KEY_NUM_VIDEOS_LEVEL = SAVE_KEY_BASE + "NumVideosLevel";
	private const string SAVE_KEY_MAX_FRANCHISE_LEVEL = SAVE_KEY_BASE + "MaxFranchiseLevel::{0}";
	private const string SAVE_KEY_MAX_FRANCHISE_TIER = SAVE_KEY_BASE + "MaxFranchiseTier::{0}";
	private const string SAVE_KEY_MAX_FRANCHISE_TYPE = SAVE_KEY_BASE + "MaxFranchiseType::{0}";
	private const string SAVE_KEY_OFFER_WALL_CURRENCY_PREMIUM = SAVE_KEY_BASE + "OfferWallCurrencyPremium";
	private const string SAVE_KEY_TAP_CURRENCY_SOFT = SAVE_KEY_BASE + "TapCurrencySoft::{0}";
	private const string SAVE_KEY_TIME_LEVEL = SAVE_KEY_BASE + "TimeLevel";
	private const string SAVE_KEY_TIME_UPGRADE = SAVE_KEY_BASE + "TimeUpgrade";

	/// <summary>
	/// One save key per PlayerResourceType for each stat family, built once at type initialization
	/// from EnumCache.PLAYER_RESOURCE_TYPE. Every resource type passed to the getters and listeners
	/// must be present in that cache, since these dictionaries are indexed directly.
	/// </summary>
	public static readonly Dictionary<PlayerResourceType, string> SAVE_KEY_PLAYER_RESOURCE_ACQUIRED = build_keys("Acquired::");
	private static readonly Dictionary<PlayerResourceType, string> SAVE_KEY_PLAYER_RESOURCE_ACQUIRED_LEVEL = build_keys("AcquiredLevel::");
	private static readonly Dictionary<PlayerResourceType, string> SAVE_KEY_PLAYER_RESOURCE_MAX = build_keys("Max::");
	private static readonly Dictionary<PlayerResourceType, string> SAVE_KEY_PLAYER_RESOURCE_SPENT = build_keys("Spent::");
	private static readonly Dictionary<PlayerResourceType, string> SAVE_KEY_PLAYER_RESOURCE_SPENT_LEVEL = build_keys("SpentLevel::");

	/// <summary>
	/// One flag per resource type, all starting false; patch_player_resource clears the flag for
	/// the type it overwrites.
	/// </summary>
	public static readonly Dictionary<PlayerResourceType, bool> DIRTY_PLAYER_RESOURCE = build_dirty_flags();

	#endregion

	#region Properties

	/// <summary>
	/// Sums each lineage's stored highest franchise tier index plus one, then subtracts one. The
	/// stored default of -1 makes a lineage with no franchise purchase add zero, so with nothing
	/// bought the result is -1, and with tiers 2 and 0 recorded in two lineages it is (3 + 1) - 1 =
	/// 3.
	/// </summary>
	public static int CombinedMaxFranchiseTier
	{
		get
		{
			int combined = 0;
			for (int i = 1; i < EnumList.LINEAGE_TYPE.Length; ++i)
			{
				combined += SaveSystem.get_int(string.Format(SAVE_KEY_MAX_FRANCHISE_TIER, EnumCache.LINEAGE_TYPE[EnumList.LINEAGE_TYPE[i]]), -1) + 1;
			}

			return combined - 1;
		}
	}

	/// <summary>
	/// Reads the stored max level of whichever lineage holds the highest franchise level; see
	/// get_max_level_lineage for ties and the case where no lineage is above level 0.
	/// </summary>
	public static int MaxLevelFranchiseLevel
	{
		get { return get_max_level_franchise(get_max_level_lineage()); }
	}

	public static FranchiseType MaxLevelFranchiseType
	{
		get { return get_max_level_franchise_type(get_max_level_lineage()); }
	}

	public static double NumAcquiredOfferWallThisLevel { get { return SaveSystem.get_double(SAVE_KEY_NUM_OFFER_WALL_LEVEL); } }
	public static int NumCritTaps { get { return SaveSystem.get_int(SAVE_KEY_NUM_CRIT_TAPS); } }
	public static int NumCurrencyPremiumRefund { get { return SaveSystem.get_int(SAVE_KEY_NUM_CURRENCY_PREMIUM_REFUND); } }
	public static int NumDailyGiftCollected { get { return SaveSystem.get_int(SAVE_KEY_NUM_DAILY_GIFT_COLLECTED); } }
	public static int NumFranchiseUpgradesThisLevel { get { return SaveSystem.get_int(SAVE_KEY_NUM_FRANCHISE_UPGRADES_LEVEL); } }
	public static int NumGemBoost { get { return SaveSystem.get_int(SAVE_KEY_NUM_GEM_BOOST); } }
	public static int NumLuckyEventsCollected { get { return sum_lineages(SAVE_KEY_NUM_LUCKY_EVENTS); } }
	public static int NumOfferWallsCompleted { get { return SaveSystem.get_int(SAVE_KEY_NUM_OFFER_WALLS); } }
	public static int NumPrestiges { get { return get_num_prestiges(); } }
	public static int NumQuestsComplete { get { return SaveSystem.get_int(SAVE_KEY_NUM_QUESTS_COMPLETE); } }
	public static int NumRewardCrates { get { return SaveSystem.get_int(SAVE_KEY_NUM_REWARD_CRATES); } }
	public static int NumRewardCratesDailyGift { get { return SaveSystem.get_int(SAVE_KEY_NUM_REWARD_CRATES_DAILY_GIFT); } }
	public static int NumRewardCratesQuest { get { return SaveSystem.get_int(SAVE_KEY_NUM_REWARD_CRATES_QUEST); } }
	public static int NumTapsHouse { get { return get_num_taps_house(); } }
	public static int NumTournamentRewards { get { return SaveSystem.get_int(SAVE_KEY_NUM_TOURNAMENT_REWARDS); } }
	public static int NumVideosCompleted { get { return SaveSystem.get_int(SAVE_KEY_NUM_VIDEOS); } }
	public static int NumVideosCompletedThisLevel { get { return SaveSystem.get_int(SAVE_KEY_NUM_VIDEOS_LEVEL); } }
	public static double OfferWallCurrencyPremium { get { return SaveSystem.get_double(SAVE_KEY_OFFER_WALL_CURRENCY_PREMIUM); } }

	/// <summary>
	/// Seconds since the last franchise upgrade was recorded; with no upgrade yet the default
	/// equals the current time, so the result is about zero rather than the whole play time.
	/// </summary>
	public static double SecondsSinceUpgrade
	{
		get { return Main.CurrentTime - SaveSystem.get_double(SAVE_KEY_TIME_UPGRADE, Main.CurrentTime); }
	}

	/// <summary>
	/// Measured from the timestamp that setup writes on first run and that every player level
	/// change overwrites.
	/// </summary>
	public static double SecondsThisLevel
	{
		get { return Main.CurrentTime - SaveSystem.get_double(SAVE_KEY_TIME_LEVEL, Main.CurrentTime); }
	}

	#endregion

	#region Setup

	/// <summary>
	/// Writes the level start time only when it is absent, so an existing save keeps its running
	/// timer. Listeners are removed before being added so that calling setup more than once leaves
	/// each handler subscribed once; removing a delegate that is not subscribed does nothing.
	/// </summary>
	public static void setup()
	{
		if (!SaveSystem.has_key(SAVE_KEY_TIME_LEVEL))
		{
			SaveSystem.set_double(SAVE_KEY_TIME_LEVEL, Main.CurrentTime);
		}

		remove_listeners();
		add_listeners();
	}

	#endregion

	#region Getters

	public static double get_max_amount(PlayerResourceType player_resource_type)
	{
		return SaveSystem.get_double(SAVE_KEY_PLAYER_RESOURCE_MAX[player_resource_type]);
	}

	/// <summary>
	/// Returns the lineage's kingdom with the highest current income per second, using strict
	/// greater-than so the first of equal kingdoms wins. A lineage without an entry in
	/// KingdomManager.KINGDOMS, or with an empty list, yields KingdomType.Invalid. Starting max at
	/// -1 lets a kingdom with zero income still be chosen.
	/// </summary>
	public static KingdomType get_max_income_per_second_kingdom_type(LineageType lineage_type)
	{
		KingdomType result = KingdomType.Invalid;
		List<KingdomType> kingdoms = null;
		if (!KingdomManager.KINGDOMS.TryGetValue(lineage_type, out kingdoms))
		{
			return result;
		}

		double max = -1.0;
		for (int i = 0, iend = kingdoms.Count; i < iend; ++i)
		{
			double income = BuildingManager.get_income_per_second(kingdoms[i]);
			if (income > max)
			{
				max = income;
				result = kingdoms[i];
			}
		}

		return result;
	}

	public static int get_max_level_franchise(LineageType lineage_type)
	{
		return SaveSystem.get_int(string.Format(SAVE_KEY_MAX_FRANCHISE_LEVEL, EnumCache.LINEAGE_TYPE[lineage_type]));
	}

	public static FranchiseType get_max_level_franchise_type(LineageType lineage_type)
	{
		return SaveSystem.get_enum(string.Format(SAVE_KEY_MAX_FRANCHISE_TYPE, EnumCache.LINEAGE_TYPE[lineage_type]), FranchiseType.Invalid);
	}

	public static double get_num_acquired(PlayerResourceType player_resource_type)
	{
		return SaveSystem.get_double(SAVE_KEY_PLAYER_RESOURCE_ACQUIRED[player_resource_type]);
	}

	public static double get_num_acquired_this_level(PlayerResourceType player_resource_type)
	{
		return SaveSystem.get_double(SAVE_KEY_PLAYER_RESOURCE_ACQUIRED_LEVEL[player_resource_type]);
	}

	public static int get_num_advisors_unlocked(LineageType lineage_type)
	{
		return SaveSystem.get_int(string.Format(SAVE_KEY_NUM_ADVISORS, EnumCache.LINEAGE_TYPE[lineage_type]));
	}

	public static int get_num_house_purchases(KingdomType kingdom_type)
	{
		return SaveSystem.get_int(string.Format(SAVE_KEY_NUM_HOUSE_PURCHASES, EnumCache.KINGDOM_TYPE[kingdom_type]));
	}

	public static int get_num_lucky_events_collected(LineageType lineage_type)
	{
		return SaveSystem.get_int(string.Format(SAVE_KEY_NUM_LUCKY_EVENTS, EnumCache.LINEAGE_TYPE[lineage_type]));
	}

	/// <summary>
	/// Total across lineages; the overload below reads a single lineage.
	/// </summary>
	public static int get_num_prestiges()
	{
		return sum_lineages(SAVE_KEY_NUM_PRESTIGES);
	}

	public static int get_num_prestiges(LineageType lineage_type)
	{
		return SaveSystem.get_int(string.Format(SAVE_KEY_NUM_PRESTIGES, EnumCache.LINEAGE_TYPE[lineage_type]));
	}

	public static int get_num_profit_boost()
	{
		return SaveSystem.get_int(SAVE_KEY_NUM_PROFIT_BOOST);
	}

	public static int get_num_profit_boost_bonus()
	{
		return SaveSystem.get_int(SAVE_KEY_NUM_PROFIT_BOOST_BONUS);
	}

	/// <summary>
	/// Totals this building type's purchases over every lineage the loop visits, reading each
	/// through the per-lineage overload.
	/// </summary>
	public static int get_num_purchases(BuildingType building_type)
	{
		int total = 0;
		for (int i = 1; i < EnumList.LINEAGE_TYPE.Length; ++i)
		{
			total += get_num_purchases(EnumList.LINEAGE_TYPE[i], building_type);
		}

		return total;
	}

	public static int get_num_purchases(LineageType lineage_type, BuildingType building_type)
	{
		return SaveSystem.get_int(string.Format(SAVE_KEY_NUM_PURCHASES_BUILDING, EnumCache.LINEAGE_TYPE[lineage_type], EnumCache.BUILDING_TYPE[building_type]));
	}

	public static int get_num_purchases(FranchiseType franchise_type)
	{
		return SaveSystem.get_int(string.Format(SAVE_KEY_NUM_PURCHASES_FRANCHISE, EnumCache.FRANCHISE_TYPE[franchise_type]));
	}

	public static double get_num_spent(PlayerResourceType player_resource_type)
	{
		return SaveSystem.get_double(SAVE_KEY_PLAYER_RESOURCE_SPENT[player_resource_type]);
	}

	public static double get_num_spent_this_level(PlayerResourceType player_resource_type)
	{
		return SaveSystem.get_double(SAVE_KEY_PLAYER_RESOURCE_SPENT_LEVEL[player_resource_type]);
	}

	public static int get_num_taps_house()
	{
		return sum_lineages(SAVE_KEY_NUM_TAPS_HOUSE);
	}

	public static int get_num_taps_house(LineageType lineage_type)
	{
		return SaveSystem.get_int(string.Format(SAVE_KEY_NUM_TAPS_HOUSE, EnumCache.LINEAGE_TYPE[lineage_type]));
	}

	public static int get_num_upgrades(BuildingType building_type)
	{
		return SaveSystem.get_int(string.Format(SAVE_KEY_NUM_UPGRADES_BUILDING, EnumCache.BUILDING_TYPE[building_type]));
	}

	public static int get_num_upgrades(FranchiseCategory franchise_category)
	{
		return SaveSystem.get_int(string.Format(SAVE_KEY_NUM_UPGRADES_CATEGORY, EnumCache.FRANCHISE_CATEGORY[franchise_category]));
	}

	public static double get_tap_currency_soft(LineageType lineage_type)
	{
		return SaveSystem.get_double(string.Format(SAVE_KEY_TAP_CURRENCY_SOFT, EnumCache.LINEAGE_TYPE[lineage_type]));
	}

	#endregion

	#region Patches

	/// <summary>
	/// Overwrites the stored unlocked-advisor count for the lineage outright instead of
	/// incrementing it.
	/// </summary>
	public static void patch_num_advisors(LineageType lineage_type, int count)
	{
		SaveSystem.set_int(string.Format(SAVE_KEY_NUM_ADVISORS, EnumCache.LINEAGE_TYPE[lineage_type]), count);
	}

	/// <summary>
	/// Overwrites only the lifetime acquired total and clears its dirty flag; the per-level
	/// acquired total and both spent totals are left unchanged.
	/// </summary>
	public static void patch_player_resource(PlayerResourceType player_resource_type, double amount)
	{
		SaveSystem.set_double(SAVE_KEY_PLAYER_RESOURCE_ACQUIRED[player_resource_type], amount);
		DIRTY_PLAYER_RESOURCE[player_resource_type] = false;
	}

	#endregion

	#region Internals

	/// <summary>
	/// Each key is base + family name + EnumCache label, so a type whose label is Gold gets
	/// "Statistics::Spent::Gold" from the name "Spent::".
	/// </summary>
	private static Dictionary<PlayerResourceType, string> build_keys(string name)
	{
		Dictionary<PlayerResourceType, string> keys = new Dictionary<PlayerResourceType, string>();
		foreach (KeyValuePair<PlayerResourceType, string> pair in EnumCache.PLAYER_RESOURCE_TYPE)
		{
			keys[pair.Key] = SAVE_KEY_BASE + name + pair.Value;
		}

		return keys;
	}

	private static Dictionary<PlayerResourceType, bool> build_dirty_flags()
	{
		Dictionary<PlayerResourceType, bool> flags = new Dictionary<PlayerResourceType, bool>();
		foreach (PlayerResourceType player_resource_type in EnumCache.PLAYER_RESOURCE_TYPE.Keys)
		{
			flags[player_resource_type] = false;
		}

		return flags;
	}

	/// <summary>
	/// Finds the lineage with the highest recorded franchise level. max starts at 0 and the test is
	/// strict, so a lineage at level 0 is never chosen, ties keep the earlier lineage in EnumList
	/// order, and if no lineage is above 0 the result is LineageType.Invalid.
	/// </summary>
	private static LineageType get_max_level_lineage()
	{
		LineageType result = LineageType.Invalid;
		int max = 0;
		for (int i = 1; i < EnumList.LINEAGE_TYPE.Length; ++i)
		{
			int level = get_max_level_franchise(EnumList.LINEAGE_TYPE[i]);
			if (level > max)
			{
				max = level;
				result = EnumList.LINEAGE_TYPE[i];
			}
		}

		return result;
	}

	/// <summary>
	/// Fills the key's single placeholder with each lineage label in turn and adds the stored ints;
	/// unset keys add the save system's default.
	/// </summary>
	private static int sum_lineages(string save_key_format)
	{
		int total = 0;
		for (int i = 1; i < EnumList.LINEAGE_TYPE.Length; ++i)
		{
			total += SaveSystem.get_int(string.Format(save_key_format, EnumCache.LINEAGE_TYPE[EnumList.LINEAGE_TYPE[i]]));
		}

		return total;
	}

	/// <summary>
	/// Read-modify-write helper; an unset key starts from the save system's default value before
	/// the delta is added.
	/// </summary>
	private static void add_double(string save_key, double delta)
	{
		SaveSystem.set_double(save_key, SaveSystem.get_double(save_key) + delta);
	}

	/// <summary>
	/// The default delta of 1 turns most call sites into simple event counters.
	/// </summary>
	private static void add_int(string save_key, int delta = 1)
	{
		SaveSystem.set_int(save_key, SaveSystem.get_int(save_key) + delta);
	}

	#endregion

	#region Listeners

	/// <summary>
	/// Every resource change event shares one handler, which takes the resource type from its
	/// PlayerResource argument. This list must stay in step with remove_listeners for setup's
	/// resubscription to leave single subscriptions.
	/// </summary>
	private static void add_listeners()
	{
		PlayerResource.on_crate_key_changed_event += on_player_resource_changed_listener;
		PlayerResource.on_currency_festival_changed_event += on_player_resource_changed_listener;
		PlayerResource.on_currency_gold_empire_changed_event += on_player_resource_changed_listener;
		PlayerResource.on_currency_premium_changed_event += on_player_resource_changed_listener;
		PlayerResource.on_currency_prestige_changed_event += on_player_resource_changed_listener;
		PlayerResource.on_currency_soft_changed_event += on_player_resource_changed_listener;
		PlayerResource.on_income_multiplier_changed_event += on_player_resource_changed_listener;
		PlayerResource.on_token_changed_event += on_player_resource_changed_listener;
		PlayerResource.on_vip_changed_event += on_player_resource_changed_listener;

		AdSystem.OnRewardGrantedEvent += on_reward_granted_listener;
		AdvisorBase.on_advisor_count_changed_event += on_advisor_count_changed_listener;
		BuildingBase.on_building_purchase_event += on_building_purchase_listener;
		BuildingBase.on_building_upgraded_event += on_building_upgraded_listener;
		BuildingHouse.on_house_tap_event += on_house_tap_listener;
		DailyGiftManager.on_daily_gift_collected_event += on_daily_gift_collected_listener;
		GemBoostManager.on_gem_boost_changed_event += on_gem_boost_changed_listener;
		LuckyEventManager.on_lucky_event_accepted_event += on_lucky_event_accepted_listener;
		PlayerManager.on_player_level_changed_event += on_player_level_changed_listener;
		PlayerManager.on_player_prestige_complete_event += on_player_prestige_complete_listener;
		ProductBase.on_product_purchased_event += on_product_purchased_listener;
		ProfitBoostManager.on_profit_boost_activated_event += on_profit_boost_activated_listener;
		QuestBase.on_quest_complete_event += on_quest_complete_listener;
		QuestManager.on_quests_reward_collected_event += on_quests_reward_collected_listener;
		TournamentReward.on_tournament_reward_claim_event += on_tournament_reward_claim_listener;
	}

	private static void remove_listeners()
	{
		PlayerResource.on_crate_key_changed_event -= on_player_resource_changed_listener;
		PlayerResource.on_currency_festival_changed_event -= on_player_resource_changed_listener;
		PlayerResource.on_currency_gold_empire_changed_event -= on_player_resource_changed_listener;
		PlayerResource.on_currency_premium_changed_event -= on_player_resource_changed_listener;
		PlayerResource.on_currency_prestige_changed_event -= on_player_resource_changed_listener;
		PlayerResource.on_currency_soft_changed_event -= on_player_resource_changed_listener;
		PlayerResource.on_income_multiplier_changed_event -= on_player_resource_changed_listener;
		PlayerResource.on_token_changed_event -= on_player_resource_changed_listener;
		PlayerResource.on_vip_changed_event -= on_player_resource_changed_listener;

		AdSystem.OnRewardGrantedEvent -= on_reward_granted_listener;
		AdvisorBase.on_advisor_count_changed_event -= on_advisor_count_changed_listener;
		BuildingBase.on_building_purchase_event -= on_building_purchase_listener;
		BuildingBase.on_building_upgraded_event -= on_building_upgraded_listener;
		BuildingHouse.on_house_tap_event -= on_house_tap_listener;
		DailyGiftManager.on_daily_gift_collected_event -= on_daily_gift_collected_listener;
		GemBoostManager.on_gem_boost_changed_event -= on_gem_boost_changed_listener;
		LuckyEventManager.on_lucky_event_accepted_event -= on_lucky_event_accepted_listener;
		PlayerManager.on_player_level_changed_event -= on_player_level_changed_listener;
		PlayerManager.on_player_prestige_complete_event -= on_player_prestige_complete_listener;
		ProductBase.on_product_purchased_event -= on_product_purchased_listener;
		ProfitBoostManager.on_profit_boost_activated_event -= on_profit_boost_activated_listener;
		QuestBase.on_quest_complete_event -= on_quest_complete_listener;
		QuestManager.on_quests_reward_collected_event -= on_quests_reward_collected_listener;
		TournamentReward.on_tournament_reward_claim_event -= on_tournament_reward_claim_listener;
	}

	/// <summary>
	/// Positive deltas add to the lifetime and per-level acquired totals, negative deltas add their
	/// magnitude to both spent totals, and a zero delta changes neither; for example a delta of -50
	/// adds 50 to each spent total. The recorded maximum is compared on every call, whatever the
	/// delta, against the resource's current Amount.
	/// </summary>
	private static void on_player_resource_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source)
	{
		PlayerResourceType player_resource_type = player_resource.PlayerResourceType;
		if (delta > 0.0)
		{
			add_double(SAVE_KEY_PLAYER_RESOURCE_ACQUIRED[player_resource_type], delta);
			add_double(SAVE_KEY_PLAYER_RESOURCE_ACQUIRED_LEVEL[player_resource_type], delta);

			// Counts refund events, not the amount of premium currency they grant.
			if (player_resource_type == PlayerResourceType.CurrencyPremium && source == PlayerResourceSource.PushNotificationRefund)
			{
				add_int(SAVE_KEY_NUM_CURRENCY_PREMIUM_REFUND);
			}
		}
		else if (delta < 0.0)
		{
			add_double(SAVE_KEY_PLAYER_RESOURCE_SPENT[player_resource_type], -delta);
			add_double(SAVE_KEY_PLAYER_RESOURCE_SPENT_LEVEL[player_resource_type], -delta);
		}

		if (player_resource.Amount > get_max_amount(player_resource_type))
		{
			SaveSystem.set_double(SAVE_KEY_PLAYER_RESOURCE_MAX[player_resource_type], player_resource.Amount);
		}
	}

	/// <summary>
	/// Rewards with a zero amount are ignored. Any other reward counts as a video unless it is
	/// flagged as an offer wall, and only offer walls add the reward amount, both to the lifetime
	/// premium total and to the per-level total.
	/// </summary>
	private static void on_reward_granted_listener(ref RewardInfo info)
	{
		if (info.m_reward_amount == 0)
		{
			return;
		}

		if (!info.m_is_offerwall)
		{
			add_int(SAVE_KEY_NUM_VIDEOS);
			add_int(SAVE_KEY_NUM_VIDEOS_LEVEL);
			return;
		}

		add_int(SAVE_KEY_NUM_OFFER_WALLS);
		add_double(SAVE_KEY_OFFER_WALL_CURRENCY_PREMIUM, info.m_reward_amount);
		add_double(SAVE_KEY_NUM_OFFER_WALL_LEVEL, info.m_reward_amount);
	}

	private static void on_advisor_count_changed_listener(AdvisorBase advisor, bool is_new_level, bool is_new_unlock, AdvisorSource source)
	{
		// Only first unlocks are counted; level-ups of an advisor that is already unlocked are
		// skipped.
		if (advisor == null || !is_new_unlock)
		{
			return;
		}

		add_int(string.Format(SAVE_KEY_NUM_ADVISORS, EnumCache.LINEAGE_TYPE[advisor.LineageType]));
	}

	/// <summary>
	/// Every purchase counts toward its lineage and building type. Buildings that are not a
	/// BuildingFranchise are also counted as house purchases for their kingdom and stop there;
	/// franchises instead count toward their franchise type, may raise the lineage's highest tier
	/// index, and then update the lineage's max level.
	/// </summary>
	private static void on_building_purchase_listener(BuildingBase building, BuildingBase.UpgradeInfo upgrade_info)
	{
		if (building == null || building.BuildingType == BuildingType.Invalid)
		{
			return;
		}

		string lineage = EnumCache.LINEAGE_TYPE[building.LineageType];
		add_int(string.Format(SAVE_KEY_NUM_PURCHASES_BUILDING, lineage, EnumCache.BUILDING_TYPE[building.BuildingType]));

		BuildingFranchise franchise = building as BuildingFranchise;
		if (franchise == null)
		{
			add_int(string.Format(SAVE_KEY_NUM_HOUSE_PURCHASES, EnumCache.KINGDOM_TYPE[building.KingdomType]));
			return;
		}

		add_int(string.Format(SAVE_KEY_NUM_PURCHASES_FRANCHISE, EnumCache.FRANCHISE_TYPE[franchise.FranchiseType]));

		string save_key_tier = string.Format(SAVE_KEY_MAX_FRANCHISE_TIER, lineage);
		// The -1 default lets the first franchise at index 0 be recorded as the lineage's highest
		// tier.
		if (franchise.Definition.IndexInLineage > SaveSystem.get_int(save_key_tier, -1))
		{
			SaveSystem.set_int(save_key_tier, franchise.Definition.IndexInLineage);
		}

		update_max_level_franchise(franchise);
	}

	private static void on_building_upgraded_listener(BuildingBase building, BuildingBase.UpgradeInfo upgrade_info)
	{
		if (building == null || building.BuildingType == BuildingType.Invalid)
		{
			return;
		}

		// A null upgrade_info counts as one upgrade; otherwise the whole batch count is added, so
		// buying 10 levels at once adds 10 to every counter below.
		int count = (upgrade_info != null) ? upgrade_info.Count : 1;
		add_int(string.Format(SAVE_KEY_NUM_UPGRADES_BUILDING, EnumCache.BUILDING_TYPE[building.BuildingType]), count);

		BuildingFranchise franchise = building as BuildingFranchise;
		if (franchise == null)
		{
			return;
		}

		add_int(string.Format(SAVE_KEY_NUM_UPGRADES_CATEGORY, EnumCache.FRANCHISE_CATEGORY[franchise.Definition.FranchiseCategory]), count);
		add_int(SAVE_KEY_NUM_FRANCHISE_UPGRADES_LEVEL, count);
		// Only franchise upgrades stamp this time, so SecondsSinceUpgrade is unaffected by
		// upgrades of other buildings.
		SaveSystem.set_double(SAVE_KEY_TIME_UPGRADE, Main.CurrentTime);

		update_max_level_franchise(franchise);
	}

	/// <summary>
	/// Stores the franchise's level and type together, and only when the level is strictly above
	/// the lineage's record, so the stored type always belongs to the stored level and an equal
	/// level keeps the earlier franchise.
	/// </summary>
	private static void update_max_level_franchise(BuildingFranchise franchise)
	{
		string lineage = EnumCache.LINEAGE_TYPE[franchise.LineageType];
		string save_key_level = string.Format(SAVE_KEY_MAX_FRANCHISE_LEVEL, lineage);
		if (franchise.Level > SaveSystem.get_int(save_key_level))
		{
			SaveSystem.set_int(save_key_level, franchise.Level);
			SaveSystem.set_enum(string.Format(SAVE_KEY_MAX_FRANCHISE_TYPE, lineage), franchise.FranchiseType);
		}
	}

	/// <summary>
	/// Counts every tap for the lineage of the tapped house, critical taps across all lineages, and
	/// adds the tap amount per lineage only when the tap paid out soft currency.
	/// </summary>
	private static void on_house_tap_listener(BuildingHouse.TapInfo tap_info)
	{
		if (tap_info == null || tap_info.House == null)
		{
			return;
		}

		string lineage = EnumCache.LINEAGE_TYPE[tap_info.House.LineageType];
		add_int(string.Format(SAVE_KEY_NUM_TAPS_HOUSE, lineage));

		if (tap_info.IsCritical)
		{
			add_int(SAVE_KEY_NUM_CRIT_TAPS);
		}

		if (PlayerResourceManager.is_currency_soft(tap_info.PlayerResourceType))
		{
			add_double(string.Format(SAVE_KEY_TAP_CURRENCY_SOFT, lineage), tap_info.Amount);
		}
	}

	/// <summary>
	/// One collection raises three counters, so the overall crate total includes daily gift crates.
	/// </summary>
	private static void on_daily_gift_collected_listener(RewardBase reward)
	{
		add_int(SAVE_KEY_NUM_DAILY_GIFT_COLLECTED);
		add_int(SAVE_KEY_NUM_REWARD_CRATES_DAILY_GIFT);
		add_int(SAVE_KEY_NUM_REWARD_CRATES);
	}

	/// <summary>
	/// Only activation is counted; an event passing false is ignored.
	/// </summary>
	private static void on_gem_boost_changed_listener(bool is_active)
	{
		if (is_active)
		{
			add_int(SAVE_KEY_NUM_GEM_BOOST);
		}
	}

	/// <summary>
	/// The event is credited to the lineage active at acceptance, since no lineage is read from the
	/// event itself.
	/// </summary>
	private static void on_lucky_event_accepted_listener(LuckyEvent lucky_event)
	{
		add_int(string.Format(SAVE_KEY_NUM_LUCKY_EVENTS, EnumCache.LINEAGE_TYPE[KingdomManager.ActiveLineage]));
	}

	/// <summary>
	/// Restarts the per-level timer, zeroes the per-level counters and deletes every per-level
	/// acquired and spent key, so get_num_acquired_this_level and get_num_spent_this_level fall
	/// back to the save system's default. Lifetime totals are untouched.
	/// </summary>
	private static void on_player_level_changed_listener()
	{
		SaveSystem.set_double(SAVE_KEY_TIME_LEVEL, Main.CurrentTime);
		SaveSystem.set_int(SAVE_KEY_NUM_FRANCHISE_UPGRADES_LEVEL, 0);
		SaveSystem.set_int(SAVE_KEY_NUM_VIDEOS_LEVEL, 0);
		SaveSystem.set_double(SAVE_KEY_NUM_OFFER_WALL_LEVEL, 0.0);

		foreach (KeyValuePair<PlayerResourceType, string> pair in SAVE_KEY_PLAYER_RESOURCE_ACQUIRED_LEVEL)
		{
			SaveSystem.delete_key(pair.Value);
			SaveSystem.delete_key(SAVE_KEY_PLAYER_RESOURCE_SPENT_LEVEL[pair.Key]);
		}
	}

	private static void on_player_prestige_complete_listener(bool is_reset, PlayerResourceDelta currency_prestige_delta)
	{
		// With a prestige currency delta the lineage comes from that currency's type; without one
		// the active lineage is credited.
		LineageType lineage_type = (currency_prestige_delta != null) ? KingdomManager.get_lineage_type(currency_prestige_delta.PlayerResourceType) : KingdomManager.ActiveLineage;
		add_int(string.Format(SAVE_KEY_NUM_PRESTIGES, EnumCache.LINEAGE_TYPE[lineage_type]));
	}

	private static void on_product_purchased_listener(ProductBase product, ProductSource source)
	{
		// Only reward crate purchases are counted, and only in the overall crate total.
		if (product is ProductRewardCrate)
		{
			add_int(SAVE_KEY_NUM_REWARD_CRATES);
		}
	}

	private static void on_profit_boost_activated_listener(LineageType lineage_type, ProfitBoostSource source)
	{
		add_int(SAVE_KEY_NUM_PROFIT_BOOST);
		// The bonus counter rises only if the lineage's bonus is already active when the boost
		// starts.
		if (ProfitBoostManager.get_bonus_state(lineage_type) == ProfitBoostBonus.State.Active)
		{
			add_int(SAVE_KEY_NUM_PROFIT_BOOST_BONUS);
		}
	}

	private static void on_quest_complete_listener(QuestBase quest)
	{
		add_int(SAVE_KEY_NUM_QUESTS_COMPLETE);
	}

	/// <summary>
	/// Each collection adds to both the quest crate total and the overall crate total.
	/// </summary>
	private static void on_quests_reward_collected_listener(RewardPlayerResource reward)
	{
		add_int(SAVE_KEY_NUM_REWARD_CRATES_QUEST);
		add_int(SAVE_KEY_NUM_REWARD_CRATES);
	}

	private static void on_tournament_reward_claim_listener(TournamentReward tournament_reward)
	{
		add_int(SAVE_KEY_NUM_TOURNAMENT_REWARDS);
	}

	#endregion
}
