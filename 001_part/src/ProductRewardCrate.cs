using System;
using UnityEngine;

/// <summary>
/// A reward crate opened with crate keys.
/// </summary>
public class ProductRewardCrate : ProductStandard
{
	#region Serialized

	[SerializeField] private TierType m_tier_type = TierType.Invalid;

	#endregion

	#region Properties

	public TierType TierType
	{
		get { return m_tier_type; }
	}

	#endregion

	#region Methods

	public void update_price()
	{
		throw new NotImplementedException();
	}

	#endregion

	#region ProductBase

	protected override string get_variant()
	{
		return EnumCache.TIER_TYPE[TierType];
	}

	#endregion
}
