/// <summary>
/// Shows a festival crate.
/// </summary>
public class WidgetProductFestivalCrate : WidgetProductBase
{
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

	#endregion
}
