using System;
using UnityEngine;

/// <summary>
/// Shows a TournamentReward; the reward earned is claimed from it.
/// </summary>
public class WidgetTournamentReward : MonoBehaviour
{
	private TournamentReward m_reward;

	#region Methods

	public void populate(TournamentReward reward)
	{
		m_reward = reward;
		throw new NotImplementedException();
	}

	#endregion

	#region Buttons

	public void on_claim_click()
	{
		throw new NotImplementedException();
	}

	#endregion
}
