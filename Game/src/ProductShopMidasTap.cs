/// <summary>
/// A shop product that raises the midas tap tier of the active lineage, priced by the next tier.
/// </summary>
public class ProductShopMidasTap : ProductShop
{
	#region ProductShop

	public override double Amount
	{
		get { return TapManager.MidasTapCoefficientNext; }
	}

	public override bool IsAvailable
	{
		get { return TapManager.MidasTierCurrent < TapManager.MidasTierMax; }
	}

	public override void refresh()
	{
		base.refresh();
		m_price = new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, TapManager.get_midas_tap_price(TapManager.MidasTierNext));
	}

	protected override void claim()
	{
		TapManager.increment_midas_tier(LineageType);
		refresh();
	}

	#endregion
}
