/*
 * Keeps one saved end time for a premium currency sale, which runs while the current time is
 * before it.
 */
using System;

/// <summary>
/// A timed sale on premium currency products.
/// </summary>
public static class CurrencyPremiumSale
{
	#region Constants

	private const string SAVE_KEY_TIME_END = "CurrencyPremiumSale::TimeEnd";

	#endregion

	#region Properties

	public static bool IsAvailable
	{
		get { return SecondsRemaining > 0d; }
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

	public static void start(double seconds)
	{
		// Restarts from now instead of extending, so start(0) ends the sale at once.
		TimeEnd = Main.CurrentTime + seconds;
	}

	#endregion
}
