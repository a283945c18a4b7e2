using System;
using UnityEngine;

/// <summary>
/// One achievement with tiers: a statistic reaching a tier's target completes the tier, which the
/// player then claims for its reward.
/// </summary>
[Serializable]
public class Achievement : DefinitionBase
{
	private const string SAVE_KEY_TIER_CLAIMED = "Achievement::{0}::TierClaimed";
	private const string SAVE_KEY_TIER_COMPLETE = "Achievement::{0}::TierComplete";

	[SerializeField] private string m_unique_id;
	[SerializeField] private int m_sort_weight;
	[SerializeField] private StatisticType m_statistic_type = StatisticType.Invalid;
	[SerializeField] private double[] m_targets;
	[SerializeField] private PlayerResourceDelta m_reward;
	[NonSerialized] private string m_display_name;

	public static event Action<Achievement, int> on_achievement_claimed_event;
	public static event Action<Achievement, int> on_achievement_tier_complete_event;

	#region Properties

	public override string UniqueID { get { return m_unique_id; } }
	public override int SortWeight { get { return m_sort_weight; } set { m_sort_weight = value; } }
	public override string DisplayName { get { return m_display_name ?? UniqueID; } }
	public string Description { get; private set; }

	public PlayerResourceDelta Reward { get { return m_reward; } }
	public int NumTiers { get { return m_targets.Length; } }
	public bool IsClaimable { get { return TierClaimed < TierComplete; } }
	public bool IsMaxed { get { return TierClaimed >= NumTiers; } }

	/// <summary>
	/// The target of the first tier not yet claimed (the last one once every tier is claimed).
	/// </summary>
	public double Target { get { return m_targets[Math.Min(TierClaimed, NumTiers - 1)]; } }

	public int TierClaimed
	{
		get { return SaveSystem.get_int(string.Format(SAVE_KEY_TIER_CLAIMED, m_unique_id)); }
		private set { SaveSystem.set_int(string.Format(SAVE_KEY_TIER_CLAIMED, m_unique_id), value); }
	}

	public int TierComplete
	{
		get { return SaveSystem.get_int(string.Format(SAVE_KEY_TIER_COMPLETE, m_unique_id)); }
		private set { SaveSystem.set_int(string.Format(SAVE_KEY_TIER_COMPLETE, m_unique_id), value); }
	}

	/// <summary>
	/// The statistic the tiers count.
	/// </summary>
	public double Value
	{
		get
		{
			switch (m_statistic_type)
			{
				case StatisticType.Taps: return Statistics.get_num_taps_house();
				case StatisticType.PurchasedHouses: return Statistics.get_num_purchases(BuildingType.House);
				case StatisticType.PurchasedFranchises: return Statistics.get_num_purchases(BuildingType.Franchise);
				case StatisticType.UpgradedFranchises: return Statistics.get_num_upgrades(BuildingType.Franchise);
				case StatisticType.AcquiredCurrencyPrestige: return Statistics.get_num_acquired(PlayerResourceType.CurrencyPrestigeA);
			}
			return 0d;
		}
	}

	#endregion

	#region Methods

	public void localize_strings()
	{
		m_display_name = Localization.Get("ACHIEVEMENT_" + m_unique_id);
		Description = Localization.Format("DESCRIPTION_ACHIEVEMENT_" + m_unique_id, StringDefinitions.build_string(Target, 0));
	}

	/// <summary>
	/// Completes the tiers whose targets the statistic has reached, raising the tier complete event
	/// for each.
	/// </summary>
	public void refresh()
	{
		double value = Value;
		while (TierComplete < NumTiers && value >= m_targets[TierComplete])
		{
			TierComplete++;
			if (on_achievement_tier_complete_event != null)
			{
				on_achievement_tier_complete_event(this, TierComplete);
			}
		}
	}

	/// <summary>
	/// Claims the reward of the first completed tier not yet claimed.
	/// </summary>
	public bool claim()
	{
		if (!IsClaimable)
		{
			return false;
		}

		TierClaimed++;
		PlayerResourceManager.add_amount(m_reward, PlayerResourceSource.Achievement);
		localize_strings();

		if (on_achievement_claimed_event != null)
		{
			on_achievement_claimed_event(this, TierClaimed);
		}
		return true;
	}

	#endregion
}
