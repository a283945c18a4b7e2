/*
 * Once its price is paid, or waived for a gift, this product adds the fixed m_delta to the player
 * and then completes the purchase through ProductBase.
 */
using UnityEngine;

/// <summary>
/// A product that gives an amount of one player resource for its price.
/// </summary>
public class ProductStandardPlayerResource : ProductStandard
{
	#region Nested Types

	public enum Variant
	{
		Invalid = -1,

		GoldEmpireSoft = 0,
		GoldEmpirePremiumOne = 1,
		GoldEmpirePremiumTwo = 2,
	}

	#endregion

	#region Serialized

	[SerializeField] private Variant m_variant = Variant.Invalid;
	/// <summary>
	/// ProductCurrencyGoldEmpire's refresh replaces the price, never this delta.
	/// </summary>
	[SerializeField] protected PlayerResourceDelta m_delta;

	#endregion

	#region Properties

	public PlayerResourceDelta Delta
	{
		get { return m_delta; }
	}

	public Variant ProductVariant
	{
		get { return m_variant; }
	}

	#endregion

	#region ProductBase

	public override void finalize_purchase(ProductSource source, bool is_gift = false)
	{
		if (!finalize_purchase_price(source, is_gift))
		{
			return;
		}

		// The resource source is ProductGoldEmpire whatever ProductSource the purchase came from.
		PlayerResourceManager.add_amount(m_delta, PlayerResourceSource.ProductGoldEmpire);
		base.finalize_purchase(source, is_gift);
	}

	protected override string get_variant()
	{
		return EnumCache.PRODUCT_STANDARD_PLAYER_RESOURCE_VARIANT[ProductVariant];
	}

	#endregion
}
