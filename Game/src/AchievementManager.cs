/*
 * Sorts the serialized achievements by sort weight in setup, localizes them, then starts a
 * coroutine that refreshes each in that order between waits. The static handle is cleared when the
 * coroutines are stopped.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Every achievement, and how many have a completed tier still to claim. The tiers are checked
/// once a second.
/// </summary>
public class AchievementManager : MonoBehaviourSingleton<AchievementManager> {
	[SerializeField]
	List<Achievement> m_achievements = new List<Achievement>();

	static Coroutine s_coroutine_refresh = null;

	public static List<Achievement> Achievements { get { return Data.m_achievements; } }

	public static int NumUnclaimedAchievements {
		// Scans every achievement on each read and builds a new list just to count it.
		get { return Data.m_achievements.FindAll(x => x.IsClaimable).Count; }
	}

	public static void setup() {
		// List.Sort is unstable, so achievements with equal sort weights may end up in any order.
		Data.m_achievements.Sort((x, y) => x.SortWeight.CompareTo(y.SortWeight));
		localize_strings();
		start_coroutine(refresh_coroutine(), ref s_coroutine_refresh);
	}

	public static void localize_strings() {
		for (int i = 0; i < Data.m_achievements.Count; ++i) {
			Data.m_achievements[i].localize_strings();
		}
	}

	protected override void on_stop_all_coroutines() {
		s_coroutine_refresh = null;
	}

	static IEnumerator refresh_coroutine() {
		while (true) {
			for (int i = 0; i < Data.m_achievements.Count; ++i) {
				Data.m_achievements[i].refresh();
			}
			yield return GameHelperTycoon.WAIT_FOR_SECOND;
		}
	}
}
