using System;
using UnityEngine;

/// <summary>
/// The data of one building on the map: its kingdom, its base cost and its base income. A house
/// uses this definition as it is.
/// </summary>
[Serializable]
public class BuildingDefinition : DefinitionBase
{
	[SerializeField] protected KingdomType m_kingdom_type = KingdomType.Invalid;
	[SerializeField] protected PlayerResourceDelta m_cost_base;
	[SerializeField] protected double m_income_base;

	public override string UniqueID { get { return EnumCache.KINGDOM_TYPE[m_kingdom_type]; } }
	public override int SortWeight { get { return (int)m_kingdom_type; } set {} }

	public override string DisplayName { get { return StringDefinitions.DISPLAY_NAMES_KINGDOM[m_kingdom_type]; } }

	public virtual BuildingType BuildingType { get { return BuildingType.House; } }
	public KingdomType KingdomType { get { return m_kingdom_type; } }
	public PlayerResourceDelta CostBase { get { return m_cost_base; } }
	public double IncomeBase { get { return m_income_base; } }
}
