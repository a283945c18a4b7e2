using System;
using UnityEngine;

/// <summary>
/// Shows a real-money product with its store price.
/// </summary>
public class WidgetProductIAP : WidgetProductBase
{
	#region Events

	public static event Action<WidgetProductIAP> on_purchase_click_event;

	#endregion

	#region Serialized

	[SerializeField] protected UILabel m_label_price;

	#endregion

	#region Properties

	public ProductIAP Product
	{
		get { return Data as ProductIAP; }
	}

	public UIShowSource UIShowSource { get; private set; }

	#endregion

	#region WidgetProductBase

	public override bool is_product_valid(ProductBase product)
	{
		return product is ProductIAP;
	}

	public override void on_purchase_click()
	{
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
