/*
 * Names and lookup tables shared by the test code. Each event name is a key of EVENT_PARAMS, which
 * lists the parameter keys that event carries. Each of those keys is in turn a key of
 * OBJECT_TYPES, which gives the type of its value. FUNCTION_CALLS maps query names to their result
 * types, and ENUM_LIST collects further types. The fields are readonly, but the collections they
 * hold can still be changed.
 */
using System;
using System.Collections.Generic;

public static class TestConst
{
	public const string ADVISOR = "advisor";
	public const string BUILDING = "building";
	/// <summary>
	/// These two keys and IS_ACTIVE appear only as names in FUNCTION_CALLS, not as event
	/// parameters.
	/// </summary>
	public const string GET_FUNCTIONAL_TEST_STATE = "get_ft_state";
	public const string GET_FUNCTIONAL_TEST_TIME = "get_ft_time";
	public const string FRANCHISE = "franchise";
	public const string FUNCTIONAL_TEST = "functional_test";
	/// <summary>
	/// Carried by both the prestige-complete and resource-changed events; OBJECT_TYPES types it as
	/// double.
	/// </summary>
	public const string DELTA = "delta";
	public const string HOUSE = "house";
	public const string IS_ACTIVE = "is_active";
	public const string IS_NEW_LEVEL = "is_new_level";
	public const string IS_NEW_UNLOCK = "is_new_unlock";
	public const string IS_RESET = "is_reset";
	public const string PLAYER_RESOURCE = "player_resource";
	public const string POPUP = "popup";
	public const string SCREEN = "screen";
	public const string SOURCE = "source";
	public const string TUTORIAL = "tutorial";
	public const string UPGRADE_INFO = "upgrade_info";
	/// <summary>
	/// Each of these eleven event names has an entry in EVENT_PARAMS, and lookups match on the
	/// string value, not on the constant's name.
	/// </summary>
	public const string ON_ADVISOR_COUNT_CHANGED = "on_advisor_count_changed";
	public const string ON_BUILDING_PURCHASE = "on_building_purchase";
	public const string ON_FUNCTIONAL_TEST_COMPLETE = "on_functional_test_complete";
	public const string ON_PLAYER_PRESTIGE_COMPLETE = "on_player_prestige_complete";
	public const string ON_PLAYER_RESOURCE_CHANGED = "on_player_resource_changed";
	public const string ON_POPUP_DISMISS = "on_popup_dismiss";
	public const string ON_POPUP_SHOW = "on_popup_show";
	public const string ON_SCREEN_DISMISS = "on_screen_dimiss";
	public const string ON_SCREEN_SHOW = "on_screen_show";
	public const string ON_TUTORIAL_DISMISS = "on_tutorial_dismiss";
	public const string ON_TUTORIAL_SHOW = "on_tutorial_show";
	
	public const double TOLERANCE_DOUBLE = 0.001;
	/// <summary>
	/// UnitTestManager's timing check allows this much difference, in seconds, between a
	/// WaitForSeconds duration from TIMES and the elapsed Main.CurrentTime.
	/// </summary>
	public const double TOLERANCE_TIME = 0.15;

	/// <summary>
	/// The values are ordered lists. For example, ON_PLAYER_RESOURCE_CHANGED yields
	/// player_resource, delta and source, which OBJECT_TYPES resolves to PlayerResource, double and
	/// string. Every key used here has an OBJECT_TYPES entry, so each parameter can be typed by
	/// lookup.
	/// </summary>
	public static readonly Dictionary<string, List<string>> EVENT_PARAMS = new Dictionary<string, List<string>>
	{
		{ ON_ADVISOR_COUNT_CHANGED, new List<string>
			{
				ADVISOR,
				IS_NEW_LEVEL,
				IS_NEW_UNLOCK,
				SOURCE,
			}
		},
		{ ON_BUILDING_PURCHASE, new List<string>
			{
				BUILDING,
				FRANCHISE,
				HOUSE,
			}
		},
		{ ON_FUNCTIONAL_TEST_COMPLETE, new List<string>
			{
				FUNCTIONAL_TEST,
			}
		},
		{ ON_PLAYER_PRESTIGE_COMPLETE, new List<string>
			{
				IS_RESET,
				DELTA,
			}
		},
		{ ON_PLAYER_RESOURCE_CHANGED, new List<string>
			{
				PLAYER_RESOURCE,
				DELTA,
				SOURCE,
			}
		},
		{ ON_POPUP_DISMISS, new List<string>
			{
				POPUP,
			}
		},
		{ ON_POPUP_SHOW, new List<string>
			{
				POPUP,
			}
		},
		{ ON_SCREEN_DISMISS, new List<string>
			{
				SCREEN,
			}
		},
		{ ON_SCREEN_SHOW, new List<string>
			{
				SCREEN,
			}
		},
		{ ON_TUTORIAL_DISMISS, new List<string>
			{
				TUTORIAL,
			}
		},
		{ ON_TUTORIAL_SHOW, new List<string>
			{
				TUTORIAL,
			}
		},
	};

	/// <summary>
	/// Includes the nested Variant types of four product classes alongside the top-level types.
	/// </summary>
	public static readonly Type[] ENUM_LIST = new Type[]
	{
		typeof(AdvisorRarity),
		typeof(AdvisorSource),
		typeof(AdvisorUnlockType),
		typeof(AssetBundleType),
		typeof(BuildingType),
		typeof(CouponSource),
		typeof(CouponType),
		typeof(FeatureState),
		typeof(FestivalType),
		typeof(FranchiseCategory),
		typeof(FranchiseType),
		typeof(InterstitialPlacement),
		typeof(KingdomType),
		typeof(LineageType),
		typeof(LuckyEventType),
		typeof(NotificationType),
		typeof(Percentile),
		typeof(PerkType),
		typeof(PlayerResourceType),
		typeof(PlayerResourceSource),
		typeof(PriceTier),
		typeof(ProductIAPCurrencyPremium.Variant),
		typeof(ProductIAPSubscription.Variant),
		typeof(ProductShop.Variant),
		typeof(ProductStandardPlayerResource.Variant),
		typeof(ProductSource),
		typeof(ProductTier),
		typeof(QuestType),
		typeof(RewardSouce),
		typeof(SubTier),
		typeof(TierType),
	};

	/// <summary>
	/// Maps a query name to its result type, e.g. get_ft_time to double and get_ft_state to
	/// TestState.
	/// </summary>
	public static readonly Dictionary<string, Type> FUNCTION_CALLS = new Dictionary<string, Type>
	{
		{ GET_FUNCTIONAL_TEST_STATE, typeof(TestState) },
		{ GET_FUNCTIONAL_TEST_TIME, typeof(double) },
		{ IS_ACTIVE, typeof(bool) },
	};

	/// <summary>
	/// One entry per parameter key; the three is_ keys listed here map to bool.
	/// </summary>
	public static readonly Dictionary<string, Type> OBJECT_TYPES = new Dictionary<string, Type>
	{
		{ ADVISOR, typeof(AdvisorBase) },
		{ BUILDING, typeof(BuildingBase) },
		{ DELTA, typeof(double) },
		{ FRANCHISE, typeof(BuildingFranchise) },
		{ FUNCTIONAL_TEST, typeof(FunctionalTest) },
		{ HOUSE, typeof(BuildingHouse) },
		{ IS_NEW_LEVEL, typeof(bool) },
		{ IS_NEW_UNLOCK, typeof(bool) },
		{ IS_RESET, typeof(bool) },
		{ PLAYER_RESOURCE, typeof(PlayerResource) },
		{ POPUP, typeof(PopupBase) },
		{ SCREEN, typeof(ScreenBase) },
		{ SOURCE, typeof(string) },
		{ TUTORIAL, typeof(TutorialBase) },
	};
}
