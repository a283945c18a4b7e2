using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The VIP level of the player and its time left; while VIP runs, its level gives bonuses.
/// </summary>
public class VIPManager : MonoBehaviourSingleton<VIPManager> {
	/// <summary>
	/// The bonuses of one VIP level.
	/// </summary>
	[Serializable]
	public class VIPLevel {
		[SerializeField] double m_coefficient_currency_premium;
		[SerializeField] double m_coefficient_currency_prestige;

		public double CoefficientCurrencyPremium { get { return m_coefficient_currency_premium; } }
		public double CoefficientCurrencyPrestige { get { return m_coefficient_currency_prestige; } }
	}

	[SerializeField]
	List<VIPLevel> m_levels = new List<VIPLevel>();

	//
	// Properties
	//

	public static int Level {
		get { throw new NotImplementedException(); }
	}

	public static double SecondsRemaining {
		get { throw new NotImplementedException(); }
	}

	public static bool IsNewLevel {
		get { throw new NotImplementedException(); }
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

	//
	// Static Methods
	//

	public static void setup() {
		throw new NotImplementedException();
	}
}
