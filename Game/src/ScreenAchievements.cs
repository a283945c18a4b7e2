using System;
using System.Linq;
using UnityEngine;

/// <summary>
/// The achievements page: each achievement with its tier progress, claimed from its row; those
/// with a tier to claim lead the list.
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
		return AchievementManager.Achievements.OrderBy(x => x.IsClaimable ? 0 : 1).ToArray();
	}
}
