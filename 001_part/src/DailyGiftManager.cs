using System;

public class DailyGiftManager : MonoBehaviourSingleton<DailyGiftManager>
{
	// SAVE KEYS.
	private const string SAVE_KEY_CONSECUTIVE_DAYS = "DailyGiftManager::ConsecutiveDays";
	private const string SAVE_KEY_DATE_GIFT_READY  = "DailyGiftManager::DateGiftReady";

	// EVENTS.
	public static event Action<RewardBase> on_daily_gift_collected_event;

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
	public static double SecondsUntilGiftExpires { get { throw new NotImplementedException(); } }

	public static int get_day(int day_number)
	{
		throw new NotImplementedException();
	}

	public static TierType get_tier_type(int day_number)
	{
		throw new NotImplementedException();
	}

	public static void on_reward_collected(RewardPlayerResource reward)
	{
		throw new NotImplementedException();
	}
}
