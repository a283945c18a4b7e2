using System;
using UnityEngine;

/// <summary>
/// One achievement with tiers: completing a tier makes it claimable.
/// </summary>
[Serializable]
public class Achievement : DefinitionBase
{
	[SerializeField] private string m_unique_id;
	[SerializeField] private int m_sort_weight;

	public static event Action<Achievement, int> on_achievement_claimed_event;
	public static event Action<Achievement, int> on_achievement_tier_complete_event;

	public override string UniqueID { get { return m_unique_id; } }
	public override int SortWeight { get { return m_sort_weight; } set { m_sort_weight = value; } }
}
