/// <summary>
/// Offers the starter pack, at most once a day while its offer runs.
/// </summary>
public class InternalInterstitialStarterPack : InternalInterstitialPopupTimed<InternalInterstitialStarterPack>
{
	#region InternalInterstitialPopupTimed

	protected override bool can_show()
	{
		return StarterPack.IsAvailable && base.can_show();
	}

	protected override void show_popup()
	{
		TimeCanShow = Main.CurrentTime + Main.SECONDS_IN_DAY;
		PopupManager.show<PopupStarterPack>(UIShowSource.InternalInterstitial);
	}

	#endregion
}
