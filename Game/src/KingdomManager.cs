/*
 * Keeps the active lineage and each lineage's furthest unlocked kingdom in the save system, and
 * maps each lineage to its soft, prestige and income-multiplier resources and its kingdoms in map
 * order. After setup, buying a house in a kingdom past its lineage's saved max moves that max
 * forward and raises on_kingdom_progression_event; set_active_lineage raises
 * on_lineage_changed_event. Whether a kingdom is unlocked is derived by comparing positions in
 * KINGDOMS with the saved max.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The lineages and their kingdoms: which lineage is active, how far each lineage is unlocked, and
/// the currencies of each lineage.
/// </summary>
public class KingdomManager : MonoBehaviourSingleton<KingdomManager> {
	/// <summary>
	/// Lineage definitions from the scene data; get_kingdom_definition, LineageDefinitions and
	/// is_lineage_available read them through Data.
	/// </summary>
	[SerializeField]
	List<KingdomDefinitionLineage> m_lineage_definitions = new List<KingdomDefinitionLineage>();

	/// <summary>
	/// CURRENCY_PRESTIGE, CURRENCY_SOFT and INCOME_MULTIPLIER hold the same four keys;
	/// get_lineage_type(PlayerResourceType) walks CURRENCY_SOFT's keys and indexes the other two
	/// with them, so a lineage added to one must be added to all three.
	/// </summary>
	public static readonly Dictionary<LineageType, PlayerResourceType> CURRENCY_PRESTIGE = new Dictionary<LineageType, PlayerResourceType>() {
		{ LineageType.Invalid, PlayerResourceType.Invalid },
		{ LineageType.Earth, PlayerResourceType.CurrencyPrestigeA },
		{ LineageType.Space, PlayerResourceType.CurrencyPrestigeB },
		{ LineageType.Jungle, PlayerResourceType.CurrencyPrestigeC },
	};

	public static readonly Dictionary<LineageType, PlayerResourceType> CURRENCY_SOFT = new Dictionary<LineageType, PlayerResourceType>() {
		{ LineageType.Invalid, PlayerResourceType.Invalid },
		{ LineageType.Earth, PlayerResourceType.CurrencySoftA },
		{ LineageType.Space, PlayerResourceType.CurrencySoftB },
		{ LineageType.Jungle, PlayerResourceType.CurrencySoftC },
	};

	public static readonly Dictionary<LineageType, PlayerResourceType> INCOME_MULTIPLIER = new Dictionary<LineageType, PlayerResourceType>() {
		{ LineageType.Invalid, PlayerResourceType.Invalid },
		{ LineageType.Earth, PlayerResourceType.IncomeMultiplierA },
		{ LineageType.Space, PlayerResourceType.IncomeMultiplierB },
		{ LineageType.Jungle, PlayerResourceType.IncomeMultiplierC },
	};

	// The kingdoms of each lineage in map order; the last one leads into the next lineage.
	public static readonly Dictionary<LineageType, List<KingdomType>> KINGDOMS = new Dictionary<LineageType, List<KingdomType>>() {
		{ LineageType.Earth, new List<KingdomType>() {
			KingdomType.DustValley,
			KingdomType.MotoCity,
			KingdomType.CapitalistHill,
			KingdomType.MoneyWood,
			KingdomType.Tapan,
			KingdomType.TycoonIsland,
			KingdomType.SkyForceOne,
			KingdomType.RocketToSpace,
		} },
		{ LineageType.Space, new List<KingdomType>() {
			KingdomType.Moonwaukee,
			KingdomType.Marstropolis,
			KingdomType.PortEuropa,
			KingdomType.SpaceVegas,
			KingdomType.HomeworldZeta,
			KingdomType.PortalToJungle,
		} },
		{ LineageType.Jungle, new List<KingdomType>() {
			KingdomType.RioDeBonobo,
			KingdomType.Bananarock,
			KingdomType.Apelantis,
			KingdomType.Bananalot,
			KingdomType.Gorillondon,
			KingdomType.Chimpopolis,
			KingdomType.ComingSoon,
		} },
	};

	const string SAVE_KEY_ACTIVE_LINEAGE = "KingdomManager::ActiveLineage";
	/// <summary>
	/// {0} is filled from EnumCache.LINEAGE_TYPE for the lineage, giving one saved max-kingdom
	/// entry per lineage.
	/// </summary>
	const string SAVE_KEY_MAX_KINGDOM_UNLOCKED = "KingdomManager::MaxKingdomUnlocked{0}";

	public static event Action<KingdomType> on_kingdom_progression_event;
	public static event Action<LineageType, LineageType> on_lineage_changed_event;

	//
	// Properties
	//

	public static LineageType ActiveLineage {
		// Earth when nothing has been saved yet.
		get { return SaveSystem.get_enum(SAVE_KEY_ACTIVE_LINEAGE, LineageType.Earth); }
	}

	public static PlayerResourceType ActiveCurrencyPrestige { get { return CURRENCY_PRESTIGE[ActiveLineage]; } }
	public static PlayerResourceType ActiveCurrencySoft { get { return CURRENCY_SOFT[ActiveLineage]; } }
	public static PlayerResourceType ActiveIncomeMultipler { get { return INCOME_MULTIPLIER[ActiveLineage]; } }
	public static KingdomType ActiveLineageKingdomFirst { get { return KINGDOMS[ActiveLineage][0]; } }

	public static List<KingdomDefinitionLineage> LineageDefinitions { get { return Data.m_lineage_definitions; } }

	//
	// Static Methods
	//

	public static void setup() {
		add_listeners();
	}

	/// <summary>
	/// Returns the first match, searching lineages in list order; null when no definition has the
	/// kingdom.
	/// </summary>
	public static KingdomDefinition get_kingdom_definition(KingdomType kingdom_type) {
		var lineages = Data.m_lineage_definitions;
		for (int i = 0; i < lineages.Count; ++i) {
			var definition = lineages[i].Definitions.Find(x => x.KingdomType == kingdom_type);
			if (definition != null) {
				return definition;
			}
		}
		return null;
	}

	/// <summary>
	/// Invalid for a kingdom in no lineage's list, KingdomType.Invalid included.
	/// </summary>
	public static LineageType get_lineage_type(KingdomType kingdom_type) {
		foreach (var entry in KINGDOMS) {
			if (entry.Value.Contains(kingdom_type)) {
				return entry.Key;
			}
		}
		return LineageType.Invalid;
	}

	/// <summary>
	/// E.g. CurrencyPrestigeB matches the Space entry through CURRENCY_PRESTIGE and returns Space;
	/// a resource in none of the three maps returns Invalid.
	/// </summary>
	public static LineageType get_lineage_type(PlayerResourceType player_resource_type) {
		foreach (var entry in CURRENCY_SOFT) {
			if (player_resource_type != PlayerResourceType.Invalid && (entry.Value == player_resource_type || CURRENCY_PRESTIGE[entry.Key] == player_resource_type || INCOME_MULTIPLIER[entry.Key] == player_resource_type)) {
				return entry.Key;
			}
		}
		return LineageType.Invalid;
	}

	/// <summary>
	/// Invalid stands for the active lineage; KingdomType.Invalid comes back when nothing has been
	/// unlocked in that lineage.
	/// </summary>
	public static KingdomType get_max_kingdom_unlocked(LineageType lineage_type = LineageType.Invalid) {
		if (lineage_type == LineageType.Invalid) {
			lineage_type = ActiveLineage;
		}
		return SaveSystem.get_enum(string.Format(SAVE_KEY_MAX_KINGDOM_UNLOCKED, EnumCache.LINEAGE_TYPE[lineage_type]), KingdomType.Invalid);
	}

	/// <summary>
	/// The kingdom that leads into a lineage is the last kingdom of the lineage before it; Earth
	/// and Invalid have none.
	/// </summary>
	public static KingdomType get_transition_to(LineageType lineage_type) {
		switch (lineage_type) {
			case LineageType.Space:
				return KingdomType.RocketToSpace;
			case LineageType.Jungle:
				return KingdomType.PortalToJungle;
		}
		return KingdomType.Invalid;
	}

	public static bool is_kingdom_unlocked(KingdomType kingdom_type) {
		var lineage_type = get_lineage_type(kingdom_type);
		if (lineage_type == LineageType.Invalid) {
			return false;
		}
		var kingdoms = KINGDOMS[lineage_type];
		// IndexOf gives -1 for KingdomType.Invalid, so with nothing unlocked every kingdom is
		// locked; with max MoneyWood (3), DustValley (0) is unlocked and Tapan (4) is not.
		return kingdoms.IndexOf(kingdom_type) <= kingdoms.IndexOf(get_max_kingdom_unlocked(lineage_type));
	}

	/// <summary>
	/// False while the singleton's Data is null or when no definition carries that lineage.
	/// </summary>
	public static bool is_lineage_available(LineageType lineage_type) {
		return Data != null && Data.m_lineage_definitions.Exists(x => x.LineageType == lineage_type);
	}

	/// <summary>
	/// Earth is always open; Space opens once Earth's max reaches RocketToSpace, and Jungle once
	/// Space's max reaches PortalToJungle.
	/// </summary>
	public static bool is_lineage_unlocked(LineageType lineage_type) {
		if (lineage_type == LineageType.Earth) {
			return true;
		}
		var kingdom_type = get_transition_to(lineage_type);
		return kingdom_type != KingdomType.Invalid && is_kingdom_unlocked(kingdom_type);
	}

	public static bool is_transition(KingdomType kingdom_type) {
		return kingdom_type == KingdomType.RocketToSpace || kingdom_type == KingdomType.PortalToJungle;
	}

	/// <summary>
	/// Sets how far the lineage is unlocked, as a prestige or a rebuild leaves it; Invalid locks
	/// every kingdom.
	/// </summary>
	public static void reset_progression(LineageType lineage_type, KingdomType kingdom_type = KingdomType.Invalid) {
		SaveSystem.set_enum(string.Format(SAVE_KEY_MAX_KINGDOM_UNLOCKED, EnumCache.LINEAGE_TYPE[lineage_type]), kingdom_type);
	}

	public static void set_active_lineage(LineageType lineage_type) {
		var previous_lineage_type = ActiveLineage;
		// Returning early means the event fires only on a real change, after the save is written,
		// with the old lineage first.
		if (lineage_type == previous_lineage_type) {
			return;
		}

		SaveSystem.set_enum(SAVE_KEY_ACTIVE_LINEAGE, lineage_type);

		if (on_lineage_changed_event != null) {
			on_lineage_changed_event(previous_lineage_type, lineage_type);
		}
	}

	//
	// Private
	//

	static void add_listeners() {
		// Removing first keeps repeated setup calls from subscribing the listener twice.
		BuildingBase.on_building_purchase_event -= on_building_purchase_listener;
		BuildingBase.on_building_purchase_event += on_building_purchase_listener;
	}

	static void on_building_purchase_listener(BuildingBase building, BuildingBase.UpgradeInfo upgrade_info) {
		if (building == null || building.BuildingType != BuildingType.House) {
			return;
		}

		var kingdom_type = building.KingdomType;
		var lineage_type = get_lineage_type(kingdom_type);
		// A house at or before the saved max is ignored, so the max only moves forward; with max
		// Tapan, a house in MotoCity does nothing and one in TycoonIsland saves TycoonIsland.
		if (lineage_type == LineageType.Invalid || is_kingdom_unlocked(kingdom_type)) {
			return;
		}

		// Written before the event, so listeners already see the new max.
		SaveSystem.set_enum(string.Format(SAVE_KEY_MAX_KINGDOM_UNLOCKED, EnumCache.LINEAGE_TYPE[lineage_type]), kingdom_type);

		if (on_kingdom_progression_event != null) {
			on_kingdom_progression_event(kingdom_type);
		}
	}
}
