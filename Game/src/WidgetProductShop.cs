/*
 * Fills a shop product's amount and price labels after the base widget sets its name and
 * visibility.
 */
using UnityEngine;

/// <summary>
/// Shows a shop product with its amount and price.
/// </summary>
public class WidgetProductShop : WidgetProductBase
{
	#region Serialized

	[SerializeField] private UILabel m_label_amount;
	[SerializeField] private UILabel m_label_price;

	#endregion

	#region Properties

	public ProductShop Product
	{
		get { return Data as ProductShop; }
	}

	#endregion

	#region WidgetProductBase

	public override bool is_product_valid(ProductBase product)
	{
		return product is ProductShop;
	}

	public override void refresh()
	{
		base.refresh();
		if (Product == null)
		{
			return;
		}

		// A product tied to a resource type shows its amount formatted as that resource; any other
		// shows a plain count, e.g. Amount 5 shows as "5x".
		if (Product.PlayerResourceType != PlayerResourceType.Invalid)
		{
			UIHelper.set_value(m_label_amount, Product.PlayerResourceType, Product.Amount);
		}
		else
		{
			UIHelper.set_value(m_label_amount, string.Format("{0}x", Product.Amount));
		}
		UIHelper.set_value(m_label_price, Product.Price);
	}

	#endregion
}
