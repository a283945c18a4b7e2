using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The advisor gacha: a spin of a tier selects an advisor (by the tier's odds per rarity, then by
/// the advisors' weights), and the selected advisor is awarded when its reveal is confirmed. A
/// duplicate is sold for soft currency and still counts towards its next level.
/// </summary>
public class AdvisorGacha
{
	#region Constants
	// Odds of each rarity, one star to five stars, for a spin of each tier.
	private static readonly Dictionary<TierType, int[]> RARITY_WEIGHTS = new Dictionary<TierType, int[]>()
	{
		{ TierType.Bronze, new int[] { 60, 25, 10, 4,  1 } },
		{ TierType.Silver, new int[] { 40, 30, 18, 9,  3 } },
		{ TierType.Gold,   new int[] {  0,  0, 60, 30, 10 } },
	};
	private static readonly Dictionary<TierType, AdvisorSource> SOURCES = new Dictionary<TierType, AdvisorSource>()
	{
		{ TierType.Bronze, AdvisorSource.GachaBronze },
		{ TierType.Silver, AdvisorSource.GachaSilver },
		{ TierType.Gold,   AdvisorSource.GachaGold   },
	};
	// Seconds of the current income a duplicate sells for, by rarity.
	private static readonly double[] REFUND_SECONDS = { 600, 1800, 3600, 7200, 14400 };
	#endregion

	#region Properties
	public AdvisorBase SelectedAdvisor { get; private set; }
	public AdvisorBase DebugAdvisor    { get; private set; }
	public TierType    SelectedTierType { get; private set; }
	#endregion

	#region Methods
	public AdvisorBase award_advisor(TierType tier_type)
	{
		AdvisorBase advisor = select_advisor(tier_type);
		award_selected_advisor();
		return advisor;
	}

	/// <summary>
	/// Draws the advisor of a spin; it is awarded by award_selected_advisor. Null when the tier has
	/// nothing left to draw.
	/// </summary>
	public AdvisorBase select_advisor(TierType tier_type)
	{
		List<AdvisorBase> candidates = get_candidates(tier_type);
		int[] rarity_weights = new int[REFUND_SECONDS.Length];
		for (int i = 0; i < candidates.Count; ++i)
		{
			rarity_weights[(int)candidates[i].Rarity] = RARITY_WEIGHTS[tier_type][(int)candidates[i].Rarity];
		}

		int total = 0;
		for (int i = 0; i < rarity_weights.Length; ++i)
		{
			total += rarity_weights[i];
		}
		AdvisorBase advisor = null;
		if (total > 0)
		{
			int roll = Random.Range(0, total);
			int rarity = 0;
			while (roll >= rarity_weights[rarity])
			{
				roll -= rarity_weights[rarity++];
			}
			advisor = candidates.FindAll(x => (int)x.Rarity == rarity).get_random_weighted_entry();
		}

		SelectedAdvisor  = (DebugAdvisor != null) ? DebugAdvisor : advisor;
		SelectedTierType = tier_type;
		DebugAdvisor     = null;
		return SelectedAdvisor;
	}

	/// <summary>
	/// Awards the selected advisor once; returns the soft currency a duplicate sold for, else 0.
	/// </summary>
	public double award_selected_advisor()
	{
		AdvisorBase advisor = SelectedAdvisor;
		if (advisor == null)
		{
			return 0;
		}
		SelectedAdvisor = null;

		double refund_amount = advisor.IsUnlocked ? get_refund_amount(advisor.Rarity) : 0;
		if (refund_amount > 0)
		{
			PlayerResourceManager.add_amount(KingdomManager.ActiveCurrencySoft, refund_amount, PlayerResourceSource.AdvisorDuplicate);
		}
		advisor.increment_count(1, SOURCES.ContainsKey(SelectedTierType) ? SOURCES[SelectedTierType] : AdvisorSource.Invalid);
		return refund_amount;
	}

	/// <summary>
	/// The advisors a spin of the selected tier can show, and the index of the selected one.
	/// </summary>
	public AdvisorBase[] get_gacha_advisors(out int selected_index)
	{
		List<AdvisorBase> advisors = get_candidates(SelectedTierType);
		if (SelectedAdvisor != null)
		{
			advisors.add_unique(SelectedAdvisor);
		}
		selected_index = advisors.IndexOf(SelectedAdvisor);
		return advisors.ToArray();
	}

	public double get_refund_amount(AdvisorRarity rarity)
	{
		return System.Math.Ceiling(BuildingManager.IncomePerSecond * REFUND_SECONDS.value_or_default((int)rarity));
	}
	#endregion

	#region Helpers
	private static List<AdvisorBase> get_candidates(TierType tier_type)
	{
		List<AdvisorBase> advisors = AdvisorManager.get_advisors(KingdomManager.ActiveLineage, true);
		advisors.cache_weights();
		int[] rarity_weights;
		if (!RARITY_WEIGHTS.TryGetValue(tier_type, out rarity_weights))
		{
			return new List<AdvisorBase>();
		}
		return advisors.FindAll(x => x.Weight > 0 && rarity_weights[(int)x.Rarity] > 0);
	}
	#endregion
}
