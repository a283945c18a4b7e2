using System;
using UnityEngine;

/// <summary>
/// Shows a real-money product with its premium currency and its store price.
/// </summary>
public class WidgetProductIAP : WidgetProductBase
{
	#region Events

	public static event Action<WidgetProductIAP> on_purchase_click_event;

	#endregion

	#region Serialized

	[SerializeField] protected UILabel m_label_price;
	[SerializeField] protected UILabel m_label_amount;

	#endregion

	#region Properties

	public ProductIAP Product
	{
		get { return Data as ProductIAP; }
	}

	public UIShowSource UIShowSource { get; private set; }

	protected override ProductSource ProductSource
	{
		get { return ProductSource.IAP; }
	}

	#endregion

	#region WidgetProductBase

	public override bool is_product_valid(ProductBase product)
	{
		return product is ProductIAP;
	}

	public override void refresh()
	{
		base.refresh();
		if (Product == null)
		{
			return;
		}

		set_price_text();
		// A pack of other resources (the fortune wheel's tokens) is named by its view, not in premium currency.
		double amount = Product.get_amount(PlayerResourceType.CurrencyPremium, false, true);
		NGUITools.SetActive(m_label_amount.gameObject, amount > 0d);
		UIHelper.set_value(m_label_amount, PlayerResourceType.CurrencyPremium, amount);
	}

	/// <summary>
	/// The click is reported with the show source of the view that holds the widget.
	/// </summary>
	public override void on_purchase_click()
	{
		UIBase owner = GetComponentInParent<UIBase>();
		UIShowSource = owner != null ? owner.ShowSource : UIShowSource.Untracked;

		if (on_purchase_click_event != null)
			on_purchase_click_event(this);

		base.on_purchase_click();
	}

	#endregion

	#region Methods

	protected virtual void set_price_text()
	{
		m_label_price.text = Product != null ? Product.DisplayPrice : string.Empty;
	}

	#endregion
}
