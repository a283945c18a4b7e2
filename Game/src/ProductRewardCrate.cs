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

	#region Members

	private PlayerResourceDelta m_price_base = null;

	#endregion

	#region Properties

	public TierType TierType
	{
		get { return m_tier_type; }
	}

	#endregion

	#region Methods

	/// <summary>
	/// The price is the serialized one, lowered by the advisors' crate price perk of this tier.
	/// </summary>
	public void update_price()
	{
		if (m_price_base == null)
		{
			m_price_base = m_price;
		}

		double coefficient = AdvisorManager.get_total_value(PerkType.RewardCrateProductPrice, KingdomManager.ActiveLineage, KingdomType.Invalid, null, m_tier_type);
		m_price = new PlayerResourceDelta(m_price_base.PlayerResourceType, Math.Ceiling(m_price_base.Amount * coefficient));
	}

	/// <summary>
	/// Pays the crate keys, then opens the crate: a reward of the crate's tier.
	/// </summary>
	public override void finalize_purchase(ProductSource source, bool is_gift = false)
	{
		update_price();
		if (!finalize_purchase_price(source, is_gift))
		{
			return;
		}

		base.finalize_purchase(source, is_gift);

		UIShowSource show_source = (m_tier_type == TierType.Gold) ? UIShowSource.WidgetProductRewardCrateGold : (m_tier_type == TierType.Silver) ? UIShowSource.WidgetProductRewardCrateSilver : UIShowSource.WidgetProductRewardCrateBronze;
		PopupManager.handle_reward(RewardManager.get_reward(m_tier_type, RewardSouce.CrateKey), true, show_source);
	}

	#endregion

	#region ProductBase

	protected override string get_variant()
	{
		return EnumCache.TIER_TYPE[TierType];
	}

	#endregion
}
