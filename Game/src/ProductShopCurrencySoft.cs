/// <summary>
/// A shop product that gives soft currency: its amount is that many seconds of the highest income
/// the active lineage has reached, counted as at least one a second.
/// </summary>
public class ProductShopCurrencySoft : ProductShop
{
	#region ProductShop

	public override double Amount
	{
		get { return base.Amount * System.Math.Max(1d, BuildingManager.MaxIncomePerSecond); }
	}

	public override PlayerResourceType PlayerResourceType
	{
		get { return KingdomManager.ActiveCurrencySoft; }
	}

	#endregion
}
