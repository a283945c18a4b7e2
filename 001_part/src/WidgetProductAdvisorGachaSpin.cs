/// <summary>
/// Shows a spin of the advisor gacha.
/// </summary>
public class WidgetProductAdvisorGachaSpin : WidgetProductBase
{
	#region Properties

	public ProductAdvisorGachaSpin Product
	{
		get { return Data as ProductAdvisorGachaSpin; }
	}

	#endregion

	#region WidgetProductBase

	public override bool is_product_valid(ProductBase product)
	{
		return product is ProductAdvisorGachaSpin;
	}

	#endregion
}
