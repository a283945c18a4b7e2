using System;
using System.Collections.Generic;

/// <summary>
/// The progression pack offered in the festival crate shop: a premium-currency pack of the
/// festival. An offer is available while the festival is active; once bought, it goes on cooldown
/// until the next daily reset.
/// </summary>
public static class FestivalProductProgression
{
	/// <summary>
	/// How the offered variant changed: the first offer, a bigger pack or a smaller one.
	/// </summary>
	public enum Delta
	{
		Demotion,
		Initial,
		Promotion,
	}

	#region Events

	public static event Action<Delta> on_festival_product_variant_changed_event;

	#endregion

	#region Properties

	/// <summary>
	/// The pack offered at the base price tier; Invalid when the festival has none.
	/// </summary>
	public static ProductIAPCurrencyPremium.Variant CurrentVariant
	{
		get
		{
			ProductIAPCurrencyPremium product = get_product_festival(ProductManager.get_price_tier(ProductTier.Zero));
			return product != null ? product.ProductVariant : ProductIAPCurrencyPremium.Variant.Invalid;
		}
	}

	public static bool IsAvailable
	{
		get { return ABVariables.SHOP_FESTIVAL_PROGRESSION_AVAILABLE.Value && !IsExpired && !IsOnCooldown && CurrentVariant != ProductIAPCurrencyPremium.Variant.Invalid; }
	}

	/// <summary>
	/// Offers end with the active festival.
	/// </summary>
	public static bool IsExpired
	{
		get { return FestivalManager.FeatureState != FeatureState.Active; }
	}

	/// <summary>
	/// A pack bought today is offered again after the daily reset.
	/// </summary>
	public static bool IsOnCooldown
	{
		get
		{
			ProductIAPCurrencyPremium product = get_product_festival(ProductManager.get_price_tier(ProductTier.Zero));
			return !IsExpired && product != null && product.LastPurchaseDate >= Main.Date.AddSeconds(Main.SecondsUntilMidnight - Main.SECONDS_IN_DAY);
		}
	}

	/// <summary>
	/// Seconds until the current offer ends.
	/// </summary>
	public static double SecondsRemaining
	{
		get { return FestivalManager.SecondsRemaining; }
	}

	/// <summary>
	/// Seconds until the next offer starts.
	/// </summary>
	public static double SecondsUntilAvailable
	{
		get { return IsOnCooldown ? Main.SecondsUntilMidnight : 0d; }
	}

	#endregion

	#region Methods

	/// <summary>
	/// The festival pack at the price tier, or at the next tier that has one; null when there is
	/// none.
	/// </summary>
	public static ProductIAPCurrencyPremium get_product_festival(PriceTier price_tier)
	{
		List<ProductIAPCurrencyPremium> products = new List<ProductIAPCurrencyPremium>(ProductManager.ProductsIAPCurrencyPremium);
		return ProductIAPCurrencyPremium.get_product(products.FindAll(x => x.IsFestival), price_tier);
	}

	#endregion
}
