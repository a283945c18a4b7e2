/// <summary>
/// Offers the next midas tap tier, at most once a day while a tier is left to buy.
/// </summary>
public class InternalInterstitialMidasTap : InternalInterstitialPopupTimed<InternalInterstitialMidasTap>
{
	#region InternalInterstitialPopupTimed

	protected override bool can_show()
	{
		return TapManager.MidasTierCurrent < TapManager.MidasTierMax && base.can_show();
	}

	protected override void show_popup()
	{
		TimeCanShow = Main.CurrentTime + Main.SECONDS_IN_DAY;
		PopupManager.show<PopupMidasTap>(UIShowSource.InternalInterstitial);
	}

	#endregion
}
