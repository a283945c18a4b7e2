using System;

/// <summary>
/// Offers the advisor product of the day.
/// </summary>
public class InternalInterstitialAdvisorProductAvailable : InternalInterstitialPopupBase
{
	#region Properties

	public static double SecondsUntilCanShow
	{
		get { throw new NotImplementedException(); }
	}

	public static double TimeCanShow
	{
		get { throw new NotImplementedException(); }
	}

	#endregion
}
