using System;

/// <summary>
/// Offers the premium currency sale.
/// </summary>
public class InternalInterstitialCurrencyPremiumSale : InternalInterstitialPopupBase
{
	#region Properties

	public static double SecondsUntilCanShow
	{
		get { throw new NotImplementedException(); }
	}

	#endregion
}
