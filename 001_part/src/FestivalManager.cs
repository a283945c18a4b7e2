using System;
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

	#region Serialized

	[SerializeField] private List<FestivalDefinition> m_festivals = new List<FestivalDefinition>();

	#endregion

	private static FestivalType s_active_festival = FestivalType.Invalid;
	private static FeatureState s_feature_state = FeatureState.Invalid;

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
		get { throw new NotImplementedException(); }
	}

	public static bool IsIncentAvailable
	{
		get { throw new NotImplementedException(); }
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

	/// <summary>
	/// The festival currency the reward's objective requires; percent is set to -1 when the
	/// requirement is undefined.
	/// </summary>
	public static double get_currency_festival_required(RewardBase reward, out float percent)
	{
		throw new NotImplementedException();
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
		throw new NotImplementedException();
	}

	private static FestivalDefinition get_active_definition()
	{
		if (s_active_festival == FestivalType.Invalid || Data == null)
			return null;

		return Data.m_festivals.Find(x => x.FestivalType == s_active_festival);
	}

	#endregion
}
