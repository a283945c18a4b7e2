using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every achievement, and how many have a completed tier still to claim.
/// </summary>
public class AchievementManager : MonoBehaviourSingleton<AchievementManager> {
	[SerializeField]
	List<Achievement> m_achievements = new List<Achievement>();

	public static List<Achievement> Achievements { get { return Data.m_achievements; } }

	public static int NumUnclaimedAchievements {
		get { throw new NotImplementedException(); }
	}

	public static void setup() {
		throw new NotImplementedException();
	}

	public static void localize_strings() {
		throw new NotImplementedException();
	}
}
