using System;

/// <summary>
/// Offers the next midas tap tier.
/// </summary>
public class InternalInterstitialMidasTap : InternalInterstitialPopupBase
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
