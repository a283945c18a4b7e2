using System;

/// <summary>
/// Offers the starter pack, at most once a day while its offer runs.
/// </summary>
public class InternalInterstitialStarterPack : InternalInterstitialPopupBase
{
	#region Constants

	private const string SAVE_KEY_TIME_CAN_SHOW = "InternalInterstitialStarterPack::TimeCanShow";

	#endregion

	#region Properties

	public static double SecondsUntilCanShow
	{
		get { return Math.Max(0d, TimeCanShow - Main.CurrentTime); }
	}

	public static double TimeCanShow
	{
		get { return SaveSystem.get_double(SAVE_KEY_TIME_CAN_SHOW, 0.0); }
		private set { SaveSystem.set_double(SAVE_KEY_TIME_CAN_SHOW, value); }
	}

	#endregion

	#region InternalInterstitialPopupBase

	protected override bool can_show()
	{
		return StarterPack.IsAvailable && SecondsUntilCanShow <= 0d && base.can_show();
	}

	protected override void show_popup()
	{
		TimeCanShow = Main.CurrentTime + Main.SECONDS_IN_DAY;
		PopupManager.show<PopupStarterPack>(UIShowSource.InternalInterstitial);
	}

	#endregion
}
