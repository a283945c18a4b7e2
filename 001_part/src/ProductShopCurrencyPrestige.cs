/// <summary>
/// A shop product that gives prestige currency.
/// </summary>
public class ProductShopCurrencyPrestige : ProductShop
{
	#region Properties

	public double PreviousPurchaseAmount { get; private set; }

	#endregion
}
