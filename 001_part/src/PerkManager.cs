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
		throw new NotImplementedException();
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

	public static double get_total_value(PerkType perk_type, LineageType lineage_type) {
		throw new NotImplementedException();
	}

	public static bool is_perk_affordable(LineageType lineage_type) {
		return get_perks(lineage_type).Exists(x => !x.IsActive && PlayerResourceManager.has_amount(x.get_requirement()) && PlayerResourceManager.has_amount(x.get_cost()));
	}
}
