using System;
using UnityEngine;

/// <summary>
/// A spin of the advisor gacha at one tier; some spins are free on a timer.
/// </summary>
public class ProductAdvisorGachaSpin : ProductStandard
{
	#region Serialized

	[SerializeField] private TierType m_tier_type = TierType.Invalid;
	[SerializeField] private bool m_is_time_based;

	#endregion

	#region Properties

	public bool IsLocked
	{
		get { throw new NotImplementedException(); }
	}

	public bool IsTimeBased
	{
		get { return m_is_time_based; }
	}

	public double SecondsRemaining
	{
		get { throw new NotImplementedException(); }
	}

	public TierType TierType
	{
		get { return m_tier_type; }
	}

	#endregion

	#region ProductBase

	protected override string get_variant()
	{
		return EnumCache.TIER_TYPE[TierType];
	}

	#endregion
}
