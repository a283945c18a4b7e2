/*
 * Once its price is paid, a shop product adds Amount of PlayerResourceType to the player;
 * subclasses change what is given by overriding Amount, IsAvailable, PlayerResourceType or claim.
 */
using UnityEngine;

/// <summary>
/// A product listed in ScreenShop: currencies, income multipliers, crate keys, midas tap and
/// advisors.
/// </summary>
public class ProductShop : ProductStandard
{
	#region Nested Types

	/// <summary>
	/// Values come in blocks of ten by kind; ProductShopAdvisor subtracts AdvisorOne, so AdvisorOne
	/// to AdvisorSix give slots 0 to 5 and AdvisorCustom slot 6.
	/// </summary>
	public enum Variant
	{
		Invalid = -1,

		CurrencyPrestige = 0,
		MidasTap = 1,

		CurrencySoftOne = 10,
		CurrencySoftTwo = 11,

		IncomeMultiplierOne = 20,
		IncomeMultiplierTwo = 21,
		IncomeMultiplierThree = 22,
		IncomeMultiplierFour = 23,
		IncomeMultiplierFive = 24,
		IncomeMultiplierSix = 25,
		IncomeMultiplierSeven = 26,
		IncomeMultiplierEight = 27,

		CrateKeyOne = 30,
		CrateKeyTwo = 31,
		CrateKeyThree = 32,

		AdvisorOne = 40,
		AdvisorTwo = 41,
		AdvisorThree = 42,
		AdvisorFour = 43,
		AdvisorFive = 44,
		AdvisorSix = 45,
		AdvisorCustom = 46,
	}

	#endregion

	#region Serialized

	[SerializeField] private Variant m_variant = Variant.Invalid;
	[SerializeField] private PlayerResourceType m_player_resource_type = PlayerResourceType.Invalid;
	[SerializeField] private double m_amount;

	#endregion

	#region Properties

	public Variant ProductVariant
	{
		get { return m_variant; }
	}

	public virtual double Amount
	{
		get { return m_amount; }
	}

	public virtual bool IsAvailable
	{
		get { return true; }
	}

	public bool IsNewlyAvailable
	{
		// Nothing here sets WasAvailable; it is true only when the product is available now and
		// WasAvailable is false.
		get { return IsAvailable && WasAvailable == false; }
	}

	public bool WasAvailable { get; set; }

	public override LineageType LineageType
	{
		get { return KingdomManager.ActiveLineage; }
	}

	public virtual PlayerResourceType PlayerResourceType
	{
		get { return m_player_resource_type; }
	}

	#endregion

	#region ProductBase

	/// <summary>
	/// Pays the price, hands out the product, then completes the purchase; an unavailable or unpaid
	/// product gives nothing.
	/// </summary>
	public override void finalize_purchase(ProductSource source, bool is_gift = false)
	{
		// Availability is checked before the price, so an unavailable product is never charged;
		// claim runs before the base call, so gifts and the purchase event follow the grant.
		if (!IsAvailable || !finalize_purchase_price(source, is_gift))
		{
			return;
		}

		claim();
		base.finalize_purchase(source, is_gift);
	}

	protected override string get_variant()
	{
		return EnumCache.PRODUCT_SHOP_VARIANT[ProductVariant];
	}

	#endregion

	#region Methods

	protected virtual void claim()
	{
		PlayerResourceManager.add_amount(PlayerResourceType, Amount, PlayerResourceSource.ProductShop);
	}

	#endregion
}
