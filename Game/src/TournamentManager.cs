using System;
using System.Collections;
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

	/// <summary>
	/// The dates of one tournament and the lineage it is played in.
	/// </summary>
	[Serializable]
	public class Schedule : FeatureSchedule
	{
		[SerializeField] private LineageType m_lineage_type = LineageType.Invalid;

		public LineageType LineageType { get { return m_lineage_type; } }
	}

	private const string SAVE_KEY_BASE = "TournamentManager::";
	private const string SAVE_KEY_DATE_CACHED = SAVE_KEY_BASE + "DateCached{0}";
	private const string SAVE_KEY_ENROLLED = SAVE_KEY_BASE + "Enrolled{0}";
	private const string SAVE_KEY_FRIEND_INDEX = SAVE_KEY_BASE + "FriendIndex";
	private const string SAVE_KEY_FRIEND_INDEX_PREVIOUS = SAVE_KEY_BASE + "FriendIndexPrevious";
	private const string SAVE_KEY_INCOME_PER_SECOND_MAX = SAVE_KEY_BASE + "IncomePerSecondMax{0}";
	private const string SAVE_KEY_LEAGUE = SAVE_KEY_BASE + "League{0}";
	private const string SAVE_KEY_PERCENTILE = SAVE_KEY_BASE + "Percentile";
	private const string SAVE_KEY_PERCENTILE_PREVIOUS = SAVE_KEY_BASE + "PercentilePrevious";
	private const string SAVE_KEY_REWARD_CLAIMED = SAVE_KEY_BASE + "RewardClaimed{0}";
	private const string SAVE_KEY_USER_ID = SAVE_KEY_BASE + "UserID{0}";

	#region Events

	public static event Action on_tournament_assign_league_event;
	public static event Action on_tournament_enroll_event;
	public static event Action on_tournament_state_changed_event;

	#endregion

	#region Serialized

	[SerializeField] private List<League> m_leagues = new List<League>();
	[SerializeField] private List<Schedule> m_schedules = new List<Schedule>();

	#endregion

	private static LineageType s_active_lineage = LineageType.Invalid;
	private static FeatureState s_feature_state = FeatureState.Invalid;
	private static Schedule s_schedule = null;
	private static List<TournamentServer.Entry> s_standings = new List<TournamentServer.Entry>();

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
		get { return SaveSystem.get_int(SAVE_KEY_FRIEND_INDEX, 0); }
		private set { SaveSystem.set_int(SAVE_KEY_FRIEND_INDEX, value); }
	}

	/// <summary>
	/// The place among friends the last time the standings were seen.
	/// </summary>
	public static int PreviousFriendIndex
	{
		get { return SaveSystem.get_int(SAVE_KEY_FRIEND_INDEX_PREVIOUS, 0); }
		set { SaveSystem.set_int(SAVE_KEY_FRIEND_INDEX_PREVIOUS, value); }
	}

	/// <summary>
	/// The percentile of the league the player is ranked in; Invalid when not enrolled.
	/// </summary>
	public static Percentile CurrentPercentile
	{
		get { return IsEnrolled ? SaveSystem.get_enum(SAVE_KEY_PERCENTILE, Percentile.Invalid) : Percentile.Invalid; }
		private set { SaveSystem.set_enum(SAVE_KEY_PERCENTILE, value); }
	}

	/// <summary>
	/// The percentile the last time the standings were seen.
	/// </summary>
	public static Percentile PreviousPercentile
	{
		get { return SaveSystem.get_enum(SAVE_KEY_PERCENTILE_PREVIOUS, Percentile.Invalid); }
		set { SaveSystem.set_enum(SAVE_KEY_PERCENTILE_PREVIOUS, value); }
	}

	public static bool IsAvailable
	{
		get { return s_feature_state != FeatureState.Invalid; }
	}

	public static bool IsEnrolled
	{
		get { return s_schedule != null && SaveSystem.get_bool(get_save_key(SAVE_KEY_ENROLLED)); }
	}

	public static bool IsRewardClaimed
	{
		get { return s_schedule != null && SaveSystem.get_bool(get_save_key(SAVE_KEY_REWARD_CLAIMED)); }
	}

	/// <summary>
	/// The seconds until the tournament enters its next phase.
	/// </summary>
	public static double SecondsRemaining
	{
		get
		{
			double seconds = 0d;
			if (s_schedule != null)
				s_schedule.get_state(Main.Date, out seconds);

			return seconds;
		}
	}

	/// <summary>
	/// The league's players, highest income first.
	/// </summary>
	public static List<TournamentServer.Entry> Standings
	{
		get { return s_standings; }
	}

	/// <summary>
	/// The tournament on the server and in save keys: its lineage and active date.
	/// </summary>
	private static string TournamentID
	{
		get { return EnumCache.LINEAGE_TYPE[s_active_lineage] + s_schedule.UniqueID; }
	}

	/// <summary>
	/// The id the player joined the tournament under; before joining, the Facebook id when logged
	/// in, else the player's own.
	/// </summary>
	private static string UserID
	{
		get { return SaveSystem.get_string(get_save_key(SAVE_KEY_USER_ID), GCFacebookManager.Instance.IsLoggedIn ? GCFacebookManager.Instance.CurrentUser.Id : PlayerManager.UserID); }
	}

	#endregion

	#region Static Methods

	/// <summary>
	/// Builds the leagues' rewards, finds the tournament running today, then checks every second
	/// for its next phase and, while it is active, posts the player's best income.
	/// </summary>
	public static void setup()
	{
		PlayerManager.on_player_prestige_complete_event -= on_player_prestige_complete_listener;
		PlayerManager.on_player_prestige_complete_event += on_player_prestige_complete_listener;
		TournamentReward.on_tournament_reward_claim_event -= on_tournament_reward_claim_listener;
		TournamentReward.on_tournament_reward_claim_event += on_tournament_reward_claim_listener;

		for (int i = 0; i < Data.m_leagues.Count; ++i)
		{
			Data.m_leagues[i].Rewards.ForEach(x => x.Rewards.ForEach(y => y.build(RewardSouce.Tournament, false)));
		}

		refresh();
		start_coroutine(refresh_coroutine());
	}

	public static League get_current_league(LineageType lineage_type)
	{
		if (lineage_type == LineageType.Invalid || Data == null)
			return null;

		string league_id = SaveSystem.get_string(string.Format(SAVE_KEY_LEAGUE, EnumCache.LINEAGE_TYPE[lineage_type]), string.Empty);
		return Data.m_leagues.Find(x => x.UniqueID == league_id);
	}

	/// <summary>
	/// When the lineage's league and income were last fetched.
	/// </summary>
	public static DateTime get_date_cached(LineageType lineage_type)
	{
		return SaveSystem.get_date(string.Format(SAVE_KEY_DATE_CACHED, EnumCache.LINEAGE_TYPE[lineage_type]));
	}

	/// <summary>
	/// The highest income per second the player reached in the lineage during the tournament.
	/// </summary>
	public static double get_income_per_second_max(LineageType lineage_type)
	{
		return SaveSystem.get_double(string.Format(SAVE_KEY_INCOME_PER_SECOND_MAX, EnumCache.LINEAGE_TYPE[lineage_type]), 0d);
	}

	/// <summary>
	/// The reward of the percentile in the player's current league.
	/// </summary>
	public static TournamentReward get_reward(Percentile percentile)
	{
		return get_reward(s_active_lineage, CurrentLeague, percentile);
	}

	/// <summary>
	/// A percentile earns the reward of the narrowest percentile of the league that holds it: a
	/// place in the top 25% earns the top 50% reward when the league has none for 25%.
	/// </summary>
	public static TournamentReward get_reward(LineageType lineage_type, League league, Percentile percentile)
	{
		if (league == null || percentile == Percentile.Invalid)
			return null;

		TournamentReward reward = null;
		for (int i = 0; i < league.Rewards.Count; ++i)
		{
			TournamentReward candidate = league.Rewards[i];
			if (candidate.Percentile >= percentile && (reward == null || candidate.Percentile < reward.Percentile))
				reward = candidate;
		}

		return reward;
	}

	/// <summary>
	/// The reward earned in the last tournament and not yet claimed; null when there is none.
	/// </summary>
	public static TournamentReward get_unclaimed_reward()
	{
		if (s_feature_state != FeatureState.Concluding || !IsEnrolled || IsRewardClaimed)
			return null;

		return get_reward(CurrentPercentile);
	}

	private static string get_save_key(string format)
	{
		return string.Format(format, TournamentID);
	}

	private static IEnumerator refresh_coroutine()
	{
		while (true)
		{
			yield return GameHelperTycoon.WAIT_FOR_SECOND;
			refresh();
		}
	}

	private static void refresh()
	{
		refresh_state();

		if (!IsEnrolled)
			return;

		if (s_feature_state == FeatureState.Active)
			post_score();

		refresh_standings();
	}

	/// <summary>
	/// The tournament whose schedule holds today and its phase; a change makes the state popup
	/// pending for an enrolled player, or for everyone while the tournament is previewed.
	/// </summary>
	private static void refresh_state()
	{
		Schedule schedule = null;
		FeatureState feature_state = FeatureState.Invalid;
		double seconds = 0d;
		for (int i = 0; i < Data.m_schedules.Count && feature_state == FeatureState.Invalid; ++i)
		{
			schedule = Data.m_schedules[i];
			feature_state = schedule.get_state(Main.Date, out seconds);
		}

		if (feature_state == FeatureState.Invalid)
			schedule = null;

		if (schedule == s_schedule && feature_state == s_feature_state)
			return;

		s_schedule = schedule;
		s_feature_state = feature_state;
		s_active_lineage = schedule != null ? schedule.LineageType : LineageType.Invalid;
		s_standings = new List<TournamentServer.Entry>();
		PopupTournamentState.IsPending = IsEnrolled || feature_state == FeatureState.Preview;

		if (on_tournament_state_changed_event != null)
			on_tournament_state_changed_event();
	}

	private static void post_score()
	{
		string lineage = EnumCache.LINEAGE_TYPE[s_active_lineage];
		double income = Math.Max(get_income_per_second_max(s_active_lineage), BuildingManager.get_income_per_second_no_timed_bonus(s_active_lineage));
		SaveSystem.set_double(string.Format(SAVE_KEY_INCOME_PER_SECOND_MAX, lineage), income);
		TournamentServer.post_score(TournamentID, UserID, income);
	}

	/// <summary>
	/// The player's percentile is their rank over the league's size, e.g. 3rd of 9 is the top 34%,
	/// which the top 50% holds; the friend index counts the friends ranked above.
	/// </summary>
	private static void refresh_standings()
	{
		s_standings = TournamentServer.get_standings(TournamentID);
		string user_id = UserID;
		int rank = s_standings.FindIndex(x => x.Id == user_id);
		if (rank < 0)
			return;

		int percent = Mathf.CeilToInt((rank + 1) * 100f / s_standings.Count);
		Percentile percentile = Percentile.TopHundred;
		foreach (Percentile candidate in EnumCache.PERCENTILE.Keys)
		{
			if (candidate != Percentile.Invalid && (int)candidate >= percent && candidate < percentile)
				percentile = candidate;
		}
		CurrentPercentile = percentile;

		List<string> friend_ids = GCFacebookManager.Instance.FriendIds;
		CurrentFriendIndex = s_standings.GetRange(0, rank).FindAll(x => friend_ids.Contains(x.Id)).Count;
		SaveSystem.set_date(string.Format(SAVE_KEY_DATE_CACHED, EnumCache.LINEAGE_TYPE[s_active_lineage]), Main.Date);
	}

	/// <summary>
	/// Joins the league under the Facebook name when logged in, else under the player's name. The
	/// first tournament of a lineage places the player in its lowest league.
	/// </summary>
	private static void enroll()
	{
		string lineage = EnumCache.LINEAGE_TYPE[s_active_lineage];
		SaveSystem.set_bool(get_save_key(SAVE_KEY_ENROLLED), true);
		SaveSystem.set_double(string.Format(SAVE_KEY_INCOME_PER_SECOND_MAX, lineage), 0d);

		if (CurrentLeague == null && Data.m_leagues.Count > 0)
		{
			League league = Data.m_leagues[0];
			for (int i = 1; i < Data.m_leagues.Count; ++i)
			{
				if (Data.m_leagues[i].SortWeight < league.SortWeight)
					league = Data.m_leagues[i];
			}
			SaveSystem.set_string(string.Format(SAVE_KEY_LEAGUE, lineage), league.UniqueID);

			if (on_tournament_assign_league_event != null)
				on_tournament_assign_league_event();
		}

		SaveSystem.set_string(get_save_key(SAVE_KEY_USER_ID), UserID);
		TournamentServer.enroll(TournamentID, UserID, GCFacebookManager.Instance.IsLoggedIn ? GCFacebookManager.Instance.CurrentUser.FullName : PlayerManager.UserName);
		refresh_standings();
		PopupTournamentState.IsPending = true;

		if (on_tournament_enroll_event != null)
			on_tournament_enroll_event();
	}

	/// <summary>
	/// A prestige in the lineage of an active tournament enrolls the player, who then starts from
	/// the prestige like everyone in the league.
	/// </summary>
	private static void on_player_prestige_complete_listener(bool is_reset, PlayerResourceDelta currency_prestige_delta)
	{
		if (s_feature_state != FeatureState.Active || IsEnrolled || currency_prestige_delta == null)
			return;

		if (KingdomManager.get_lineage_type(currency_prestige_delta.PlayerResourceType) == s_active_lineage)
			enroll();
	}

	private static void on_tournament_reward_claim_listener(TournamentReward tournament_reward)
	{
		if (s_schedule != null)
			SaveSystem.set_bool(get_save_key(SAVE_KEY_REWARD_CLAIMED), true);
	}

	#endregion
}
