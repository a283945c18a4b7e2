using System;

/// <summary>
/// Offers the advisor product of the day, once a day while one is available.
/// </summary>
public class InternalInterstitialAdvisorProductAvailable : InternalInterstitialPopupBase
{
	#region Constants

	private const string SAVE_KEY_TIME_CAN_SHOW = "InternalInterstitialAdvisorProductAvailable::TimeCanShow";

	#endregion

	#region Properties

	public static double SecondsUntilCanShow
	{
		get { return Math.Max(0d, TimeCanShow - Main.CurrentTime); }
	}

	public static double TimeCanShow
	{
		get { return SaveSystem.get_double(SAVE_KEY_TIME_CAN_SHOW, 0.0); }
		private set { SaveSystem.set_double(SAVE_KEY_TIME_CAN_SHOW, value); }
	}

	#endregion

	#region InternalInterstitialPopupBase

	protected override bool can_show()
	{
		return SecondsUntilCanShow <= 0d && ProductManager.get_available_products_shop().Exists(x => x is ProductShopAdvisor) && base.can_show();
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
