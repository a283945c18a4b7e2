using System;

/// <summary>
/// Offers gold-empire currency for premium currency, and a gold-empire pack.
/// </summary>
public class PopupCurrencyGoldEmpireOffer : PopupProducts
{
	#region Properties

	public static ProductIAPCurrencyPremium.Variant ProductVariant { get; private set; } = ProductIAPCurrencyPremium.Variant.Invalid;

	#endregion

	#region PopupProducts

	protected override void fetch_products()
	{
		throw new NotImplementedException();
	}

	#endregion
}
