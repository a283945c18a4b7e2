using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What a tournament pays to the players who finish in one percentile of their league: resources
/// and advisors.
/// </summary>
[Serializable]
public class TournamentReward : DefinitionBase
{
	[SerializeField] private Percentile m_percentile = Percentile.Invalid;
	[SerializeField] private List<RewardPlayerResource> m_rewards_player_resource = new List<RewardPlayerResource>();
	[SerializeField] private List<RewardAdvisor> m_rewards_advisor = new List<RewardAdvisor>();

	private List<RewardBase> m_rewards;

	public static event Action<TournamentReward> on_tournament_reward_claim_event;

	#region Properties

	public override string UniqueID
	{
		get { return EnumCache.PERCENTILE[m_percentile]; }
	}

	public override int SortWeight
	{
		get { return (int)m_percentile; }
		set { }
	}

	public Percentile Percentile
	{
		get { return m_percentile; }
	}

	/// <summary>
	/// The resource rewards, then the advisor rewards.
	/// </summary>
	public List<RewardBase> Rewards
	{
		get
		{
			if (m_rewards == null)
			{
				m_rewards = new List<RewardBase>(m_rewards_player_resource.Count + m_rewards_advisor.Count);
				m_rewards.AddRange(m_rewards_player_resource.ToArray());
				m_rewards.AddRange(m_rewards_advisor.ToArray());
			}

			return m_rewards;
		}
	}

	#endregion

	#region Methods

	/// <summary>
	/// Hands every reward to the player.
	/// </summary>
	public void claim()
	{
		for (int i = 0; i < Rewards.Count; ++i)
		{
			Rewards[i].build(RewardSouce.Tournament, false);
			Rewards[i].claim();
		}

		if (on_tournament_reward_claim_event != null)
			on_tournament_reward_claim_event(this);
	}

	#endregion
}
