using System;

/// <summary>
/// A popup interstitial that, once shown, waits until a time it sets before it can show again. The
/// time is kept in the save under the class's name.
/// </summary>
public abstract class InternalInterstitialPopupTimed<T> : InternalInterstitialPopupBase where T : InternalInterstitialPopupTimed<T>
{
	#region Constants

	private static readonly string SAVE_KEY_TIME_CAN_SHOW = typeof(T).Name + "::TimeCanShow";

	#endregion

	#region Properties

	public static double SecondsUntilCanShow
	{
		get { return Math.Max(0d, TimeCanShow - Main.CurrentTime); }
	}

	public static double TimeCanShow
	{
		get { return SaveSystem.get_double(SAVE_KEY_TIME_CAN_SHOW, 0.0); }
		protected set { SaveSystem.set_double(SAVE_KEY_TIME_CAN_SHOW, value); }
	}

	#endregion

	#region InternalInterstitialPopupBase

	protected override bool can_show()
	{
		return SecondsUntilCanShow <= 0d && base.can_show();
	}

	#endregion
}
