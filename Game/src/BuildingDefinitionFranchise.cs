using System;
using UnityEngine;

/// <summary>
/// The data of one franchise: its type and category, its place in the lineage, its icon and the
/// gold empire tiers its gilded levels reach.
/// </summary>
[Serializable]
public class BuildingDefinitionFranchise : BuildingDefinition
{
	/// <summary>
	/// The gilded level from which a gold empire tier applies.
	/// </summary>
	[Serializable]
	public class TierGoldEmpire
	{
		[SerializeField] TierType m_tier_type = TierType.Invalid;
		[SerializeField] int m_level;

		public TierType TierType { get { return m_tier_type; } }
		public int Level { get { return m_level; } }
	}

	public const double GILDED_COST_COEFFICIENT = 1.25;

	[SerializeField] FranchiseType m_franchise_type = FranchiseType.Invalid;
	[SerializeField] FranchiseCategory m_franchise_category = FranchiseCategory.Invalid;
	[SerializeField] int m_index_in_lineage;
	[SerializeField] string m_sprite_icon;
	[SerializeField] TierGoldEmpire[] m_tiers_gold_empire;

	public override string UniqueID { get { return EnumCache.FRANCHISE_TYPE[m_franchise_type]; } }
	public override int SortWeight { get { return (int)m_franchise_type; } set {} }
	public override string DisplayName { get { return StringDefinitions.DISPLAY_NAMES_FRANCHISE[m_franchise_type]; } }

	public override BuildingType BuildingType { get { return BuildingType.Franchise; } }
	public FranchiseType FranchiseType { get { return m_franchise_type; } }
	public FranchiseCategory FranchiseCategory { get { return m_franchise_category; } }
	public int IndexInLineage { get { return m_index_in_lineage; } }
	public string SpriteIcon { get { return m_sprite_icon; } }
	public TierGoldEmpire[] TiersGoldEmpire { get { return m_tiers_gold_empire; } }

	public TierType get_gilded_tier(int gilded_level)
	{
		TierType tier_type = TierType.Invalid;
		for (int i = 0; i < m_tiers_gold_empire.Length; ++i)
		{
			if (m_tiers_gold_empire[i].Level <= gilded_level)
			{
				tier_type = m_tiers_gold_empire[i].TierType;
			}
		}
		return tier_type;
	}

	/// <summary>
	/// The gold empire currency that gilding to this level costs: GILDED_COST_COEFFICIENT times the
	/// level before, lowered by the advisors' gold empire upgrade cost bonus.
	/// </summary>
	public double get_gilded_upgrade_cost(int gilded_level)
	{
		double cost = Math.Ceiling(Math.Pow(GILDED_COST_COEFFICIENT, Math.Max(0, gilded_level - 1)));
		return Math.Ceiling(cost * AdvisorManager.get_total_value(PerkType.GoldEmpireUpgradeCost, KingdomManager.get_lineage_type(KingdomType)));
	}
}
