/// <summary>
/// A shop product that gives the prestige currency a prestige would give now, without the reset.
/// </summary>
public class ProductShopCurrencyPrestige : ProductShop
{
	#region Properties

	public double PreviousPurchaseAmount { get; private set; }

	#endregion

	#region ProductShop

	public override double Amount
	{
		get { return PlayerManager.get_potential_currency_prestige(LineageType); }
	}

	public override bool IsAvailable
	{
		get { return Amount > 0d; }
	}

	public override PlayerResourceType PlayerResourceType
	{
		get { return KingdomManager.ActiveCurrencyPrestige; }
	}

	public override void refresh()
	{
		base.refresh();
		m_price = new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, ABVariables.SHOP_PRESTIGE_COST.Value);
	}

	protected override void claim()
	{
		PreviousPurchaseAmount = Amount;
		PlayerResourceManager.add_amount(PlayerResourceType, PreviousPurchaseAmount, PlayerResourceSource.ProductShop);
	}

	#endregion
}
