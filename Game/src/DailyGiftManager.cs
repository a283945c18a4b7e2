using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Times the daily gift: the gift is ready DAILY_GIFT_COOLDOWN seconds after the last one was
/// collected, and collecting it within one more cooldown keeps the streak of consecutive days.
/// </summary>
public class DailyGiftManager : MonoBehaviourSingleton<DailyGiftManager>
{
	// SAVE KEYS.
	private const string SAVE_KEY_CONSECUTIVE_DAYS = "DailyGiftManager::ConsecutiveDays";
	private const string SAVE_KEY_DATE_GIFT_READY  = "DailyGiftManager::DateGiftReady";

	// EVENTS.
	public static event Action<RewardBase> on_daily_gift_collected_event;

	// VARIABLES.
	private static Coroutine s_coroutine_gift_ready = null;

	// PROPERTIES.
	public static int ConsecutiveDays
	{
		get { return SaveSystem.get_int(SAVE_KEY_CONSECUTIVE_DAYS, 0); }
		private set { SaveSystem.set_int(SAVE_KEY_CONSECUTIVE_DAYS, value); }
	}
	public static DateTime DateGiftReady
	{
		get { return SaveSystem.get_date(SAVE_KEY_DATE_GIFT_READY, Main.DEFAULT_DATE); }
		set { SaveSystem.set_date(SAVE_KEY_DATE_GIFT_READY, value); }
	}
	public static double SecondsUntilGiftReady   { get { return Math.Max(0, (DateGiftReady - Main.Date).TotalSeconds); } }
	public static double SecondsUntilGiftExpires { get { return Math.Max(0, (DateGiftReady.AddSeconds(ABVariables.DAILY_GIFT_COOLDOWN.Value) - Main.Date).TotalSeconds); } }

	#region Methods
	public static void setup()
	{
		Main.on_game_unpause_event -= start_timer;
		Main.on_game_unpause_event += start_timer;
		start_timer();
	}

	/// <summary>
	/// The day of the streak that the gift with this zero-based number falls on, counted from 1.
	/// </summary>
	public static int get_day(int day_number)
	{
		return day_number + 1;
	}

	/// <summary>
	/// Every daily gift is a bronze-tier reward, whatever its day.
	/// </summary>
	public static TierType get_tier_type(int day_number)
	{
		return TierType.Bronze;
	}

	/// <summary>
	/// Records the collected gift: the streak grows while the gift had not expired, and the next
	/// gift is a cooldown away.
	/// </summary>
	public static void on_reward_collected(RewardPlayerResource reward)
	{
		if (reward == null)
		{ return; }
		ConsecutiveDays = (SecondsUntilGiftExpires > 0) ? ConsecutiveDays + 1 : 1;
		DateGiftReady = Main.Date.AddSeconds(ABVariables.DAILY_GIFT_COOLDOWN.Value);
		start_timer();

		if (on_daily_gift_collected_event != null)
		{ on_daily_gift_collected_event(reward); }
	}

	static void start_timer()
	{ start_coroutine(gift_ready_coroutine(), ref s_coroutine_gift_ready); }

	/// <summary>
	/// Waits until the gift is ready, then shows it once the game is free.
	/// </summary>
	static IEnumerator gift_ready_coroutine()
	{
		while (SecondsUntilGiftReady > 0)
		{ yield return new WaitForSeconds((float)SecondsUntilGiftReady); }

		PopupDailyGift.Pending = true;
		while (PopupDailyGift.Pending)
		{
			yield return GameHelperTycoon.WAIT_FOR_SECOND;
			if (Main.IsGameInitialized)
			{ PopupDailyGift.show_if_pending(); }
		}
	}
	#endregion
}
