using UnityEngine;

/// <summary>
/// Shows a festival crate with its price.
/// </summary>
public class WidgetProductFestivalCrate : WidgetProductBase
{
	#region Serialized

	[SerializeField] private UILabel m_label_price;

	#endregion

	#region Properties

	public ProductFestivalCrate Product
	{
		get { return Data as ProductFestivalCrate; }
	}

	#endregion

	#region WidgetProductBase

	public override bool is_product_valid(ProductBase product)
	{
		return product is ProductFestivalCrate;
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
