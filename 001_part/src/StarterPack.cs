using System;

/// <summary>
/// The starter pack offer: which starter-pack product is offered and for how long.
/// </summary>
public static class StarterPack
{
	#region Properties

	public static bool IsAvailable
	{
		get { throw new NotImplementedException(); }
	}

	public static ProductIAPCurrencyPremium Product { get; private set; }

	public static ProductIAPCurrencyPremium.Variant ProductVariant
	{
		get { return Product != null ? Product.ProductVariant : ProductIAPCurrencyPremium.Variant.Invalid; }
	}

	public static double SecondsRemaining
	{
		get { throw new NotImplementedException(); }
	}

	#endregion

	#region Methods

	public static void refresh_product()
	{
		throw new NotImplementedException();
	}

	#endregion
}
