using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The VIP level of the player and its time left. VIP points (one per premium currency bought)
/// raise the level; each gain of points, or of VIP time (in hours), extends the time; while VIP
/// runs, its level gives bonuses.
/// </summary>
public class VIPManager : MonoBehaviourSingleton<VIPManager> {
	/// <summary>
	/// The VIP points a level needs and the bonuses it gives.
	/// </summary>
	[Serializable]
	public class VIPLevel {
		[SerializeField] double m_points;
		[SerializeField] double m_coefficient_currency_premium;
		[SerializeField] double m_coefficient_currency_prestige;

		public double Points { get { return m_points; } }
		public double CoefficientCurrencyPremium { get { return m_coefficient_currency_premium; } }
		public double CoefficientCurrencyPrestige { get { return m_coefficient_currency_prestige; } }
	}

	const string SAVE_KEY_TIME_END = "VIPManager::TimeEnd";
	const string SAVE_KEY_IS_NEW_LEVEL = "VIPManager::IsNewLevel";

	[SerializeField]
	List<VIPLevel> m_levels = new List<VIPLevel>();
	[SerializeField]
	double m_seconds_per_purchase;

	//
	// Properties
	//

	public static int Level {
		get {
			double points = PlayerResourceManager.get_amount(PlayerResourceType.VIP);
			return Math.Max(0, Data.m_levels.FindLastIndex(x => x.Points <= points));
		}
	}

	public static double SecondsRemaining {
		get { return Math.Max(0d, TimeEnd - Main.CurrentTime); }
	}

	/// <summary>
	/// Set when the level rises, until the VIP screen is seen.
	/// </summary>
	public static bool IsNewLevel {
		get { return SaveSystem.get_bool(SAVE_KEY_IS_NEW_LEVEL); }
		set { SaveSystem.set_bool(SAVE_KEY_IS_NEW_LEVEL, value); }
	}

	public static bool IsMaxLevel {
		get { return Level >= Data.m_levels.Count - 1; }
	}

	public static double CoefficientCurrencyPremium {
		get { return SecondsRemaining > 0d ? Data.m_levels[Level].CoefficientCurrencyPremium : 0d; }
	}

	public static double CoefficientCurrencyPrestige {
		get { return SecondsRemaining > 0d ? Data.m_levels[Level].CoefficientCurrencyPrestige : 0d; }
	}

	static double TimeEnd {
		get { return SaveSystem.get_double(SAVE_KEY_TIME_END, 0d); }
		set { SaveSystem.set_double(SAVE_KEY_TIME_END, value); }
	}

	//
	// Static Methods
	//

	public static void setup() {
		PlayerResource.on_vip_changed_event -= on_vip_changed_listener;
		PlayerResource.on_vip_changed_event += on_vip_changed_listener;
	}

	//
	// Private
	//

	static void add_time(double seconds) {
		TimeEnd = Math.Max(TimeEnd, Main.CurrentTime) + seconds;
	}

	static void on_vip_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source) {
		if (delta <= 0d) {
			return;
		}

		if (player_resource.PlayerResourceType == PlayerResourceType.VIPTime) {
			add_time(delta * Main.SECONDS_IN_HOUR);
			return;
		}

		add_time(Data.m_seconds_per_purchase);
		int level_previous = Math.Max(0, Data.m_levels.FindLastIndex(x => x.Points <= player_resource.Amount - delta));
		if (Level > level_previous) {
			IsNewLevel = true;
		}
	}
}
