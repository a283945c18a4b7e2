using System;

/// <summary>
/// An internal interstitial that shows one of the game's popups. The popup interstitials share one
/// cooldown, the external interstitials' base cooldown since the last of them showed.
/// </summary>
public abstract class InternalInterstitialPopupBase : InternalInterstitial
{
	#region Constants

	private const string SAVE_KEY_TIME_LAST_SHOWN = "InternalInterstitialPopupBase::TimeLastShown";

	#endregion

	#region Properties

	public static double SecondsSinceLastShown
	{
		get { return Math.Max(0d, Main.CurrentTime - TimeLastShown); }
	}

	private static double TimeLastShown
	{
		get { return SaveSystem.get_double(SAVE_KEY_TIME_LAST_SHOWN, 0.0); }
		set { SaveSystem.set_double(SAVE_KEY_TIME_LAST_SHOWN, value); }
	}

	#endregion

	#region InternalInterstitial

	protected override bool can_show()
	{
		return SecondsSinceLastShown >= ABVariables.INTERSTITIALS_COOLDOWN_EXTERNAL.Value;
	}

	protected override void on_show(string placement_alias)
	{
		TimeLastShown = Main.CurrentTime;
		show_popup();
	}

	protected abstract void show_popup();

	#endregion
}
