/// <summary>
/// Shows a shop product.
/// </summary>
public class WidgetProductShop : WidgetProductBase
{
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

	#endregion
}
