using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prestige perks of every lineage.
/// </summary>
public class PerkManager : MonoBehaviourSingleton<PerkManager> {
	[SerializeField]
	List<PerkPrestige> m_perks = new List<PerkPrestige>();

	//
	// Static Methods
	//

	public static void setup() {
		Data.m_perks.Sort((x, y) => x.SortWeight.CompareTo(y.SortWeight));
	}

	public static void deactivate_all_perks(PlayerResourceType currency_prestige_type) {
		var perks = get_perks(KingdomManager.get_lineage_type(currency_prestige_type));
		for (int i = 0; i < perks.Count; ++i) {
			if (perks[i].IsActive) {
				perks[i].deactivate();
			}
		}
	}

	public static int get_num_perks(LineageType lineage_type) {
		return get_perks(lineage_type).FindAll(x => x.IsActive).Count;
	}

	public static List<PerkPrestige> get_perks(LineageType lineage_type) {
		return Data.m_perks.FindAll(x => x.LineageType == lineage_type);
	}

	/// <summary>
	/// The sum (additive types) or the product (the others) of the values of the active perks of
	/// this type; 0 when none is active.
	/// </summary>
	public static double get_total_value(PerkType perk_type, LineageType lineage_type) {
		bool is_additive = PerkBase.is_additive(perk_type);
		double value = 0d;
		bool is_any_active = false;
		var perks = get_perks(lineage_type);
		for (int i = 0; i < perks.Count; ++i) {
			if (perks[i].PerkType != perk_type || !perks[i].IsActive) {
				continue;
			}
			value = is_any_active ? (is_additive ? value + perks[i].Value : value * perks[i].Value) : perks[i].Value;
			is_any_active = true;
		}
		return value;
	}

	public static bool is_perk_affordable(LineageType lineage_type) {
		return get_perks(lineage_type).Exists(x => !x.IsActive && PlayerResourceManager.has_amount(x.get_requirement()) && PlayerResourceManager.has_amount(x.get_cost()));
	}
}
