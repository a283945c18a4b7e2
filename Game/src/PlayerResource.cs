/*
 * Keeps one player resource's configured start amount, cap and daily limits, while its live
 * amounts live only in SaveSystem under keys built from the resource's name. change_amount is the
 * main path: it clamps the new total to between 0 and the cap, feeds the real applied change into
 * the since-prestige and daily counters, then raises one static event chosen by resource type.
 * patch_amount and reset_amount_daily write the saved amounts directly, without counters or
 * events.
 */
using System;
using UnityEngine;

/// <summary>
/// One currency, token or multiplier of the player: its start amount, its cap and its daily limits,
/// and the saved amounts.
/// </summary>
[Serializable]
public class PlayerResource
{
	public const PlayerResourceType DEFAULT_PLAYER_RESOURCE_TYPE_FESTIVAL = PlayerResourceType.CurrencyFestivalEaster;

	/// <summary>
	/// Each {0} is filled with Name, so every resource type reads and writes its own four save
	/// keys, and a different Name would read different saved values.
	/// </summary>
	const string SAVE_KEY_AMOUNT = "PlayerResource::{0}::Amount";
	const string SAVE_KEY_AMOUNT_SINCE_PRESTIGE = "PlayerResource::{0}::AmountSincePrestige";
	const string SAVE_KEY_AMOUNT_DAILY_LUCKY_EVENT = "PlayerResource::{0}::AmountDailyLuckyEvent";
	const string SAVE_KEY_AMOUNT_DAILY_TAP = "PlayerResource::{0}::AmountDailyTap";

	[SerializeField] PlayerResourceType m_player_resource_type = PlayerResourceType.Invalid;
	[SerializeField] double m_amount_start = 0d;
	/// <summary>
	/// 1e308 is close to the largest double, so a resource left at this default is in effect
	/// uncapped.
	/// </summary>
	[SerializeField] double m_amount_max = 1e308;
	/// <summary>
	/// A limit of 0 turns that daily limit off, because HasReachedDailyLimitLuckyEvent and
	/// HasReachedDailyLimitTap first require a limit above 0.
	/// </summary>
	[SerializeField] double m_limit_daily_lucky_event = 0d;
	[SerializeField] double m_limit_daily_tap = 0d;

	/// <summary>
	/// Null until get_save_key first builds the key, which is then cached here for later reads and
	/// writes.
	/// </summary>
	string m_key_amount = null;
	string m_key_amount_since_prestige = null;
	string m_key_amount_daily_lucky_event = null;
	string m_key_amount_daily_tap = null;

	/// <summary>
	/// These events are static and shared by every instance; the double handed to listeners is the
	/// clamped change actually applied, not the requested delta.
	/// </summary>
	public static event Action<PlayerResource, double, PlayerResourceSource> on_crate_key_changed_event;
	public static event Action<PlayerResource, double, PlayerResourceSource> on_currency_festival_changed_event;
	public static event Action<PlayerResource, double, PlayerResourceSource> on_currency_gold_empire_changed_event;
	public static event Action<PlayerResource, double, PlayerResourceSource> on_currency_premium_changed_event;
	public static event Action<PlayerResource, double, PlayerResourceSource> on_currency_prestige_changed_event;
	public static event Action<PlayerResource, double, PlayerResourceSource> on_currency_soft_changed_event;
	public static event Action<PlayerResource, double, PlayerResourceSource> on_income_multiplier_changed_event;
	public static event Action<PlayerResource, double, PlayerResourceSource> on_token_changed_event;
	public static event Action<PlayerResource, double, PlayerResourceSource> on_vip_changed_event;

	//
	// Properties
	//

	public PlayerResourceType PlayerResourceType { get { return m_player_resource_type; } }
	public double AmountStart { get { return m_amount_start; } }
	public double AmountMax { get { return m_amount_max; } }
	public double LimitDailyLuckyEvent { get { return m_limit_daily_lucky_event; } }
	public double LimitDailyTap { get { return m_limit_daily_tap; } }

	/// <summary>
	/// The amounts are read from the save and written to it each time, so a loaded state is the
	/// amounts at once.
	/// </summary>
	public double Amount {
		// m_amount_start is passed as the fallback for a missing saved amount; the three counters
		// below pass 0.
		get { return SaveSystem.get_double(get_save_key(ref m_key_amount, SAVE_KEY_AMOUNT), m_amount_start); }
		private set { SaveSystem.set_double(get_save_key(ref m_key_amount, SAVE_KEY_AMOUNT), value); }
	}

	public double AmountSincePrestige {
		get { return SaveSystem.get_double(get_save_key(ref m_key_amount_since_prestige, SAVE_KEY_AMOUNT_SINCE_PRESTIGE), 0d); }
		private set { SaveSystem.set_double(get_save_key(ref m_key_amount_since_prestige, SAVE_KEY_AMOUNT_SINCE_PRESTIGE), value); }
	}

	public double AmountDailyLuckyEvent {
		get { return SaveSystem.get_double(get_save_key(ref m_key_amount_daily_lucky_event, SAVE_KEY_AMOUNT_DAILY_LUCKY_EVENT), 0d); }
		private set { SaveSystem.set_double(get_save_key(ref m_key_amount_daily_lucky_event, SAVE_KEY_AMOUNT_DAILY_LUCKY_EVENT), value); }
	}

	public double AmountDailyTap {
		get { return SaveSystem.get_double(get_save_key(ref m_key_amount_daily_tap, SAVE_KEY_AMOUNT_DAILY_TAP), 0d); }
		private set { SaveSystem.set_double(get_save_key(ref m_key_amount_daily_tap, SAVE_KEY_AMOUNT_DAILY_TAP), value); }
	}

	public bool IsMaxed { get { return Amount >= m_amount_max; } }
	public bool HasReachedDailyLimitLuckyEvent { get { return m_limit_daily_lucky_event > 0d && AmountDailyLuckyEvent >= m_limit_daily_lucky_event; } }
	public bool HasReachedDailyLimitTap { get { return m_limit_daily_tap > 0d && AmountDailyTap >= m_limit_daily_tap; } }

	string Name { get { return EnumCache.PLAYER_RESOURCE_TYPE[m_player_resource_type]; } }

	//
	// Methods
	//

	/// <summary>
	/// Nothing to load: the amounts are the save's.
	/// </summary>
	public void setup() {
	}

	public void refresh() {
	}

	public bool has_amount(double quantity) {
		return Amount >= quantity;
	}

	/// <summary>
	/// Example with cap 100 and amount 90: a delta of +25 stores 100 and reports +10, and a delta
	/// of -200 stores 0 and reports -90.
	/// </summary>
	public void change_amount(double delta, PlayerResourceSource source) {
		var previous = Amount;
		Amount = Math.Min(Math.Max(Amount + delta, 0d), m_amount_max);
		// delta is overwritten with the applied change, so the counters and the event never see
		// more than was really added or removed.
		delta = Amount - previous;

		// A Prestige source clears the since-prestige counter whatever the sign of delta, and the
		// daily counters are left unchanged.
		if (source == PlayerResourceSource.Prestige) {
			AmountSincePrestige = 0d;
		} else if (delta > 0d) {
			AmountSincePrestige = Math.Min(AmountSincePrestige + delta, 1e308);
			if (source == PlayerResourceSource.Tap) AmountDailyTap += delta;
			if (source == PlayerResourceSource.LuckyEvent) AmountDailyLuckyEvent += delta;
		}

		// The event chosen by type is copied to a local before the null check, and nothing is
		// raised when it has no listeners or the type maps to none.
		var handler = get_changed_event();
		if (handler != null) {
			handler(this, delta, source);
		}
	}

	/// <summary>
	/// Sets the total directly, clamped the same way, without touching counters or raising an
	/// event.
	/// </summary>
	public void patch_amount(double amount) {
		Amount = Math.Min(Math.Max(amount, 0d), m_amount_max);
	}

	public void reset_amount_daily() {
		AmountDailyLuckyEvent = 0d;
		AmountDailyTap = 0d;
	}

	//
	// Private
	//

	string get_save_key(ref string key, string template) {
		// The first call formats the key and stores it through ref in the matching field; later
		// calls return the cached string.
		return key ?? (key = string.Format(template, Name));
	}

	/// <summary>
	/// Group checks run first, so a type matching one of them gets that group's event before the
	/// switch; VIP and VIPTime share one event, and any other type gets null.
	/// </summary>
	Action<PlayerResource, double, PlayerResourceSource> get_changed_event() {
		if (PlayerResourceManager.is_currency_soft(m_player_resource_type)) return on_currency_soft_changed_event;
		if (PlayerResourceManager.is_currency_prestige(m_player_resource_type)) return on_currency_prestige_changed_event;
		if (PlayerResourceManager.is_currency_festival(m_player_resource_type)) return on_currency_festival_changed_event;
		if (PlayerResourceManager.is_income_multiplier(m_player_resource_type)) return on_income_multiplier_changed_event;
		if (PlayerResourceManager.is_token(m_player_resource_type)) return on_token_changed_event;
		switch (m_player_resource_type) {
			case PlayerResourceType.CurrencyPremium: return on_currency_premium_changed_event;
			case PlayerResourceType.CurrencyGoldEmpire: return on_currency_gold_empire_changed_event;
			case PlayerResourceType.CrateKey: return on_crate_key_changed_event;
			case PlayerResourceType.VIP:
			case PlayerResourceType.VIPTime: return on_vip_changed_event;
		}
		return null;
	}
}
