using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Offers lucky events from time to time; an accepted event pays out at once or runs as a timed
/// effect.
/// </summary>
public class LuckyEventManager : MonoBehaviourSingleton<LuckyEventManager> {
	const string SAVE_KEY_TIME_NEXT_EVENT = "LuckyEventManager::TimeNextEvent";
	const string SAVE_KEY_TIME_INCENT_AVAILABLE = "LuckyEventManager::TimeIncentAvailable";

	/// <summary>
	/// While the map is busy (a popup, a tutorial, another screen) an event due waits this many
	/// seconds and tries again.
	/// </summary>
	const float RETRY_DELAY = 5f;

	static readonly Dictionary<LuckyEventType, PlayerResourceType> PLAYER_RESOURCE_TYPE = new Dictionary<LuckyEventType, PlayerResourceType>()
	{
		{ LuckyEventType.CurrencyPremium, PlayerResourceType.CurrencyPremium },
		{ LuckyEventType.TokenPrestige, PlayerResourceType.TokenPrestige },
		{ LuckyEventType.TokenGachaBronze, PlayerResourceType.TokenGachaBronze },
		{ LuckyEventType.TokenGachaSilver, PlayerResourceType.TokenGachaSilver },
		{ LuckyEventType.TokenGachaGold, PlayerResourceType.TokenGachaGold },
		{ LuckyEventType.TokenProfitBoost, PlayerResourceType.TokenProfitBoost },
		{ LuckyEventType.TokenProductCurrencySoft, PlayerResourceType.TokenProductCurrencySoft },
	};

	[SerializeField]
	List<LuckyEventDefinition> m_definitions = new List<LuckyEventDefinition>();
	/// <summary>
	/// Seconds from one event to the next, per cooldown tier; each event offered in a session moves
	/// one tier up, to the last.
	/// </summary>
	[SerializeField]
	List<double> m_cooldowns = new List<double>();
	/// <summary>
	/// Seconds an offered event waits for an answer before it expires.
	/// </summary>
	[SerializeField]
	double m_seconds_pending = 60d;
	/// <summary>
	/// Seconds after a video doubling before another event offers one.
	/// </summary>
	[SerializeField]
	double m_incent_cooldown = 600d;
	[SerializeField]
	double m_doubling_price = 10d;

	static LuckyEventTimedEffect s_lucky_event_effect = null;
	static Coroutine s_coroutine_timer = null;
	static double s_time_current_event = 0d;
	static int s_cooldown_tier = 0;

	public static event Action<LuckyEvent> on_lucky_event_accepted_event;
	public static event Action<LuckyEventTimedEffect> on_lucky_event_complete_event;
	public static event Action<LuckyEvent> on_lucky_event_expired_event;

	//
	// Properties
	//

	public static LuckyEvent PendingLuckyEvent { get; private set; }

	public static LuckyEventType PendingLuckyEventType {
		get { return PendingLuckyEvent != null ? PendingLuckyEvent.LuckyEventType : LuckyEventType.Invalid; }
	}

	public static LuckyEventType CurrentLuckyEventType {
		get { return SecondsRemaining > 0d ? s_lucky_event_effect.LuckyEventType : LuckyEventType.Invalid; }
	}

	public static double SecondsRemaining {
		get { return s_lucky_event_effect != null ? s_lucky_event_effect.SecondsRemaining : 0d; }
	}

	/// <summary>
	/// The pending event offers its doubling for a video.
	/// </summary>
	public static bool IsIncentAvailable { get; private set; }

	/// <summary>
	/// The pending event fell due while the game was closed.
	/// </summary>
	public static bool IsTriggeredFromCache { get; private set; }

	public static PlayerResourceDelta DoublingPrice {
		get { return new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, Data.m_doubling_price); }
	}

	public static double TimeNextEvent {
		get { return SaveSystem.get_double(SAVE_KEY_TIME_NEXT_EVENT); }
		private set { SaveSystem.set_double(SAVE_KEY_TIME_NEXT_EVENT, value); }
	}

	public static double SecondsUntilNextEvent {
		get { return Math.Max(0d, TimeNextEvent - Main.CurrentTime); }
	}

	public static double SecondsSinceCurrentEvent {
		get { return Main.CurrentTime - s_time_current_event; }
	}

	public static int CooldownTierCurrent {
		get { return s_cooldown_tier; }
	}

	public static double IncentCooldown {
		get { return Math.Max(0d, SaveSystem.get_double(SAVE_KEY_TIME_INCENT_AVAILABLE) - Main.CurrentTime); }
	}

	//
	// Static Methods
	//

	public static void setup() {
		PendingLuckyEvent = null;
		IsIncentAvailable = false;
		IsTriggeredFromCache = false;
		s_lucky_event_effect = null;
		s_cooldown_tier = 0;
	}

	/// <summary>
	/// Waits for the saved time of the next event (set one cooldown from now on the first run).
	/// An event that fell due while the game was closed comes at once.
	/// </summary>
	public static void start_timer() {
		if (PendingLuckyEvent != null || SecondsRemaining > 0d) {
			return;
		}

		if (!SaveSystem.has_key(SAVE_KEY_TIME_NEXT_EVENT)) {
			TimeNextEvent = Main.CurrentTime + Data.m_cooldowns[s_cooldown_tier];
		}

		IsTriggeredFromCache = SecondsUntilNextEvent <= 0d;
		wait_to_call(trigger_event, ref s_coroutine_timer, (float)SecondsUntilNextEvent);
	}

	/// <summary>
	/// The potency of lucky events in this lineage, from perks and advisors.
	/// </summary>
	public static double get_bonus_coefficient(LineageType lineage_type) {
		return Math.Max(1d, PerkManager.get_total_value(PerkType.LuckyEventPotency, lineage_type)) * Math.Max(1d, AdvisorManager.get_total_value(PerkType.LuckyEventPotency, lineage_type));
	}

	/// <summary>
	/// The multiplier of the running event of this type (income, tap income, critical taps); 1 when
	/// no such event runs.
	/// </summary>
	public static double get_multiplier(LuckyEventType lucky_event_type) {
		return CurrentLuckyEventType == lucky_event_type ? s_lucky_event_effect.Multiplier : 1d;
	}

	public static void reset_incent_cooldown() {
		SaveSystem.set_double(SAVE_KEY_TIME_INCENT_AVAILABLE, 0d);
	}

	/// <summary>
	/// Takes the pending event (doubled if the player paid or watched for it): a lump sum is paid,
	/// a timed event starts its effect.
	/// </summary>
	public static void accept() {
		LuckyEvent lucky_event = PendingLuckyEvent;
		if (lucky_event == null) {
			return;
		}

		if (lucky_event.IsIncentivized) {
			SaveSystem.set_double(SAVE_KEY_TIME_INCENT_AVAILABLE, Main.CurrentTime + Data.m_incent_cooldown);
		}

		if (lucky_event.IsInstant) {
			PlayerResourceManager.add_amount(get_lump_sum(lucky_event), PlayerResourceSource.LuckyEvent);
		}
		else {
			s_lucky_event_effect = new LuckyEventTimedEffect(lucky_event);
		}

		// The listeners read the pending event, so it is cleared after them.
		if (on_lucky_event_accepted_event != null) {
			on_lucky_event_accepted_event(lucky_event);
		}
		PendingLuckyEvent = null;

		if (lucky_event.IsInstant) {
			schedule_next_event();
		}
		else {
			wait_to_call(complete_event, ref s_coroutine_timer, (float)SecondsRemaining);
		}
	}

	/// <summary>
	/// The pending event is declined, or was left unanswered: it is gone and the next is scheduled.
	/// </summary>
	public static void expire() {
		LuckyEvent lucky_event = PendingLuckyEvent;
		if (lucky_event == null) {
			return;
		}

		PendingLuckyEvent = null;
		if (PopupManager.is_active<PopupLuckyEvent>()) {
			PopupManager.get<PopupLuckyEvent>().dismiss();
		}

		if (on_lucky_event_expired_event != null) {
			on_lucky_event_expired_event(lucky_event);
		}

		schedule_next_event();
	}

	public static PlayerResourceDelta get_lump_sum(LuckyEvent lucky_event) {
		// Soft currency comes as so many seconds of income.
		if (lucky_event.LuckyEventType == LuckyEventType.CurrencySoft) {
			return new PlayerResourceDelta(KingdomManager.CURRENCY_SOFT[lucky_event.LineageType], Math.Floor(lucky_event.Amount * BuildingManager.IncomePerSecond));
		}

		return new PlayerResourceDelta(PLAYER_RESOURCE_TYPE[lucky_event.LuckyEventType], lucky_event.Amount);
	}

	static void trigger_event() {
		if (PendingLuckyEvent != null || SecondsRemaining > 0d) {
			return;
		}

		if (!ScreenManager.is_active<ScreenMap>() || TutorialManager.is_ui_busy()) {
			wait_to_call(trigger_event, ref s_coroutine_timer, RETRY_DELAY);
			return;
		}

		// An event whose resource has reached its daily lucky event limit is not offered.
		List<LuckyEventDefinition> definitions = Data.m_definitions.FindAll(x => !PLAYER_RESOURCE_TYPE.ContainsKey(x.LuckyEventType) || !PlayerResourceManager.is_at_daily_limit_lucky_event(PLAYER_RESOURCE_TYPE[x.LuckyEventType]));
		if (definitions.Count == 0) {
			schedule_next_event();
			return;
		}

		IsIncentAvailable = IncentCooldown <= 0d;
		PendingLuckyEvent = new LuckyEvent(definitions[UnityEngine.Random.Range(0, definitions.Count)], KingdomManager.ActiveLineage, IsIncentAvailable ? LuckyEventDoubling.IncentVideo : LuckyEventDoubling.CurrencyPremium);
		s_time_current_event = Main.CurrentTime;
		s_cooldown_tier = Math.Min(s_cooldown_tier + 1, Data.m_cooldowns.Count - 1);

		PopupManager.show<PopupLuckyEvent>(UIShowSource.Untracked);
		wait_to_call(expire, ref s_coroutine_timer, (float)Data.m_seconds_pending);
	}

	static void complete_event() {
		LuckyEventTimedEffect lucky_event_effect = s_lucky_event_effect;
		s_lucky_event_effect = null;

		if (on_lucky_event_complete_event != null) {
			on_lucky_event_complete_event(lucky_event_effect);
		}

		schedule_next_event();
	}

	static void schedule_next_event() {
		IsTriggeredFromCache = false;
		TimeNextEvent = Main.CurrentTime + Data.m_cooldowns[s_cooldown_tier];
		wait_to_call(trigger_event, ref s_coroutine_timer, (float)SecondsUntilNextEvent);
	}

	//
	// Coroutines
	//

	protected override void on_stop_all_coroutines() {
		s_coroutine_timer = null;
	}
}
