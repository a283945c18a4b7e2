/// <summary>
/// A shop product that raises the income multiplier of the active lineage.
/// </summary>
public class ProductShopIncomeMultiplier : ProductShop
{
	#region ProductShop

	public override PlayerResourceType PlayerResourceType
	{
		get { return KingdomManager.ActiveIncomeMultipler; }
	}

	#endregion
}
