/// <summary>
/// Shows a product that gives a player resource.
/// </summary>
public class WidgetProductPlayerResource : WidgetProductBase
{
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

	#endregion
}
