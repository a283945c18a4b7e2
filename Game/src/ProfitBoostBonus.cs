/*
 * Holds a tier and a selection weight for a profit boost, exposes the weight through
 * IWeightedObject, and derives a display name and a fixed boost amount from the tier.
 */
using UnityEngine;

public class ProfitBoostBonus : IWeightedObject
{
	public enum State
	{
		Invalid = -1,
		Active,
		Available,
		Expired
	}
	
	/// <summary>
	/// Set only by the constructor, so the weight never changes afterwards.
	/// </summary>
	int m_weight = 0;
	TierType m_tier_type = TierType.Invalid;

	public ProfitBoostBonus(TierType tier_type, int weight)
	{
		m_tier_type = tier_type;
		m_weight = weight;
	}

	public string DisplayName
	{
		get
		{
			return StringDefinitions.DISPLAY_NAMES_PROFIT_BOOST_BONUS[m_tier_type];
		}
	}

	public TierType TierType
	{
		get
		{
			return m_tier_type;
		}
	}

	public double Value
	{
		get
		{
			// Amounts rise by 5 per tier, from Bronze at 5 to Platinum at 20; Invalid or any other
			// tier gives 0.
			switch (m_tier_type)
			{
				case TierType.Bronze:
					return 5;
				case TierType.Silver:
					return 10;
				case TierType.Gold:
					return 15;
				case TierType.Platinum:
					return 20;
				default:
					return 0;
			}
		}
	}
						
	public int Weight
	{
		get
		{
			return m_weight;
		}
	}
	
	public void cache_weight()
	{
	}
}
