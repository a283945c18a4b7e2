using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The tournament rewards per percentile; the reward earned is claimed from its row.
/// </summary>
public class ScreenTournamentRewards : ScreenBase
{
	[SerializeField] private WidgetTournamentReward m_widget_reward;

	private List<WidgetTournamentReward> m_widgets_reward = new List<WidgetTournamentReward>();

	#region ScreenBase

	/// <summary>
	/// One row per reward of the player's league, each copied from the first.
	/// </summary>
	protected override void on_show_start()
	{
		base.on_show_start();

		TournamentManager.League league = TournamentManager.CurrentLeague;
		List<TournamentReward> rewards = league != null ? league.Rewards : new List<TournamentReward>();

		if (m_widgets_reward.Count == 0)
			m_widgets_reward.Add(m_widget_reward);
		while (m_widgets_reward.Count < rewards.Count)
			m_widgets_reward.Add(Instantiate(m_widget_reward, m_widget_reward.transform.parent));

		for (int i = 0; i < m_widgets_reward.Count; ++i)
		{
			NGUITools.SetActive(m_widgets_reward[i], i < rewards.Count);
			if (i < rewards.Count)
				m_widgets_reward[i].populate(rewards[i]);
		}
	}

	#endregion
}
