using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every house and franchise of every kingdom, made from their definitions, and the income they
/// earn together.
/// </summary>
public class BuildingManager : MonoBehaviourSingleton<BuildingManager> {
	[SerializeField]
	List<BuildingDefinition> m_definitions_house = new List<BuildingDefinition>();
	[SerializeField]
	List<BuildingDefinitionFranchise> m_definitions_franchise = new List<BuildingDefinitionFranchise>();

	static Dictionary<KingdomType, BuildingHouse> s_houses = new Dictionary<KingdomType, BuildingHouse>();
	static Dictionary<FranchiseType, BuildingFranchise> s_franchises = new Dictionary<FranchiseType, BuildingFranchise>();
	static List<BuildingBase> s_buildings = new List<BuildingBase>();

	const string SAVE_KEY_UPGRADE_MODE = "BuildingManager::UpgradeMode";
	const string SAVE_KEY_TIME_INCOME = "BuildingManager::TimeIncome";
	const string SAVE_KEY_MAX_INCOME_PER_SECOND = "BuildingManager::MaxIncomePerSecond{0}";

	protected override void Awake() {
		base.Awake();
		s_houses.Clear();
		s_franchises.Clear();
		s_buildings.Clear();
		for (int i = 0; i < m_definitions_house.Count; ++i) {
			var house = new BuildingHouse(m_definitions_house[i]);
			s_houses[house.KingdomType] = house;
			s_buildings.Add(house);
		}
		for (int i = 0; i < m_definitions_franchise.Count; ++i) {
			var franchise = new BuildingFranchise(m_definitions_franchise[i]);
			s_franchises[franchise.FranchiseType] = franchise;
			s_buildings.Add(franchise);
		}
	}

	//
	// Properties
	//

	public static double IncomePerSecond {
		get { return get_income_per_second(KingdomManager.ActiveLineage, true, true); }
	}

	public static double IncomePerSecondNoAdvisors {
		get { return get_income_per_second(KingdomManager.ActiveLineage, false, true); }
	}

	public static double MaxIncomePerSecond {
		get { return get_max_income_per_second(KingdomManager.ActiveCurrencySoft); }
	}

	/// <summary>
	/// How many levels one press of a building's upgrade button buys.
	/// </summary>
	public static UpgradeMode UpgradeMode {
		get { return SaveSystem.get_enum(SAVE_KEY_UPGRADE_MODE, UpgradeMode.One); }
		set { SaveSystem.set_enum(SAVE_KEY_UPGRADE_MODE, value); }
	}

	/// <summary>
	/// The time up to which income has been paid.
	/// </summary>
	static double TimeIncome {
		get { return SaveSystem.get_double(SAVE_KEY_TIME_INCOME, 0d); }
		set { SaveSystem.set_double(SAVE_KEY_TIME_INCOME, value); }
	}

	//
	// Static Methods
	//

	/// <summary>
	/// Hooks the listeners and works out the income earned while the game was closed or in the
	/// background, which the offline income popup hands over.
	/// </summary>
	public static void setup() {
		KingdomManager.on_lineage_changed_event -= on_lineage_changed_listener;
		KingdomManager.on_lineage_changed_event += on_lineage_changed_listener;

		double seconds = TimeIncome > 0d ? Main.CurrentTime - TimeIncome : 0d;
		TimeIncome = Main.CurrentTime;
		if (seconds <= 0d || Main.IsTimeCheater) {
			return;
		}

		LineageType lineage_type = KingdomManager.ActiveLineage;
		double income_per_second = get_income_per_second_no_timed_bonus(lineage_type);
		double amount = income_per_second * seconds + ProfitBoostManager.get_income_bonus(lineage_type, income_per_second, seconds);
		if (GemBoostManager.Instance != null) {
			amount += GemBoostManager.Instance.apply_income_bonus(income_per_second, seconds);
		}
		PopupOfflineIncome.set_pending(new PlayerResourceDelta(KingdomManager.CURRENCY_SOFT[lineage_type], amount), seconds);
	}

	public static void create_starter_buildings(LineageType lineage_type) {
		var house = get_house(KingdomManager.KINGDOMS[lineage_type][0]);
		if (house != null && !house.IsPurchased) {
			house.upgrade(new BuildingBase.UpgradeInfo(1, null, false, true));
		}
	}

	/// <summary>
	/// A prestige's reset: the active lineage's buildings and kingdoms start over from the starter
	/// house; their levels are kept for a rebuild.
	/// </summary>
	public static void clear_buildings() {
		LineageType lineage_type = KingdomManager.ActiveLineage;
		for (int i = 0; i < s_buildings.Count; ++i) {
			if (s_buildings[i].LineageType == lineage_type) {
				s_buildings[i].clear();
			}
		}
		KingdomManager.reset_progression(lineage_type);
		create_starter_buildings(lineage_type);
	}

	/// <summary>
	/// Pays the premium prestige price (a prestige token first) and restores the levels the last
	/// prestige cleared, with the kingdoms their houses unlock.
	/// </summary>
	public static void rebuild_buildings() {
		if (!PlayerResourceManager.remove_amount(PlayerManager.PremiumPrestigePrice, PlayerResourceSource.PrestigeRebuild)) {
			return;
		}

		LineageType lineage_type = KingdomManager.ActiveLineage;
		for (int i = 0; i < s_buildings.Count; ++i) {
			if (s_buildings[i].LineageType == lineage_type) {
				s_buildings[i].rebuild();
			}
		}
		var kingdoms = KingdomManager.KINGDOMS[lineage_type];
		for (int i = kingdoms.Count - 1; i >= 0; --i) {
			var house = get_house(kingdoms[i]);
			if (house != null && house.IsPurchased) {
				KingdomManager.reset_progression(lineage_type, kingdoms[i]);
				break;
			}
		}
	}

	/// <summary>
	/// The product of the timed income boosts running for the lineage: profit boost, gem boost and
	/// an income lucky event.
	/// </summary>
	public static double get_timed_coefficient(LineageType lineage_type) {
		double coefficient = LuckyEventManager.get_multiplier(LuckyEventType.MaturationIncome);
		if (ProfitBoostManager.get_seconds_remaining(lineage_type) > 0d) {
			coefficient *= ProfitBoostManager.get_income_multiplier(lineage_type);
		}
		if (GemBoostManager.Instance != null && GemBoostManager.Instance.SecondsRemaining > 0d) {
			coefficient *= GemBoostManager.Instance.IncomeCoefficientCurrent;
		}
		return coefficient;
	}

	public static bool can_upgrade_anything_gilded() {
		var amount = PlayerResourceManager.get_amount(PlayerResourceType.CurrencyGoldEmpire);
		foreach (var entry in s_franchises) {
			var franchise = entry.Value;
			if (franchise.IsPurchased && !franchise.IsMaxedGilded && franchise.Definition.get_gilded_upgrade_cost(franchise.GildedLevel + 1) <= amount) {
				return true;
			}
		}
		return false;
	}

	public static BuildingFranchise get_franchise(FranchiseType franchise_type) {
		BuildingFranchise franchise;
		return s_franchises.TryGetValue(franchise_type, out franchise) ? franchise : null;
	}

	public static List<BuildingFranchise> get_franchises(KingdomType kingdom_type) {
		var franchises = new List<BuildingFranchise>();
		foreach (var entry in s_franchises) {
			if (entry.Value.KingdomType == kingdom_type) {
				franchises.Add(entry.Value);
			}
		}
		return franchises;
	}

	public static BuildingHouse get_house(KingdomType kingdom_type) {
		BuildingHouse house;
		return s_houses.TryGetValue(kingdom_type, out house) ? house : null;
	}

	public static int get_highest_level(LineageType lineage_type, BuildingType building_type) {
		int level = 0;
		for (int i = 0; i < s_buildings.Count; ++i) {
			var building = s_buildings[i];
			if (building.LineageType == lineage_type && building.BuildingType == building_type) {
				level = Math.Max(level, building.Level);
			}
		}
		return level;
	}

	public static int get_purchased_count(LineageType lineage_type, BuildingType building_type) {
		int count = 0;
		for (int i = 0; i < s_buildings.Count; ++i) {
			var building = s_buildings[i];
			if (building.LineageType == lineage_type && building.BuildingType == building_type && building.IsPurchased) {
				count++;
			}
		}
		return count;
	}

	public static double get_income_per_second(KingdomType kingdom_type) {
		double income = 0d;
		foreach (var entry in s_franchises) {
			if (entry.Value.KingdomType == kingdom_type) {
				income += entry.Value.get_income_per_second(true, true);
			}
		}
		return income;
	}

	public static double get_income_per_second_no_timed_bonus(LineageType lineage_type) {
		return get_income_per_second(lineage_type, true, false);
	}

	/// <summary>
	/// The highest income per second reached in the lineage of this soft currency.
	/// </summary>
	public static double get_max_income_per_second(PlayerResourceType player_resource_type) {
		LineageType lineage_type = KingdomManager.get_lineage_type(player_resource_type);
		if (lineage_type == LineageType.Invalid) {
			return 0d;
		}
		return SaveSystem.get_double(string.Format(SAVE_KEY_MAX_INCOME_PER_SECOND, EnumCache.LINEAGE_TYPE[lineage_type]), 0d);
	}

	//
	// Private
	//

	static double get_income_per_second(LineageType lineage_type, bool is_affected_by_advisors, bool is_affected_by_timed_bonus) {
		double income = 0d;
		foreach (var entry in s_franchises) {
			if (entry.Value.LineageType == lineage_type) {
				income += entry.Value.get_income_per_second(is_affected_by_advisors, is_affected_by_timed_bonus);
			}
		}
		return Math.Min(income, Main.MAX_VALUE);
	}

	/// <summary>
	/// Pays the active lineage's income for the frame, and keeps its highest income per second.
	/// </summary>
	void Update() {
		if (!Main.IsGameInitialized || Main.IsPaused) {
			return;
		}

		TimeIncome = Main.CurrentTime;
		double income_per_second = IncomePerSecond;
		if (income_per_second <= 0d) {
			return;
		}

		PlayerResourceManager.add_amount(KingdomManager.ActiveCurrencySoft, income_per_second * Time.deltaTime, PlayerResourceSource.Franchise);

		string save_key = string.Format(SAVE_KEY_MAX_INCOME_PER_SECOND, EnumCache.LINEAGE_TYPE[KingdomManager.ActiveLineage]);
		if (income_per_second > SaveSystem.get_double(save_key, 0d)) {
			SaveSystem.set_double(save_key, income_per_second);
		}
	}

	static void on_lineage_changed_listener(LineageType previous_lineage_type, LineageType lineage_type) {
		create_starter_buildings(lineage_type);
	}
}
