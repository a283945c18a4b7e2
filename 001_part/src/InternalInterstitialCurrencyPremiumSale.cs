using System;

/// <summary>
/// Offers the premium currency sale: showing it starts a day-long sale, and the next one waits a
/// week.
/// </summary>
public class InternalInterstitialCurrencyPremiumSale : InternalInterstitialPopupBase
{
	#region Constants

	private const string SAVE_KEY_TIME_CAN_SHOW = "InternalInterstitialCurrencyPremiumSale::TimeCanShow";

	#endregion

	#region Properties

	public static double SecondsUntilCanShow
	{
		get { return Math.Max(0d, TimeCanShow - Main.CurrentTime); }
	}

	private static double TimeCanShow
	{
		get { return SaveSystem.get_double(SAVE_KEY_TIME_CAN_SHOW, 0.0); }
		set { SaveSystem.set_double(SAVE_KEY_TIME_CAN_SHOW, value); }
	}

	#endregion

	#region InternalInterstitialPopupBase

	protected override bool can_show()
	{
		return !CurrencyPremiumSale.IsAvailable && SecondsUntilCanShow <= 0d && base.can_show();
	}

	protected override void show_popup()
	{
		CurrencyPremiumSale.start(Main.SECONDS_IN_DAY);
		TimeCanShow = Main.CurrentTime + Main.SECONDS_IN_WEEK;
		PopupManager.show<PopupCurrencyPremium>(UIShowSource.InternalInterstitial);
	}

	#endregion
}
