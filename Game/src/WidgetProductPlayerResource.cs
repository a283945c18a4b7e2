using UnityEngine;

/// <summary>
/// Shows a product that gives a player resource, with its price.
/// </summary>
public class WidgetProductPlayerResource : WidgetProductBase
{
	#region Serialized

	[SerializeField] private UILabel m_label_price;

	#endregion

	#region Properties

	public ProductStandardPlayerResource Product
	{
		get { return Data as ProductStandardPlayerResource; }
	}

	#endregion

	#region WidgetProductBase

	public override bool is_product_valid(ProductBase product)
	{
		return product is ProductStandardPlayerResource;
	}

	public override void refresh()
	{
		base.refresh();
		if (Product != null)
		{
			UIHelper.set_value(m_label_price, Product.Price);
		}
	}

	#endregion
}
