/*
 * Shows only the available subscription products, while Awake creates one widget for every
 * subscription product, so there are never fewer widgets than shown products.
 */
using System;

/// <summary>
/// Offers the premium currency subscription.
/// </summary>
public class PopupCurrencyPremiumSubscriptionOffer : PopupProducts
{
	#region PopupProducts

	protected override void fetch_products()
	{
		m_products = Array.FindAll(ProductManager.ProductsIAPSubscription, x => x.IsAvailable);
	}

	#endregion

	protected override void Awake()
	{
		base.Awake();
		create_widgets_product<WidgetProductIAP>(ProductManager.ProductsIAPSubscription.Length);
	}
}
