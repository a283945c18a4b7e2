/// <summary>
/// Asks the player to rate the game.
/// </summary>
public class InternalInterstitialRateUs : InternalInterstitialPopupBase
{
	#region Properties

	public static string LastPlacementAlias { get; private set; }

	#endregion
}
