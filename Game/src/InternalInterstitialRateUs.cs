/// <summary>
/// Asks the player to rate the game.
/// </summary>
public class InternalInterstitialRateUs : InternalInterstitialPopupBase
{
	#region Properties

	/// <summary>
	/// Set before base.on_show opens the popup, so the alias is already current while the popup
	/// shows.
	/// </summary>
	public static string LastPlacementAlias { get; private set; }

	#endregion

	#region InternalInterstitialPopupBase

	/// <summary>
	/// Runs only after can_show passed the shared popup cooldown; base stamps TimeLastShown, then
	/// calls show_popup.
	/// </summary>
	protected override void on_show(string placement_alias)
	{
		LastPlacementAlias = placement_alias;
		base.on_show(placement_alias);
	}

	protected override void show_popup()
	{
		PopupManager.show<PopupRateUs>(UIShowSource.InternalInterstitial);
	}

	#endregion
}
