/// <summary>
/// Offers the premium currency sale: showing it starts a day-long sale, and the next one waits a
/// week.
/// </summary>
public class InternalInterstitialCurrencyPremiumSale : InternalInterstitialPopupTimed<InternalInterstitialCurrencyPremiumSale>
{
	#region InternalInterstitialPopupTimed

	protected override bool can_show()
	{
		return !CurrencyPremiumSale.IsAvailable && base.can_show();
	}

	protected override void show_popup()
	{
		CurrencyPremiumSale.start(Main.SECONDS_IN_DAY);
		TimeCanShow = Main.CurrentTime + Main.SECONDS_IN_WEEK;
		PopupManager.show<PopupCurrencyPremium>(UIShowSource.InternalInterstitial);
	}

	#endregion
}
