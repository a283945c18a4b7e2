/*
 * Caches, for each of several enums, an array of its distinct values in ascending numeric order,
 * filled once by the static constructor and filled again each time setup is called.
 */
using System;
using System.Linq;

public static class EnumList
{
	#region Variables and Properties

	public static AssetBundleType[] ASSET_BUNDLE_TYPE { get; private set; }
	public static FeatureState[] FEATURE_STATE { get; private set; }
	public static FranchiseType[] FRANCHISE_TYPE { get; private set; }
	public static InterstitialPlacement[] INTERSTITIAL_PLACEMENT { get; private set; }
	public static KingdomType[] KINGDOM_TYPE { get; private set; }
	public static LineageType[] LINEAGE_TYPE { get; private set; }
	public static PlayerResourceSource[] PLAYER_RESOURCE_SOURCE { get; private set; }
	public static PlayerResourceType[] PLAYER_RESOURCE_TYPE { get; private set; }
	public static ProfitBoostBonus.State[] PROFIT_BOOST_BONUS_STATE { get; private set; }
	public static QuestType[] QUEST_TYPE { get; private set; }

	#endregion

	#region Setup

	static EnumList()
	{
		setup();
	}

	public static void setup()
	{
		ASSET_BUNDLE_TYPE = get_values<AssetBundleType>();
		FEATURE_STATE = get_values<FeatureState>();
		FRANCHISE_TYPE = get_values<FranchiseType>();
		INTERSTITIAL_PLACEMENT = get_values<InterstitialPlacement>();
		KINGDOM_TYPE = get_values<KingdomType>();
		LINEAGE_TYPE = get_values<LineageType>();
		PLAYER_RESOURCE_SOURCE = get_values<PlayerResourceSource>();
		PLAYER_RESOURCE_TYPE = get_values<PlayerResourceType>();
		PROFIT_BOOST_BONUS_STATE = get_values<ProfitBoostBonus.State>();
		QUEST_TYPE = get_values<QuestType>();
	}

	private static T[] get_values<T>() where T : struct, IConvertible
	{
		// Enum.GetValues repeats a value once per alias, so Distinct keeps one copy, and ordering
		// by Convert.ToInt64 sorts by number: an enum with Invalid = -1, A and B yields [-1, 0,
		// 1], with Invalid first.
		return Enum.GetValues(typeof(T)).Cast<T>().Distinct().OrderBy(x => Convert.ToInt64(x)).ToArray();
	}

	#endregion
}
