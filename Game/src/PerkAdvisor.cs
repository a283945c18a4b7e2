/*
 * Advisor perk that can be limited by kingdom, franchise and tier. is_applicable grants the perk
 * only to a context that passes all three filters. UniqueID and SortWeight both come from the perk
 * type, so advisor perks sort in PerkType order, and the SortWeight setter ignores its value.
 */
using System;
using UnityEngine;

/// <summary>
/// A perk of an advisor: it applies to every kingdom, franchise and tier, or only to the one it
/// names.
/// </summary>
[Serializable]
public class PerkAdvisor : PerkBase
{
	[SerializeField] private KingdomType   m_kingdom_type   = KingdomType.Invalid;
	[SerializeField] private FranchiseType m_franchise_type = FranchiseType.Invalid;
	[SerializeField] private TierType      m_tier_type      = TierType.Invalid;

	public override string UniqueID { get { return EnumCache.PERK_TYPE[m_perk_type]; } }
	public override int SortWeight { get { return (int)m_perk_type; } set {} }

	public KingdomType   KingdomType   { get { return m_kingdom_type; } }
	public FranchiseType FranchiseType { get { return m_franchise_type; } }
	public TierType      TierType      { get { return m_tier_type; } }

	public bool is_applicable(KingdomType kingdom_type, BuildingDefinitionFranchise franchise_definition, TierType tier_type)
	{
		// A franchise filter fails when the franchise definition is null. Kingdom and tier filters
		// only compare enum values, so an Invalid filter matches anything.
		return (m_kingdom_type   == KingdomType.Invalid   || m_kingdom_type == kingdom_type)
		    && (m_franchise_type == FranchiseType.Invalid || (franchise_definition != null && franchise_definition.FranchiseType == m_franchise_type))
		    && (m_tier_type      == TierType.Invalid      || m_tier_type == tier_type);
	}
}
