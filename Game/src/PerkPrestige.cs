using System;
using UnityEngine;

/// <summary>
/// A prestige perk of one lineage, bought with prestige currency once its requirement is owned.
/// Prestiging with a reset deactivates it again.
/// </summary>
[Serializable]
public class PerkPrestige : PerkBase
{
	private const string SAVE_KEY_IS_ACTIVE = "PerkPrestige::{0}::IsActive";

	[SerializeField] private string m_unique_id;
	[SerializeField] private LineageType m_lineage_type = LineageType.Invalid;
	[SerializeField] private int m_sort_weight;
	[SerializeField] private PlayerResourceDelta m_cost;
	[SerializeField] private PlayerResourceDelta m_requirement;

	public static event Action<PerkPrestige> on_perk_activated_event;
	public static event Action<PerkPrestige> on_perk_deactivated_event;

	#region Properties

	public override string UniqueID { get { return m_unique_id; } }
	public override int SortWeight { get { return m_sort_weight; } set { m_sort_weight = value; } }

	public LineageType LineageType { get { return m_lineage_type; } }
	public PlayerResourceType PlayerResourceType { get { return m_cost.PlayerResourceType; } }

	public bool IsActive
	{
		get { return SaveSystem.get_bool(string.Format(SAVE_KEY_IS_ACTIVE, m_unique_id)); }
		private set { SaveSystem.set_bool(string.Format(SAVE_KEY_IS_ACTIVE, m_unique_id), value); }
	}

	#endregion

	#region Methods

	public void activate()
	{
		IsActive = true;

		if (on_perk_activated_event != null)
		{
			on_perk_activated_event(this);
		}
	}

	public void deactivate()
	{
		IsActive = false;

		if (on_perk_deactivated_event != null)
		{
			on_perk_deactivated_event(this);
		}
	}

	/// <summary>
	/// The price in prestige currency, lowered by the advisors' perk cost bonus.
	/// </summary>
	public PlayerResourceDelta get_cost(bool is_purchased = false)
	{
		return new PlayerResourceDelta(m_cost.PlayerResourceType, Math.Ceiling(m_cost.Amount * AdvisorManager.get_total_value(PerkType.PerkCost, m_lineage_type)));
	}

	/// <summary>
	/// The prestige currency the player must own before the perk can be bought.
	/// </summary>
	public PlayerResourceDelta get_requirement()
	{
		return new PlayerResourceDelta(m_requirement.PlayerResourceType, Math.Ceiling(m_requirement.Amount * AdvisorManager.get_total_value(PerkType.PerkRequirement, m_lineage_type)));
	}

	#endregion
}
