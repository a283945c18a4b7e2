using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The seasonal festival: which festival runs, its phase (Preview, Active, Concluding), its
/// objectives, decorations and festival-currency rewards. Static facade over the festival
/// definitions serialized on the singleton.
/// </summary>
public class FestivalManager : MonoBehaviourSingleton<FestivalManager>
{
	/// <summary>
	/// The currency each festival is played with; Invalid maps to Invalid.
	/// </summary>
	public static readonly Dictionary<FestivalType, PlayerResourceType> CURRENCY_FESTIVAL = new Dictionary<FestivalType, PlayerResourceType>()
	{
		{ FestivalType.Invalid, PlayerResourceType.Invalid },
		{ FestivalType.CapitalistHill, PlayerResourceType.CurrencyFestivalCapitalistHill },
		{ FestivalType.Christmas, PlayerResourceType.CurrencyFestivalChristmas },
		{ FestivalType.Easter, PlayerResourceType.CurrencyFestivalEaster },
		{ FestivalType.FathersDay, PlayerResourceType.CurrencyFestivalFathersDay },
		{ FestivalType.Halloween, PlayerResourceType.CurrencyFestivalHalloween },
		{ FestivalType.MotoCity, PlayerResourceType.CurrencyFestivalMotoCity },
		{ FestivalType.Spring, PlayerResourceType.CurrencyFestivalSpring },
		{ FestivalType.StPatricks, PlayerResourceType.CurrencyFestivalStPatricks },
		{ FestivalType.Summer, PlayerResourceType.CurrencyFestivalSummer },
		{ FestivalType.SuperBowl, PlayerResourceType.CurrencyFestivalSuperBowl },
		{ FestivalType.Thanksgiving, PlayerResourceType.CurrencyFestivalThanksgiving },
		{ FestivalType.Valentines, PlayerResourceType.CurrencyFestivalValentines },
	};

	#region Events

	/// <summary>
	/// Raised when an objective reward becomes ready; true for a main objective, false for a
	/// sub-objective.
	/// </summary>
	public static event Action<bool> on_festival_reward_available_event;
	public static event Action on_festival_state_changed_event;

	#endregion

	/// <summary>
	/// The dates of one run of a festival.
	/// </summary>
	[Serializable]
	public class Schedule : FeatureSchedule
	{
		[SerializeField] private FestivalType m_festival_type = FestivalType.Invalid;

		public FestivalType FestivalType { get { return m_festival_type; } }
	}

	private const string SAVE_KEY_NUM_VIDEOS = "FestivalManager::NumVideos";
	private const string SAVE_KEY_VIDEO_TIME = "FestivalManager::VideoTime";

	#region Serialized

	[SerializeField] private List<FestivalDefinition> m_festivals = new List<FestivalDefinition>();
	[SerializeField] private List<Schedule> m_schedules = new List<Schedule>();
	[SerializeField] private RewardPlayerResource m_reward_video;
	[SerializeField] private int m_num_daily_videos = 3;

	#endregion

	private static FestivalType s_active_festival = FestivalType.Invalid;
	private static FeatureState s_feature_state = FeatureState.Invalid;
	private static Schedule s_schedule = null;
	private static int s_num_unclaimed_rewards = 0;

	#region Properties

	public static FestivalType ActiveFestival
	{
		get { return s_active_festival; }
	}

	public static PlayerResourceType ActiveCurrencyFestival
	{
		get { return CURRENCY_FESTIVAL[s_active_festival]; }
	}

	public static FeatureState FeatureState
	{
		get { return s_feature_state; }
	}

	public static bool IsAvailable
	{
		get { return s_feature_state != FeatureState.Invalid; }
	}

	/// <summary>
	/// A festival video can be watched while the festival is active, a few times a day.
	/// </summary>
	public static bool IsIncentAvailable
	{
		get { return s_feature_state == FeatureState.Active && NumVideosWatched < Data.m_num_daily_videos; }
	}

	/// <summary>
	/// The ready rewards of every objective of the active festival, sub-objectives included.
	/// </summary>
	public static int NumUnclaimedRewards
	{
		get
		{
			FestivalObjective[] objectives = get_objectives();
			int num = 0;
			for (int i = 0; i < objectives.Length; ++i)
				num += objectives[i].count_unclaimed_rewards();

			return num;
		}
	}

	/// <summary>
	/// The seconds until the festival enters its next phase.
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
	/// The festival videos watched today; the count starts again at the daily reset.
	/// </summary>
	private static int NumVideosWatched
	{
		get
		{
			if (Main.CurrentTime > SaveSystem.get_double(SAVE_KEY_VIDEO_TIME, 0))
			{
				SaveSystem.set_double(SAVE_KEY_VIDEO_TIME, Main.Midnight);
				SaveSystem.set_int(SAVE_KEY_NUM_VIDEOS, 0);
			}

			return SaveSystem.get_int(SAVE_KEY_NUM_VIDEOS, 0);
		}
		set { SaveSystem.set_int(SAVE_KEY_NUM_VIDEOS, value); }
	}

	#endregion

	#region Static Methods

	/// <summary>
	/// Finds the festival running today, then checks every second for the next phase. With no
	/// festival running, the objectives and currency of past festivals are cleared.
	/// </summary>
	public static void setup()
	{
		PlayerResource.on_currency_festival_changed_event -= on_currency_festival_changed_listener;
		PlayerResource.on_currency_festival_changed_event += on_currency_festival_changed_listener;
		RewardBase.on_reward_claim_event -= on_reward_claim_listener;
		RewardBase.on_reward_claim_event += on_reward_claim_listener;

		refresh_state();
		if (s_feature_state == FeatureState.Invalid)
			clear_data();

		start_coroutine(refresh_state_coroutine());
	}

	/// <summary>
	/// The festival currency the reward's objective requires; percent is set to -1 when the
	/// requirement is undefined.
	/// </summary>
	public static double get_currency_festival_required(RewardBase reward, out float percent)
	{
		FestivalObjective[] objectives = get_objectives();
		for (int i = 0; i < objectives.Length; ++i)
		{
			if (objectives[i].Reward == reward)
				return get_currency_festival_required(objectives[i].Requirement, out percent);

			FestivalObjective.SubObjective sub_objective = Array.Find(objectives[i].SubObjectives, x => x.Reward == reward);
			if (sub_objective != null)
				return get_currency_festival_required(sub_objective.Goal, out percent);
		}

		percent = -1f;
		return 0d;
	}

	/// <summary>
	/// The objectives of the active festival; empty when no festival is active.
	/// </summary>
	public static FestivalObjective[] get_objectives()
	{
		FestivalDefinition festival = get_active_definition();
		return (festival != null && festival.Objectives != null) ? festival.Objectives : new FestivalObjective[0];
	}

	/// <summary>
	/// The active festival's art for the decoration type; null when it has none.
	/// </summary>
	public static ResourceID get_resource_id(DecorationType decoration_type)
	{
		FestivalDefinition festival = get_active_definition();
		return festival != null ? festival.get_resource_id(decoration_type) : null;
	}

	/// <summary>
	/// The festival currency the active festival adds to a reward of the reward's tier; null when
	/// it adds none.
	/// </summary>
	public static PlayerResourceDelta get_reward_currency(RewardBase reward)
	{
		FestivalDefinition festival = get_active_definition();
		return (festival != null && reward != null) ? festival.get_reward_currency(reward.TierType) : null;
	}

	/// <summary>
	/// Grants the reward of a festival video; is_successful is false when the video was not
	/// finished.
	/// </summary>
	public static RewardBase incent_video_successful(bool is_successful)
	{
		if (!is_successful || !IsIncentAvailable)
			return null;

		NumVideosWatched = NumVideosWatched + 1;
		return new RewardPlayerResource(Data.m_reward_video, RewardSouce.AdVideo, TierType.Bronze);
	}

	private static double get_currency_festival_required(double required, out float percent)
	{
		percent = (float)(PlayerResourceManager.get_amount(ActiveCurrencyFestival) * 100d / (required > 0d ? required : 1d));
		return required;
	}

	/// <summary>
	/// The festival whose schedule holds today and its phase; on a change the festival's
	/// objectives are set up and its state popup is pending.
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

		FestivalType festival_type = feature_state != FeatureState.Invalid ? schedule.FestivalType : FestivalType.Invalid;
		if (festival_type == s_active_festival && feature_state == s_feature_state)
			return;

		bool is_new_festival = festival_type != s_active_festival;
		s_active_festival = festival_type;
		s_feature_state = feature_state;
		s_schedule = feature_state != FeatureState.Invalid ? schedule : null;

		FestivalDefinition festival = get_active_definition();
		if (festival == null)
			clear_data();
		else if (is_new_festival)
			festival.setup();

		s_num_unclaimed_rewards = NumUnclaimedRewards;
		PopupFestivalState.IsPending = true;

		if (on_festival_state_changed_event != null)
			on_festival_state_changed_event();
	}

	private static IEnumerator refresh_state_coroutine()
	{
		while (true)
		{
			yield return GameHelperTycoon.WAIT_FOR_SECOND;
			refresh_state();
		}
	}

	private static void clear_data()
	{
		for (int i = 0; i < Data.m_festivals.Count; ++i)
		{
			Data.m_festivals[i].clear_data();
			PlayerResourceManager.remove_all(Data.m_festivals[i].PlayerResourceType, PlayerResourceSource.Festival);
		}
	}

	private static void refresh_unclaimed_rewards()
	{
		int num_unclaimed_rewards = NumUnclaimedRewards;
		if (num_unclaimed_rewards > s_num_unclaimed_rewards && on_festival_reward_available_event != null)
			on_festival_reward_available_event(Array.Exists(get_objectives(), x => x.IsRewardReady));

		s_num_unclaimed_rewards = num_unclaimed_rewards;
	}

	private static void on_currency_festival_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source)
	{
		refresh_unclaimed_rewards();
	}

	private static void on_reward_claim_listener(RewardBase reward)
	{
		if (reward.Source == RewardSouce.Festival)
			refresh_unclaimed_rewards();
	}

	private static FestivalDefinition get_active_definition()
	{
		if (s_active_festival == FestivalType.Invalid || Data == null)
			return null;

		return Data.m_festivals.Find(x => x.FestivalType == s_active_festival);
	}

	#endregion
}
