using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shows a TournamentReward; the reward earned is claimed from it.
/// </summary>
public class WidgetTournamentReward : MonoBehaviour
{
	[SerializeField] private UILabel m_label_percentile;
	[SerializeField] private UILabel m_label_rewards;

	private TournamentReward m_reward;

	#region Methods

	/// <summary>
	/// A null reward clears the widget.
	/// </summary>
	public void populate(TournamentReward reward)
	{
		m_reward = reward;

		List<string> rewards = new List<string>();
		if (reward != null)
			reward.Rewards.ForEach(x => rewards.Add(x.DisplayName));

		if (reward != null)
			UIHelper.set_loc(m_label_percentile, "LABEL_PERCENTILE_TOP", (int)reward.Percentile);
		else
			UIHelper.set_value(m_label_percentile, string.Empty);
		UIHelper.set_value(m_label_rewards, string.Join(", ", rewards.ToArray()));
	}

	#endregion

	#region Buttons

	/// <summary>
	/// Only the reward the player earned in the concluding tournament can be claimed, once.
	/// </summary>
	public void on_claim_click()
	{
		if (m_reward == null || m_reward != TournamentManager.get_unclaimed_reward())
			return;

		m_reward.claim();
		populate(m_reward);
	}

	#endregion
}
