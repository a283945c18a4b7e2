using System;

/// <summary>
/// The premium currency subscription: premium currency collected once a day while it runs.
/// </summary>
public static class CurrencyPremiumSubscription
{
	#region Constants

	private const int DURATION_DAYS = 30;

	private const string SAVE_KEY_COLLECTED_DAYS = "CurrencyPremiumSubscription::CollectedDays";
	private const string SAVE_KEY_TIME_END = "CurrencyPremiumSubscription::TimeEnd";

	#endregion

	#region Properties

	public static int CollectedDays
	{
		get { return SaveSystem.get_int(SAVE_KEY_COLLECTED_DAYS, 0); }
		private set { SaveSystem.set_int(SAVE_KEY_COLLECTED_DAYS, value); }
	}

	public static int DaysRemaining
	{
		get { return (int)Math.Ceiling(SecondsRemaining / Main.SECONDS_IN_DAY); }
	}

	public static double SecondsRemaining
	{
		get { return Math.Max(0d, TimeEnd - Main.CurrentTime); }
	}

	private static double TimeEnd
	{
		get { return SaveSystem.get_double(SAVE_KEY_TIME_END, 0.0); }
		set { SaveSystem.set_double(SAVE_KEY_TIME_END, value); }
	}

	#endregion

	#region Methods

	/// <summary>
	/// A purchase runs the subscription for thirty days from now, with no day collected yet.
	/// </summary>
	public static void start()
	{
		TimeEnd = Main.CurrentTime + DURATION_DAYS * Main.SECONDS_IN_DAY;
		CollectedDays = 0;
	}

	#endregion
}
