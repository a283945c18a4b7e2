using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Offers lucky events from time to time; an accepted event pays out at once or runs as a timed
/// effect.
/// </summary>
public class LuckyEventManager : MonoBehaviourSingleton<LuckyEventManager> {
	[SerializeField]
	List<LuckyEventDefinition> m_definitions = new List<LuckyEventDefinition>();

	static LuckyEventTimedEffect s_lucky_event_effect = null;
	static Coroutine s_coroutine_timer = null;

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

	public static bool IsIncentAvailable { get; private set; }
	public static bool IsTriggeredFromCache { get; private set; }

	public static double TimeNextEvent {
		get { throw new NotImplementedException(); }
	}

	public static double SecondsUntilNextEvent {
		get { throw new NotImplementedException(); }
	}

	public static double SecondsSinceCurrentEvent {
		get { throw new NotImplementedException(); }
	}

	public static int CooldownTierCurrent {
		get { throw new NotImplementedException(); }
	}

	public static double IncentCooldown {
		get { throw new NotImplementedException(); }
	}

	//
	// Static Methods
	//

	public static void setup() {
		throw new NotImplementedException();
	}

	public static void start_timer() {
		throw new NotImplementedException();
	}

	public static double get_bonus_coefficient(LineageType lineage_type) {
		throw new NotImplementedException();
	}

	public static void reset_incent_cooldown() {
		throw new NotImplementedException();
	}

	//
	// Coroutines
	//

	protected override void on_stop_all_coroutines() {
		s_coroutine_timer = null;
	}
}
