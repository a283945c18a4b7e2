using System;
using System.Collections.Generic;

/// <summary>
/// The starter pack offer: which starter-pack product is offered and for how long. The offer opens
/// once, when the player first reaches the required level, and lasts until bought or run out.
/// </summary>
public static class StarterPack
{
	#region Constants

	private const double DURATION = 3 * Main.SECONDS_IN_DAY;

	private const string SAVE_KEY_TIME_END = "StarterPack::TimeEnd";

	#endregion

	#region Properties

	public static bool IsAvailable
	{
		get { return Product != null && Product.NumPurchases == 0 && PlayerManager.Level >= ABVariables.STARTER_PACK_REQUIRED_LEVEL.Value && SecondsRemaining > 0d; }
	}

	public static ProductIAPCurrencyPremium Product { get; private set; }

	public static ProductIAPCurrencyPremium.Variant ProductVariant
	{
		get { return Product != null ? Product.ProductVariant : ProductIAPCurrencyPremium.Variant.Invalid; }
	}

	public static double SecondsRemaining
	{
		get { return Math.Max(0d, TimeEnd - Main.CurrentTime); }
	}

	private static double TimeEnd
	{
		get { return SaveSystem.get_double(SAVE_KEY_TIME_END, 0.0); }
		set { SaveSystem.set_double(SAVE_KEY_TIME_END, value); }
	}

	#endregion

	#region Methods

	/// <summary>
	/// Picks the starter pack at the first product tier's price, and opens the offer when the player
	/// has reached the required level.
	/// </summary>
	public static void refresh_product()
	{
		List<ProductIAPCurrencyPremium> products = new List<ProductIAPCurrencyPremium>(Array.FindAll(ProductManager.ProductsIAPCurrencyPremium, x => x.IsStarterPack));
		Product = ProductIAPCurrencyPremium.get_product(products, ProductManager.get_price_tier(ProductTier.Zero));
		if (Product == null)
		{
			return;
		}

		if (TimeEnd == 0d && PlayerManager.Level >= ABVariables.STARTER_PACK_REQUIRED_LEVEL.Value)
		{
			TimeEnd = Main.CurrentTime + DURATION;
		}
		Product.IsAvailable = IsAvailable;
	}

	#endregion
}
