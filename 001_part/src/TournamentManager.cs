using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prestige tournament of one lineage: the player enrolls, is placed in a league, and is
/// ranked by income against the league; each percentile earns a reward. Static facade over the
/// leagues serialized on the singleton.
/// </summary>
public class TournamentManager : MonoBehaviourSingleton<TournamentManager>
{
	/// <summary>
	/// One league: a tier and a step within it, with the rewards of each percentile.
	/// </summary>
	[Serializable]
	public class League : DefinitionBase
	{
		[SerializeField] private string m_unique_id;
		[SerializeField] private TierType m_tier_type = TierType.Invalid;
		[SerializeField] private SubTier m_sub_tier = SubTier.Invalid;
		[SerializeField] private List<TournamentReward> m_rewards = new List<TournamentReward>();

		public override string UniqueID { get { return m_unique_id; } }
		public override int SortWeight { get { return ((int)m_tier_type * 100) + (int)m_sub_tier; } set { } }
		public override string DisplayName { get { return string.Format("{0} {1}", StringDefinitions.DISPLAY_NAMES_TIER_TYPE[m_tier_type], (int)m_sub_tier); } }

		public TierType TierType { get { return m_tier_type; } }
		public SubTier SubTier { get { return m_sub_tier; } }
		public List<TournamentReward> Rewards { get { return m_rewards; } }
	}

	#region Events

	public static event Action on_tournament_assign_league_event;
	public static event Action on_tournament_enroll_event;
	public static event Action on_tournament_state_changed_event;

	#endregion

	#region Serialized

	[SerializeField] private List<League> m_leagues = new List<League>();

	#endregion

	private static LineageType s_active_lineage = LineageType.Invalid;
	private static FeatureState s_feature_state = FeatureState.Invalid;

	#region Properties

	/// <summary>
	/// The lineage the running tournament is played in.
	/// </summary>
	public static LineageType ActiveLineage
	{
		get { return s_active_lineage; }
	}

	public static FeatureState FeatureState
	{
		get { return s_feature_state; }
	}

	/// <summary>
	/// The player's league in the active lineage; null before a league is assigned.
	/// </summary>
	public static League CurrentLeague
	{
		get { return get_current_league(s_active_lineage); }
	}

	/// <summary>
	/// The player's place among the friends in the league.
	/// </summary>
	public static int CurrentFriendIndex
	{
		get { throw new NotImplementedException(); }
	}

	public static int PreviousFriendIndex
	{
		get { throw new NotImplementedException(); }
	}

	public static Percentile CurrentPercentile
	{
		get { throw new NotImplementedException(); }
	}

	public static Percentile PreviousPercentile
	{
		get { throw new NotImplementedException(); }
	}

	public static bool IsAvailable
	{
		get { throw new NotImplementedException(); }
	}

	public static bool IsEnrolled
	{
		get { throw new NotImplementedException(); }
	}

	public static bool IsRewardClaimed
	{
		get { throw new NotImplementedException(); }
	}

	public static double SecondsRemaining
	{
		get { throw new NotImplementedException(); }
	}

	#endregion

	#region Static Methods

	public static void setup()
	{
		throw new NotImplementedException();
	}

	public static League get_current_league(LineageType lineage_type)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// When the lineage's league and income were last fetched.
	/// </summary>
	public static DateTime get_date_cached(LineageType lineage_type)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// The highest income per second the player reached in the lineage during the tournament.
	/// </summary>
	public static double get_income_per_second_max(LineageType lineage_type)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// The reward of the percentile in the player's current league.
	/// </summary>
	public static TournamentReward get_reward(Percentile percentile)
	{
		return get_reward(s_active_lineage, CurrentLeague, percentile);
	}

	public static TournamentReward get_reward(LineageType lineage_type, League league, Percentile percentile)
	{
		throw new NotImplementedException();
	}

	/// <summary>
	/// The reward earned in the last tournament and not yet claimed; null when there is none.
	/// </summary>
	public static TournamentReward get_unclaimed_reward()
	{
		throw new NotImplementedException();
	}

	#endregion
}
