using UnityEngine;

/// <summary>
/// Handels functionality for a starter pack widget.
/// </summary>
public class WidgetProductStarterPack : WidgetProductIAP
{
	/// <summary>
	/// Shown only when a price string exists, see set_price_text.
	/// </summary>
	[SerializeField]
	private GameObject m_speech_bubble;

	[SerializeField]
	private UILabel m_label_price_bubble;

	/// <summary>
	/// Slot 0 takes the premium currency widget; slot i + 1 takes power up i, so it needs one more
	/// entry than the power up count.
	/// </summary>
	[SerializeField]
	private Transform[] m_widgets_attach;

	/// <summary>
	/// Indexed in step with m_widgets_attach.
	/// </summary>
	[SerializeField]
	private UILabel[] m_labels_amount;

	#region WidgetProduct

	/// <summary>
	/// Hides the whole tile instead of showing a partial bundle when the product, its gift, or any
	/// power up product is missing.
	/// </summary>
	public override void refresh()
	{
		// If product is not valid, disable gameobject
		if (Product == null || Product.Gifts.Length == 0)
		{
			NGUITools.SetActive(this.gameObject, false);
			return;
		}

		// First gift contains the power ups
		GiftWithPurchase gift = Product.Gifts[0];

		// Set premium widget and amount
		ResourceID widget_id_premium = null;
		// Premium total is the gift's premium plus the product's own amount, e.g. 100 + 400 shows
		// 500.
		int amount_premium = gift.get_amount(PlayerResourceType.CurrencyPremium) + Product.Amount;

		// Go throuh lookup and set widget id accordingly
		for (int i = 0; i < MonoBehaviourSingleton<ProductManager>.Instance.ProductsIAPCurrencyPremium.Length; ++i)
		{
			// Keeps the last tier whose Amount is reached, so with tiers 100, 500, 1200 in
			// ascending order a total of 500 picks the 500 icon; below the first tier the id stays
			// null.
			if (amount_premium >= MonoBehaviourSingleton<ProductManager>.Instance.ProductsIAPCurrencyPremium[i].Amount)
			{
				widget_id_premium = MonoBehaviourSingleton<ProductManager>.Instance.ProductsIAPCurrencyPremium[i].WidgetID;
			}
		}

		// Attach widgets
		UIHelper.attach_widget(widget_id_premium, m_widgets_attach[0]);
		// N0 adds group separators and no decimals, e.g. 1,200.
		m_labels_amount[0].text = amount_premium.ToString("N0");

		// Iterate through all power ups
		var power_ups = gift.PowerUps;

		// More power ups than m_widgets_attach.Length - 1 would index past the arrays.
		for (int i = 0; i < power_ups.Count; ++i)
		{
			// Get product
			ProductStandardPlayerResource product = MonoBehaviourSingleton<ProductManager>.Instance.get_product(power_ups[i].PlayerResourceType, ProductStandardPlayerResource.Variant.One);

			// Check if product is valid
			if (product == null)
			{
				NGUITools.SetActive(this.gameObject, false);
				return;
			}

			// Attach widgets
			UIHelper.attach_widget(product.WidgetID, m_widgets_attach[i + 1]);
			// Early returns above skip base.refresh, so a hidden tile is not refreshed further.
			m_labels_amount[i + 1].text = power_ups[i].ChangeAmount.ToString("N0");
		}
		
		// Call base to ensure everything gets called
		base.refresh();
	}

	/// <summary>
	/// Sets the price text.
	/// </summary>
	protected override void set_price_text()
	{
		// Call base
		base.set_price_text();

		// Set bubble price
		m_label_price_bubble.text = m_label_price.text;

		// Enable / disable speech bubble
		NGUITools.SetActive(m_speech_bubble, !string.IsNullOrEmpty(m_label_price.text));
	}

	#endregion
}
