using UnityEngine;

/// <summary>
/// Shows a spin of the advisor gacha and its price (free, a token or premium currency), worked out
/// again before it is shown or bought.
/// </summary>
public class WidgetProductAdvisorGachaSpin : WidgetProductBase
{
	#region Serialized

	[SerializeField] private UILabel m_label_price;

	#endregion

	#region Properties

	public ProductAdvisorGachaSpin Product
	{
		get { return Data as ProductAdvisorGachaSpin; }
	}

	protected override ProductSource ProductSource
	{
		get { return ProductSource.Gacha; }
	}

	#endregion

	#region WidgetProductBase

	public override bool is_product_valid(ProductBase product)
	{
		return product is ProductAdvisorGachaSpin;
	}

	public override void refresh()
	{
		if (Product != null)
		{
			Product.refresh();
			if (Product.Price.Amount > 0d)
			{
				UIHelper.set_value(m_label_price, Product.Price);
			}
			else
			{
				UIHelper.set_loc(m_label_price, "LABEL_FREE");
			}
		}
		base.refresh();
	}

	public override void on_purchase_click()
	{
		if (Product != null)
		{
			Product.refresh();
		}
		base.on_purchase_click();
		// The popup stays under the spin screen: the next spin's price shows when it is back.
		refresh();
	}

	#endregion
}
