using System;
using UnityEngine;

/// <summary>
/// The achievements page: each achievement with its tier progress, claimed from its row.
/// </summary>
public class ScreenAchievements : ScreenScrollable
{
	public void on_stats_click()
	{
		dismiss();
		ScreenManager.show<ScreenStats>(UIShowSource.ScreenAchievementsButtonStats);
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		m_scrollable_base.rebuild(fetch_data());
	}

	protected override ISortable[] fetch_data()
	{
		return AchievementManager.Achievements.ToArray();
	}
}
