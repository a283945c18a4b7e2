using System;

/// <summary>
/// Offers the starter pack.
/// </summary>
public class InternalInterstitialStarterPack : InternalInterstitialPopupBase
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
