using System;

/// <summary>
/// An internal interstitial that shows one of the game's popups.
/// </summary>
public abstract class InternalInterstitialPopupBase : InternalInterstitial
{
	#region Properties

	public static double SecondsSinceLastShown
	{
		get { throw new NotImplementedException(); }
	}

	#endregion
}
