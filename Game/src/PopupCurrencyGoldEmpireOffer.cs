/*
 * Fills the product popup with the gold-empire currency product for each listed variant,
 * refreshing each product before it is added.
 */
using System.Collections.Generic;

/// <summary>
/// Offers gold-empire currency for soft or premium currency.
/// </summary>
public class PopupCurrencyGoldEmpireOffer : PopupProducts
{
	#region Constants

	/// <summary>
	/// Awake creates one widget for each of these three variants, even if fetch_products later
	/// finds fewer products.
	/// </summary>
	private static readonly ProductStandardPlayerResource.Variant[] VARIANTS =
	{
		ProductStandardPlayerResource.Variant.GoldEmpireSoft,
		ProductStandardPlayerResource.Variant.GoldEmpirePremiumOne,
		ProductStandardPlayerResource.Variant.GoldEmpirePremiumTwo,
	};

	#endregion

	#region Properties

	public static ProductIAPCurrencyPremium.Variant ProductVariant { get; private set; } = ProductIAPCurrencyPremium.Variant.Invalid;

	#endregion

	#region PopupProducts

	protected override void fetch_products()
	{
		List<ProductBase> products = new List<ProductBase>(VARIANTS.Length);
		for (int i = 0; i < VARIANTS.Length; i++)
		{
			ProductStandardPlayerResource product = ProductManager.get_product(PlayerResourceType.CurrencyGoldEmpire, VARIANTS[i]);
			// Variants that have no product are skipped, so m_products can hold fewer entries than
			// VARIANTS.
			if (product == null)
				continue;

			product.refresh();
			products.Add(product);
		}

		m_products = products.ToArray();
	}

	protected override void Awake()
	{
		base.Awake();
		create_widgets_product<WidgetProductPlayerResource>(VARIANTS.Length);
	}

	#endregion
}
