/*
 * Tracks one festival objective and its sub-objectives, each paying out a reward, and keeps their
 * claimed flags in SaveSystem. After load, setup must run first: it builds the claim key from a
 * base key, builds every reward, subscribes to the global reward-claim event and gives each
 * sub-objective the objective's own claim key as its key base. An objective's progress is the
 * share of sub-objectives whose festival currency reached their goal. When a festival reward is
 * claimed, the listener sets the flag of the objective or sub-objective that owns it.
 */
using System;
using UnityEngine;

[Serializable]
public class FestivalObjective : DefinitionBase
{
	[SerializeField] private RewardPlayerResource m_reward;
	[SerializeField] private RewardAdvisor m_reward_advisor;
	[SerializeField] private string m_save_key;
	[SerializeField] private double m_requirement;
	[SerializeField] private SubObjective[] m_sub_objectives;

	/// <summary>
	/// Built in setup or clear_data as base key plus m_save_key, so IsClaimed reads a stable key
	/// only after one of them has run.
	/// </summary>
	private string m_save_key_is_claimed;
	private int m_sort_weight;

	//======================================================================//
	public override string UniqueID
	{
		get { return m_save_key; }
	}

	public override int SortWeight
	{
		get { return m_sort_weight; }
		set { }
	}

	public override string DisplayName {
		get { return Reward.DisplayName; }
	}

	public bool IsEverythingClaimed {
		get {
			// The objective's own reward must be claimed before any sub-objective is checked; with
			// no sub-objectives this reduces to IsClaimed.
			if(!IsClaimed) {
				return false;
			}
			for(int i = 0; i < m_sub_objectives.Length; ++i) {
				if(!m_sub_objectives[i].IsClaimed) {
					return false;
				}
			}
			return true;
		}
	}

	public bool IsClaimed {
		get { return SaveSystem.get_bool(m_save_key_is_claimed); }
		private set { SaveSystem.set_bool(m_save_key_is_claimed, value); }
	}
	public bool IsRewardReady {
		// All three must hold: the flag is unset, the reward object is not marked claimed, and
		// progress is full.
		get { return !IsClaimed && !Reward.IsClaimed && Progress >= 1.0f; }
	}
	public float Progress {
		get {
			if(IsClaimed) {
				return 1.0f;
			}
			if(m_sub_objectives.Length == 0) {
				return 0.0f;
			}
			
			int num_completed_subs = 0;
			for(int i = 0; i < m_sub_objectives.Length; ++i) {
				if(m_sub_objectives[i].Progress >= 1.0f) {
					++num_completed_subs;
				}
			}
			// Counts only fully completed sub-objectives, so partial progress adds nothing: with 4
			// subs and 3 complete, 3 / 4 = 0.75.
			return Mathf.Clamp01(num_completed_subs / (float) m_sub_objectives.Length);
		}
	}
	public double Requirement {
		get { return m_requirement;  }
	}
	public RewardBase Reward {
		// An advisor reward with a non-empty UniqueID takes precedence over the player resource
		// reward.
		get { return string.IsNullOrEmpty(m_reward_advisor.UniqueID) ? m_reward : m_reward_advisor; }
	}
	public SubObjective[] SubObjectives {
		get { return m_sub_objectives;  }
	}

	//======================================================================//
	public void editor_validate(FestivalType festival_type) {
		Reward.editor_validate(festival_type);
		m_editor_display_name = string.Format("[{0}] {1}", m_save_key, Reward.EditorDisplayName);

		// Sort weight is the sum of the sub-objectives' truncated goals, so goals 100.7 and 50
		// give 150.
		m_sort_weight = 0;
		double lowest_goal = double.MaxValue;
		for(int i = 0; i < m_sub_objectives.Length; ++i) {
			SubObjective so = m_sub_objectives[i];
			so.editor_validate(festival_type);

			m_sort_weight += so.SortWeight;
			lowest_goal = Math.Min(lowest_goal, so.Goal);
		}
	}

	/// <summary>
	/// Post load setup function.
	/// </summary>
	public void setup(FestivalType festival_type, string save_key_base) {
		add_listeners();

		// Sub-objective keys extend this key with no separator, giving base + objective key + sub
		// key.
		m_save_key_is_claimed = save_key_base + m_save_key;
		Reward.build(RewardSouce.Festival, false);

		for(int i = 0; i < m_sub_objectives.Length; ++i) {
			m_sub_objectives[i].setup(festival_type, m_save_key_is_claimed);
		}
	}

	/// <summary>
	/// Clears save data if needed.
	/// </summary>
	public void clear_data(string save_key_base) {
		// Saved data is deleted only while FestivalManager.FeatureState is Invalid; otherwise
		// nothing changes.
		if(FestivalManager.FeatureState != FeatureState.Invalid) {
			return;
		}

		m_save_key_is_claimed = save_key_base + m_save_key;
		for(int i = 0; i < m_sub_objectives.Length; ++i) {
			m_sub_objectives[i].clear_data(m_save_key_is_claimed);
		}
		SaveSystem.delete_key(m_save_key_is_claimed, SaveKeyType.Other);
	}


	/// <summary>
	/// Count the number of unclaimed rewards.
	/// </summary>
	public int count_unclaimed_rewards() {
		// The result ranges from 0 to the sub-objective count plus one.
		int num = IsRewardReady ? 1 : 0;
		for(int i = 0; i < m_sub_objectives.Length; ++i) {
			if(m_sub_objectives[i].IsRewardReady) {
				++num;
			}
		}
		return num;
	}

	//======================================================================//
	private void add_listeners() {
		RewardBase.on_reward_claim_event += on_reward_claim_listener;
	}

	private void on_reward_claim_listener(RewardBase reward) {
		// Once everything is claimed the listener unsubscribes itself, yet the current event is
		// still handled below.
		if(IsEverythingClaimed) {
			RewardBase.on_reward_claim_event -= on_reward_claim_listener;
		}
		if(reward.Source != RewardSouce.Festival) {
			return;
		}

		// The first match wins, and the objective's reward is checked before any sub-objective
		// reward.
		if(reward == Reward) {
			IsClaimed = true;
			return;
		}
		for(int i = 0; i < m_sub_objectives.Length; ++i) {
			SubObjective sub_objective = m_sub_objectives[i];
			if(reward == sub_objective.Reward) {
				sub_objective.IsClaimed = true;
				return;
			}
		}
	}

	//======================================================================//
	[Serializable]
	public class SubObjective : DefinitionBase
	{
		[SerializeField] private RewardPlayerResource m_reward;
		[SerializeField] private RewardAdvisor m_reward_advisor;
		[SerializeField] private double m_goal;
		[SerializeField] private string m_save_key;

		private string m_save_key_is_claimed;
		private PlayerResourceType m_player_resource_type = PlayerResourceType.Invalid;

		//======================================================================//
		public override string UniqueID {
			get { return m_save_key; }
		}
		
		public override int SortWeight {
			// Truncates the goal toward zero, so a goal of 99.9 sorts as 99.
			get { return (int) m_goal; }
			set { }
		}
		
		public double Goal {
			get { return m_goal; }
		}
		public bool IsClaimed {
			get { return SaveSystem.get_bool(m_save_key_is_claimed); }
			set { SaveSystem.set_bool(m_save_key_is_claimed, value); }
		}
		public bool IsRewardReady {
			get { return !IsClaimed && !Reward.IsClaimed && Progress >= 1.0f; }
		}
		public float Progress {
			get {
				if(IsClaimed) {
					return 1.0f;
				}
				// The festival currency balance divided by the goal; a goal of zero or less
				// divides by 1 instead. A balance of 150 with goal 200 gives 0.75, and larger
				// balances clamp to 1.
				return Mathf.Clamp01((float) (PlayerResourceManager.get_amount(m_player_resource_type) / (m_goal > 0 ? m_goal : 1)));
			}
		}
		public RewardBase Reward {
			get { return string.IsNullOrEmpty(m_reward_advisor.UniqueID) ? m_reward : m_reward_advisor; }
		}
		
		//======================================================================//
		public void editor_validate(FestivalType festival_type) {
			Reward.editor_validate(festival_type);
			m_editor_display_name = string.Format("[{0}] {1}", m_save_key, Reward.EditorDisplayName);
		}

		/// <summary>
		/// Post load setup function.
		/// </summary>
		public void setup(FestivalType festival_type, string save_key_base) {
			// Picks the festival currency for this festival type, which Progress reads from
			// PlayerResourceManager.
			m_player_resource_type = FestivalManager.CURRENCY_FESTIVAL[festival_type];
			m_save_key_is_claimed = save_key_base + m_save_key;
			Reward.build(RewardSouce.Festival, false);
		}

		/// <summary>
		/// Clears save data if needed.
		/// </summary>
		public void clear_data(string save_key_base) {
			m_save_key_is_claimed = save_key_base + m_save_key;
			SaveSystem.delete_key(m_save_key_is_claimed, SaveKeyType.Other);
		}
	}
}
