/// <summary>
/// A shop product that gives one advisor, offered daily.
/// </summary>
public class ProductShopAdvisor : ProductShop
{
	#region Properties

	public AdvisorBase Advisor { get; private set; }

	public int DailyCounter { get; private set; }

	#endregion
}
