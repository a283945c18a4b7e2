/// <summary>
/// The sale on advisor gacha spins: the spins' own sale windows and percentages, taken together.
/// </summary>
public static class AdvisorGachaSale
{
	public const string SAVE_KEY_SALE_SEEN = "AdvisorGachaSale::SaleSeen";

	public static double SecondsRemaining
	{
		get
		{
			double seconds = 0d;
			ProductAdvisorGachaSpin[] products = ProductManager.ProductsAdvisorGachaSpin;
			for (int i = 0; i < products.Length; ++i)
			{
				seconds = System.Math.Max(seconds, products[i].SaleSecondsRemaining);
			}
			return seconds;
		}
	}

	public static double get_max_percent_off()
	{
		double percent_off = 0d;
		ProductAdvisorGachaSpin[] products = ProductManager.ProductsAdvisorGachaSpin;
		for (int i = 0; i < products.Length; ++i)
		{
			percent_off = System.Math.Max(percent_off, products[i].SalePercentOff);
		}
		return percent_off;
	}
}
