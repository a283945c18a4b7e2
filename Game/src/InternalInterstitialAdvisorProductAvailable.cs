/// <summary>
/// Offers the advisor product of the day, once a day while one is available.
/// </summary>
public class InternalInterstitialAdvisorProductAvailable : InternalInterstitialPopupTimed<InternalInterstitialAdvisorProductAvailable>
{
	#region InternalInterstitialPopupTimed

	protected override bool can_show()
	{
		return ProductManager.get_available_products_shop().Exists(x => x is ProductShopAdvisor) && base.can_show();
	}

	/// <summary>
	/// The next offer waits for the next daily reset, when the advisor products change.
	/// </summary>
	protected override void show_popup()
	{
		TimeCanShow = Main.Midnight;
		ProductShopAdvisor product = ProductManager.get_available_products_shop().Find(x => x is ProductShopAdvisor) as ProductShopAdvisor;
		PopupManager.show<PopupAdvisorProductAvailable>(product.Advisor, UIShowSource.InternalInterstitial);
	}

	#endregion
}
