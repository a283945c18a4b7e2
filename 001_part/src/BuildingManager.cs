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
		get { throw new NotImplementedException(); }
	}

	public static double IncomePerSecondNoAdvisors {
		get { throw new NotImplementedException(); }
	}

	public static double MaxIncomePerSecond {
		get { throw new NotImplementedException(); }
	}

	//
	// Static Methods
	//

	public static void setup() {
		throw new NotImplementedException();
	}

	public static void create_starter_buildings(LineageType lineage_type) {
		throw new NotImplementedException();
	}

	public static void clear_buildings() {
		throw new NotImplementedException();
	}

	public static void rebuild_buildings() {
		throw new NotImplementedException();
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
		throw new NotImplementedException();
	}

	public static double get_income_per_second_no_timed_bonus(LineageType lineage_type) {
		throw new NotImplementedException();
	}

	public static double get_max_income_per_second(PlayerResourceType player_resource_type) {
		throw new NotImplementedException();
	}
}
