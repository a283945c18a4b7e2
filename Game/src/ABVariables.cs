/*
 * Declares the game's remotely tunable settings, each a static readonly field whose constructor
 * registers its name and default and reads the remote value once. Fields initialize in textual
 * order when the class is initialized, so remote values must be available by then; Value is never
 * reassigned, so later remote changes don't reach these fields. Settings are grouped by feature,
 * several hold lists packed into one string, and per-variant settings are arrays of three whose
 * names end in A, B and C.
 */
using System.Collections.Generic;

public static class ABVariables
{
	#region Ads

	/// <summary>
	/// The internal interstitials that limit themselves (a running offer, a daily or weekly
	/// cooldown), the default waterfall of every placement; a new house also asks for a rating.
	/// </summary>
	private const string INTERNAL_INTERSTITIALS = "InternalInterstitialStarterPack,InternalInterstitialCurrencyPremiumSale,InternalInterstitialAdvisorProductAvailable,InternalInterstitialMidasTap";

	/// <summary>
	/// String conversion never fails, so any remote text, including an unknown or misspelled one,
	/// replaces these defaults unchanged.
	/// </summary>
	public static readonly ABVariableString BANNER_ADS_POSITION = new ABVariableString("BANNER_ADS_POSITION", "Bottom");
	public static readonly ABVariableString BANNER_ADS_VARIANT = new ABVariableString("BANNER_ADS_VARIANT", "IAP");

	/// <summary>
	/// Remote booleans must read "true" or "false" in any letter case; anything else throws inside
	/// the constructor, which then keeps the default written here.
	/// </summary>
	public static readonly ABVariableBool INTERSTITIALS_ENABLED = new ABVariableBool("INTERSTITIALS_ENABLED", true);
	public static readonly ABVariableBool INTERSTITIALS_CACHING_ENABLED = new ABVariableBool("INTERSTITIALS_CACHING_ENABLED", true);
	public static readonly ABVariableBool INTERSTITIALS_GAME_START_OBEY_COOLDOWN = new ABVariableBool("INTERSTITIALS_GAME_START_OBEY_COOLDOWN", true);
	public static readonly ABVariableBool INTERSTITIALS_REQUEST_COARSE_LOCATION = new ABVariableBool("INTERSTITIALS_REQUEST_COARSE_LOCATION", false);
	public static readonly ABVariableBool INTERSTITIALS_SHOW_TO_OFFERWALL_USERS = new ABVariableBool("INTERSTITIALS_SHOW_TO_OFFERWALL_USERS", true);
	/// <summary>
	/// The f suffix makes each default a float literal, which the ABVariableFloat constructor
	/// needs; a double such as 300.0 alone would not compile here.
	/// </summary>
	public static readonly ABVariableFloat INTERSTITIALS_COOLDOWN_EXTERNAL = new ABVariableFloat("INTERSTITIALS_COOLDOWN_EXTERNAL", 300.0f);
	public static readonly ABVariableFloat INTERSTITIALS_COOLDOWN_IDLE = new ABVariableFloat("INTERSTITIALS_COOLDOWN_IDLE", 300.0f);
	public static readonly ABVariableFloat INTERSTITIALS_MINIMUM_COOLDOWN = new ABVariableFloat("INTERSTITIALS_MINIMUM_COOLDOWN", 60.0f);
	/// <summary>
	/// A fractional default; whole-number remote text such as "1" still converts, giving 1.0f.
	/// </summary>
	public static readonly ABVariableFloat INTERSTITIALS_RAMP_MULTIPLIER = new ABVariableFloat("INTERSTITIALS_RAMP_MULTIPLIER", 0.02f);
	/// <summary>
	/// Int settings accept only whole-number text: remote "5" converts, while "5.0" fails and
	/// leaves the default.
	/// </summary>
	public static readonly ABVariableInt INTERSTITIALS_REQUIRED_LEVEL_EXTERNAL = new ABVariableInt("INTERSTITIALS_REQUIRED_LEVEL_EXTERNAL", 5);
	/// <summary>
	/// Limits and times pair up: by default 3 per 3600 for the external cap and 6 per 3600 for the
	/// global one, twice as many; each of the four has its own key, so a remote change to one pair
	/// doesn't keep that ratio.
	/// </summary>
	public static readonly ABVariableInt INTERSTITIALS_EXTERNAL_FREQUENCY_CAP_LIMIT = new ABVariableInt("INTERSTITIALS_EXTERNAL_FREQUENCY_CAP_LIMIT", 3);
	public static readonly ABVariableFloat INTERSTITIALS_EXTERNAL_FREQUENCY_CAP_TIME = new ABVariableFloat("INTERSTITIALS_EXTERNAL_FREQUENCY_CAP_TIME", 3600.0f);
	public static readonly ABVariableInt INTERSTITIALS_GLOBAL_FREQUENCY_CAP_LIMIT = new ABVariableInt("INTERSTITIALS_GLOBAL_FREQUENCY_CAP_LIMIT", 6);
	public static readonly ABVariableFloat INTERSTITIALS_GLOBAL_FREQUENCY_CAP_TIME = new ABVariableFloat("INTERSTITIALS_GLOBAL_FREQUENCY_CAP_TIME", 3600.0f);

	/// <summary>
	/// One availability switch per placement, all true by default; every name is its own remote
	/// key, so each can be overridden without touching the others.
	/// </summary>
	public static readonly ABVariableBool INTERSTITIALS_EXTERNAL_AVAILABLE_BUY_HOUSE = new ABVariableBool("INTERSTITIALS_EXTERNAL_AVAILABLE_BUY_HOUSE", true);
	public static readonly ABVariableBool INTERSTITIALS_EXTERNAL_AVAILABLE_GAME_QUIT = new ABVariableBool("INTERSTITIALS_EXTERNAL_AVAILABLE_GAME_QUIT", true);
	public static readonly ABVariableBool INTERSTITIALS_EXTERNAL_AVAILABLE_GAME_START = new ABVariableBool("INTERSTITIALS_EXTERNAL_AVAILABLE_GAME_START", true);
	public static readonly ABVariableBool INTERSTITIALS_EXTERNAL_AVAILABLE_IDLE = new ABVariableBool("INTERSTITIALS_EXTERNAL_AVAILABLE_IDLE", true);
	public static readonly ABVariableBool INTERSTITIALS_EXTERNAL_AVAILABLE_LUCKY_EVENT_AD_DECLINED = new ABVariableBool("INTERSTITIALS_EXTERNAL_AVAILABLE_LUCKY_EVENT_AD_DECLINED", true);
	public static readonly ABVariableBool INTERSTITIALS_EXTERNAL_AVAILABLE_LUCKY_EVENT_LUMP_SUM = new ABVariableBool("INTERSTITIALS_EXTERNAL_AVAILABLE_LUCKY_EVENT_LUMP_SUM", true);
	public static readonly ABVariableBool INTERSTITIALS_EXTERNAL_AVAILABLE_LUCKY_EVENT_TIMER = new ABVariableBool("INTERSTITIALS_EXTERNAL_AVAILABLE_LUCKY_EVENT_TIMER", true);
	public static readonly ABVariableBool INTERSTITIALS_EXTERNAL_AVAILABLE_POPUP_ADVISOR_GACHA_DISMISS = new ABVariableBool("INTERSTITIALS_EXTERNAL_AVAILABLE_POPUP_ADVISOR_GACHA_DISMISS", true);
	public static readonly ABVariableBool INTERSTITIALS_EXTERNAL_AVAILABLE_POPUP_CONFIRMATION_DISMISS = new ABVariableBool("INTERSTITIALS_EXTERNAL_AVAILABLE_POPUP_CONFIRMATION_DISMISS", true);
	public static readonly ABVariableBool INTERSTITIALS_EXTERNAL_AVAILABLE_POPUP_NOT_ENOUGH_CURRENCY_DISMISS = new ABVariableBool("INTERSTITIALS_EXTERNAL_AVAILABLE_POPUP_NOT_ENOUGH_CURRENCY_DISMISS", true);
	public static readonly ABVariableBool INTERSTITIALS_EXTERNAL_AVAILABLE_POPUP_PROFIT_BOOST_DISMISS = new ABVariableBool("INTERSTITIALS_EXTERNAL_AVAILABLE_POPUP_PROFIT_BOOST_DISMISS", true);
	public static readonly ABVariableBool INTERSTITIALS_EXTERNAL_AVAILABLE_POPUP_REBUILD_DISMISS = new ABVariableBool("INTERSTITIALS_EXTERNAL_AVAILABLE_POPUP_REBUILD_DISMISS", true);
	public static readonly ABVariableBool INTERSTITIALS_EXTERNAL_AVAILABLE_SCREEN_MAP_SHOW = new ABVariableBool("INTERSTITIALS_EXTERNAL_AVAILABLE_SCREEN_MAP_SHOW", true);
	public static readonly ABVariableBool INTERSTITIALS_EXTERNAL_AVAILABLE_SWAP_ADVISOR = new ABVariableBool("INTERSTITIALS_EXTERNAL_AVAILABLE_SWAP_ADVISOR", true);
	public static readonly ABVariableBool INTERSTITIALS_EXTERNAL_AVAILABLE_TOAST_HOUSE = new ABVariableBool("INTERSTITIALS_EXTERNAL_AVAILABLE_TOAST_HOUSE", true);
	public static readonly ABVariableBool INTERSTITIALS_EXTERNAL_AVAILABLE_TOAST_LUCKY_EVENT = new ABVariableBool("INTERSTITIALS_EXTERNAL_AVAILABLE_TOAST_LUCKY_EVENT", true);

	/// <summary>
	/// Each waterfall is a comma-separated list of names whose default starts with the shared
	/// constant, so editing INTERNAL_INTERSTITIALS changes every one of these defaults at once; a
	/// remote value replaces a whole list rather than adding to it.
	/// </summary>
	public static readonly ABVariableString INTERSTITIALS_WATERFALL_ADVISOR_SWAP = new ABVariableString("INTERSTITIALS_WATERFALL_ADVISOR_SWAP", INTERNAL_INTERSTITIALS);
	/// <summary>
	/// Both operands are constants, so the compiler joins them into one string: the four shared
	/// names followed by a fifth, giving this default five entries.
	/// </summary>
	public static readonly ABVariableString INTERSTITIALS_WATERFALL_BUY_HOUSE = new ABVariableString("INTERSTITIALS_WATERFALL_BUY_HOUSE", INTERNAL_INTERSTITIALS + ",InternalInterstitialRateUs");
	public static readonly ABVariableString INTERSTITIALS_WATERFALL_GAME_START = new ABVariableString("INTERSTITIALS_WATERFALL_GAME_START", INTERNAL_INTERSTITIALS);
	public static readonly ABVariableString INTERSTITIALS_WATERFALL_IDLE = new ABVariableString("INTERSTITIALS_WATERFALL_IDLE", INTERNAL_INTERSTITIALS);
	public static readonly ABVariableString INTERSTITIALS_WATERFALL_LUCKY_EVENT_AD_DECLINED = new ABVariableString("INTERSTITIALS_WATERFALL_LUCKY_EVENT_AD_DECLINED", INTERNAL_INTERSTITIALS);
	public static readonly ABVariableString INTERSTITIALS_WATERFALL_LUCKY_EVENT_LUMP_SUM = new ABVariableString("INTERSTITIALS_WATERFALL_LUCKY_EVENT_LUMP_SUM", INTERNAL_INTERSTITIALS);
	public static readonly ABVariableString INTERSTITIALS_WATERFALL_LUCKY_EVENT_TIMER = new ABVariableString("INTERSTITIALS_WATERFALL_LUCKY_EVENT_TIMER", INTERNAL_INTERSTITIALS);
	public static readonly ABVariableString INTERSTITIALS_WATERFALL_POPUP_ADVISOR_GACHA_DISMISS = new ABVariableString("INTERSTITIALS_WATERFALL_POPUP_ADVISOR_GACHA_DISMISS", INTERNAL_INTERSTITIALS);
	public static readonly ABVariableString INTERSTITIALS_WATERFALL_POPUP_CONFIRMATION_DISMISS = new ABVariableString("INTERSTITIALS_WATERFALL_POPUP_CONFIRMATION_DISMISS", INTERNAL_INTERSTITIALS);
	public static readonly ABVariableString INTERSTITIALS_WATERFALL_POPUP_NOT_ENOUGH_CURRENCY_DISMISS = new ABVariableString("INTERSTITIALS_WATERFALL_POPUP_NOT_ENOUGH_CURRENCY_DISMISS", INTERNAL_INTERSTITIALS);
	public static readonly ABVariableString INTERSTITIALS_WATERFALL_POPUP_PROFIT_BOOST_DISMISS = new ABVariableString("INTERSTITIALS_WATERFALL_POPUP_PROFIT_BOOST_DISMISS", INTERNAL_INTERSTITIALS);
	public static readonly ABVariableString INTERSTITIALS_WATERFALL_POPUP_REBUILD_DISMISS = new ABVariableString("INTERSTITIALS_WATERFALL_POPUP_REBUILD_DISMISS", INTERNAL_INTERSTITIALS);
	public static readonly ABVariableString INTERSTITIALS_WATERFALL_SCREEN_MENU_DISMISS = new ABVariableString("INTERSTITIALS_WATERFALL_SCREEN_MENU_DISMISS", INTERNAL_INTERSTITIALS);
	public static readonly ABVariableString INTERSTITIALS_WATERFALL_TOAST_HOUSE = new ABVariableString("INTERSTITIALS_WATERFALL_TOAST_HOUSE", INTERNAL_INTERSTITIALS);
	public static readonly ABVariableString INTERSTITIALS_WATERFALL_TOAST_LUCKY_EVENT = new ABVariableString("INTERSTITIALS_WATERFALL_TOAST_LUCKY_EVENT", INTERNAL_INTERSTITIALS);

	/// <summary>
	/// Video settings mix a switch, int counts and a list string; the int ones reject remote text
	/// with a decimal point.
	/// </summary>
	public static readonly ABVariableBool VIDEO_CACHING_ENABLED = new ABVariableBool("VIDEO_CACHING_ENABLED", true);
	public static readonly ABVariableInt VIDEO_GLOBAL_LIMIT = new ABVariableInt("VIDEO_GLOBAL_LIMIT", 20);
	public static readonly ABVariableBool VIDEO_REWARD_CRATE_AVAILABLE = new ABVariableBool("VIDEO_REWARD_CRATE_AVAILABLE", true);
	/// <summary>
	/// The crate cooldown default of 3600 is the same number as the hour-long caps above, but it is
	/// an int here, so remote "3600.5" would be rejected and leave 3600.
	/// </summary>
	public static readonly ABVariableInt VIDEO_REWARD_CRATE_COOLDOWN = new ABVariableInt("VIDEO_REWARD_CRATE_COOLDOWN", 3600);
	public static readonly ABVariableString VIDEO_REWARD_CRATE_FORCED_EXCHANGES = new ABVariableString("VIDEO_REWARD_CRATE_FORCED_EXCHANGES", string.Empty);
	public static readonly ABVariableInt VIDEO_REWARD_CRATE_REQUIRED_LEVEL = new ABVariableInt("VIDEO_REWARD_CRATE_REQUIRED_LEVEL", 3);

	#endregion

	#region Offer Walls

	/// <summary>
	/// The wall starts disabled while its two tutorial steps start enabled; each has its own key,
	/// so enabling the wall remotely leaves the tutorial switches as they are.
	/// </summary>
	public static readonly ABVariableBool IRON_SOURCE_OFFER_WALL_ENABLED = new ABVariableBool("IRON_SOURCE_OFFER_WALL_ENABLED", false);
	public static readonly ABVariableBool IRON_SOURCE_OFFER_WALL_TUTORIAL_00 = new ABVariableBool("IRON_SOURCE_OFFER_WALL_TUTORIAL_00", true);
	public static readonly ABVariableBool IRON_SOURCE_OFFER_WALL_TUTORIAL_01 = new ABVariableBool("IRON_SOURCE_OFFER_WALL_TUTORIAL_01", true);

	/// <summary>
	/// 86400 is 24 × 3600, so by default the second toast cooldown is 24 times the first, in
	/// whatever unit both are read.
	/// </summary>
	public static readonly ABVariableInt OFFER_WALL_TOAST_COOLDOWN = new ABVariableInt("OFFER_WALL_TOAST_COOLDOWN", 3600);
	public static readonly ABVariableInt OFFER_WALL_TOAST_COOLDOWN_IAP = new ABVariableInt("OFFER_WALL_TOAST_COOLDOWN_IAP", 86400);
	public static readonly ABVariableInt OFFER_WALL_TOAST_LOW_GEMS_TRIGGER = new ABVariableInt("OFFER_WALL_TOAST_LOW_GEMS_TRIGGER", 10);
	public static readonly ABVariableInt OFFER_WALL_TOAST_MIN_LEVEL = new ABVariableInt("OFFER_WALL_TOAST_MIN_LEVEL", 5);
	/// <summary>
	/// The one float in this group; remote text with a decimal point works here but not in the int
	/// settings around it.
	/// </summary>
	public static readonly ABVariableFloat OFFER_WALL_TOAST_TIME_ON = new ABVariableFloat("OFFER_WALL_TOAST_TIME_ON", 10.0f);
	public static readonly ABVariableBool OFFER_WALL_TUTORIAL = new ABVariableBool("OFFER_WALL_TUTORIAL", true);

	/// <summary>
	/// An integer selector defaulting to 0; remote text must be a plain whole number or the 0
	/// stays.
	/// </summary>
	public static readonly ABVariableInt TAPJOY_METHOD = new ABVariableInt("TAPJOY_METHOD", 0);
	public static readonly ABVariableBool TAPJOY_POPUP_PENDING = new ABVariableBool("TAPJOY_POPUP_PENDING", true);
	public static readonly ABVariableInt TAPJOY_REQUIRED_LEVEL = new ABVariableInt("TAPJOY_REQUIRED_LEVEL", 5);
	public static readonly ABVariableInt TAPJOY_REQUIRED_PROGRESSION_INDEX = new ABVariableInt("TAPJOY_REQUIRED_PROGRESSION_INDEX", 5);
	public static readonly ABVariableBool TAPJOY_SHOW_IN_MENU = new ABVariableBool("TAPJOY_SHOW_IN_MENU", true);
	public static readonly ABVariableString TAPJOY_SUPPORT_URL = new ABVariableString("TAPJOY_SUPPORT_URL", "http://localhost/support");
	public static readonly ABVariableBool TAPJOY_TUTORIAL = new ABVariableBool("TAPJOY_TUTORIAL", true);

	#endregion

	#region Cross Promo

	/// <summary>
	/// Variant numbers are plain ints starting at 1; nothing here bounds them, so a remote number
	/// with no matching variant is kept as it stands.
	/// </summary>
	public static readonly ABVariableInt CROSS_PROMO_BUTTON_VARIANT = new ABVariableInt("CROSS_PROMO_BUTTON_VARIANT", 1);
	public static readonly ABVariableInt CROSS_PROMO_POPUP_VARIANT = new ABVariableInt("CROSS_PROMO_POPUP_VARIANT", 1);
	public static readonly ABVariableString CROSS_PROMO_WATERFALL = new ABVariableString("CROSS_PROMO_WATERFALL", string.Empty);

	#endregion

	#region Currency

	public static readonly ABVariableInt CURRENCY_PREMIUM_DAILY_FREE_LIMIT = new ABVariableInt("CURRENCY_PREMIUM_DAILY_FREE_LIMIT", 5);
	public static readonly ABVariableFloat CURRENCY_PREMIUM_SPAWN_RATE_MULTIPLIER = new ABVariableFloat("CURRENCY_PREMIUM_SPAWN_RATE_MULTIPLIER", 1.0f);
	public static readonly ABVariableBool CURRENCY_PREMIUM_SUBSCRIPTION_ENABLED = new ABVariableBool("CURRENCY_PREMIUM_SUBSCRIPTION_ENABLED", true);
	public static readonly ABVariableInt CURRENCY_PREMIUM_SUBSCRIPTION_REQUIRED_LEVEL = new ABVariableInt("CURRENCY_PREMIUM_SUBSCRIPTION_REQUIRED_LEVEL", 5);
	/// <summary>
	/// Unlike the fields around it, a plain dictionary created empty; entries must be added after
	/// construction, and each ABVariableInt put in it registers itself like the fields do when it
	/// is built.
	/// </summary>
	public static readonly Dictionary<string, ABVariableInt> CURRENCY_PREMIUM_SALE_GIFT_AMOUNTS = new Dictionary<string, ABVariableInt>();
	public static readonly ABVariableInt SOCIAL_CRATE_KEY_DAILY_FREE_LIMIT = new ABVariableInt("SOCIAL_CRATE_KEY_DAILY_FREE_LIMIT", 3);

	#endregion

	#region Daily Gift

	public static readonly ABVariableInt DAILY_GIFT_COOLDOWN = new ABVariableInt("DAILY_GIFT_COOLDOWN", 86400);
	/// <summary>
	/// A count and a name in one string, separated by a space.
	/// </summary>
	public static readonly ABVariableString DAILY_GIFT_FIRST_REWARD = new ABVariableString("DAILY_GIFT_FIRST_REWARD", "5 CurrencyPremium");
	public static readonly ABVariableBool DAILY_GIFT_TUTORIAL = new ABVariableBool("DAILY_GIFT_TUTORIAL", true);
	/// <summary>
	/// The three draw weights total 60 + 30 + 10 = 100, so by default each reads as a percentage;
	/// changing one remotely alters the total unless the others change with it.
	/// </summary>
	public static readonly ABVariableInt DAILY_GIFT_WEIGHT_CURRENCY_PREMIUM_01 = new ABVariableInt("DAILY_GIFT_WEIGHT_CURRENCY_PREMIUM_01", 60);
	public static readonly ABVariableInt DAILY_GIFT_WEIGHT_CURRENCY_PREMIUM_03 = new ABVariableInt("DAILY_GIFT_WEIGHT_CURRENCY_PREMIUM_03", 30);
	public static readonly ABVariableInt DAILY_GIFT_WEIGHT_CURRENCY_PREMIUM_05 = new ABVariableInt("DAILY_GIFT_WEIGHT_CURRENCY_PREMIUM_05", 10);

	#endregion

	#region Debug

	/// <summary>
	/// Debug switches default to off and the starting amounts to 0, so without remote overrides
	/// none of them has any effect.
	/// </summary>
	public static readonly ABVariableBool DEBUG_ALLOW_TIME_CHEATING = new ABVariableBool("DEBUG_ALLOW_TIME_CHEATING", false);
	/// <summary>
	/// The misspelled text is the remote key itself; the string must keep exactly this spelling for
	/// a remote override to be found.
	/// </summary>
	public static readonly ABVariableBool DEBUG_FUCNTIONAL_TESTS = new ABVariableBool("DEBUG_FUCNTIONAL_TESTS", false);
	public static readonly ABVariableInt DEBUG_STARTING_CURRENCY_PREMIUM = new ABVariableInt("DEBUG_STARTING_CURRENCY_PREMIUM", 0);
	public static readonly ABVariableInt DEBUG_STARTING_INCOME_MULTIPLIER = new ABVariableInt("DEBUG_STARTING_INCOME_MULTIPLIER", 0);

	#endregion

	#region Festival

	public static readonly ABVariableString FESTIVAL_DATE_ACTIVE = new ABVariableString("FESTIVAL_DATE_ACTIVE", "2026-12-08 04:00:00");

	#endregion

	#region Fortune Wheel

	public static readonly ABVariableBool FORTUNE_WHEEL_AVAILABLE = new ABVariableBool("FORTUNE_WHEEL_AVAILABLE", true);
	public static readonly ABVariableInt FORTUNE_WHEEL_NUM_DAILY_VIDEOS = new ABVariableInt("FORTUNE_WHEEL_NUM_DAILY_VIDEOS", 3);

	#endregion

	#region Gem Boost

	public static readonly ABVariableInt GEM_BOOST_DURATION = new ABVariableInt("GEM_BOOST_DURATION", 3600);
	/// <summary>
	/// Three tiers, one per line, each two space-separated numbers: 2 50, 3 100 and 5 200; the
	/// escape is a real newline in the default, so a remote override must carry real line breaks to
	/// keep that layout.
	/// </summary>
	public static readonly ABVariableString GEM_BOOST_TIERS = new ABVariableString("GEM_BOOST_TIERS", "2 50\n3 100\n5 200");

	#endregion

	#region Gold Empire

	/// <summary>
	/// Base prices are text such as "1E+15", which is 10^15; as string tunables they reach callers
	/// unparsed, and indices 0, 1 and 2 match the suffixes A, B and C.
	/// </summary>
	public static readonly ABVariableString[] GOLD_EMPIRE_PRODUCT_SOFT_PRICE_BASE = new ABVariableString[]
	{
		new ABVariableString("GOLD_EMPIRE_PRODUCT_SOFT_PRICE_BASE_A", "1E+15"),
		new ABVariableString("GOLD_EMPIRE_PRODUCT_SOFT_PRICE_BASE_B", "1E+15"),
		new ABVariableString("GOLD_EMPIRE_PRODUCT_SOFT_PRICE_BASE_C", "1E+15"),
	};
	/// <summary>
	/// The default is the enum member cast to int, so a remote override must give that enum's
	/// underlying number; the member's name fails int conversion and keeps the default.
	/// </summary>
	public static readonly ABVariableInt GOLD_EMPIRE_UNLOCK_FRANCHISE = new ABVariableInt("GOLD_EMPIRE_UNLOCK_FRANCHISE", (int)FranchiseType.MuseumOfRiches);

	#endregion

	#region Menu

	public static readonly ABVariableBool IS_UPDATE_AVAILABLE = new ABVariableBool("IS_UPDATE_AVAILABLE", false);
	/// <summary>
	/// Three menu timers share the 86400 default but each reads its own key, so one can be tuned
	/// without the others.
	/// </summary>
	public static readonly ABVariableFloat MENU_IAP_DELAY_TIME = new ABVariableFloat("MENU_IAP_DELAY_TIME", 86400.0f);
	public static readonly ABVariableInt MENU_LOW_CURRENCY_PREMIUM_AMOUNT = new ABVariableInt("MENU_LOW_CURRENCY_PREMIUM_AMOUNT", 10);
	public static readonly ABVariableFloat MENU_OFFER_WALL_INACTIVE_TIME = new ABVariableFloat("MENU_OFFER_WALL_INACTIVE_TIME", 86400.0f);
	public static readonly ABVariableFloat MENU_SALE_COOLDOWN = new ABVariableFloat("MENU_SALE_COOLDOWN", 86400.0f);
	public static readonly ABVariableBool MENU_SALE_ENABLED = new ABVariableBool("MENU_SALE_ENABLED", true);
	public static readonly ABVariableFloat MENU_SUGGESTED_PRESTIGE_AMOUNT = new ABVariableFloat("MENU_SUGGESTED_PRESTIGE_AMOUNT", 0.2f);
	/// <summary>
	/// One minimum per variant; index 0, 1 and 2 map to suffixes A, B and C, and every element
	/// registers on its own key.
	/// </summary>
	public static readonly ABVariableFloat[] MENU_MINIMUM_PRESTIGE_AMOUNT = new ABVariableFloat[]
	{
		new ABVariableFloat("MENU_MINIMUM_PRESTIGE_AMOUNT_A", 1.0f),
		new ABVariableFloat("MENU_MINIMUM_PRESTIGE_AMOUNT_B", 1.0f),
		new ABVariableFloat("MENU_MINIMUM_PRESTIGE_AMOUNT_C", 1.0f),
	};

	public static readonly ABVariableString RATE_US_FEEDBACK_LOCALIZATION_KEY = new ABVariableString("RATE_US_FEEDBACK_LOCALIZATION_KEY", "LABEL_RATE_US_FEEDBACK");
	public static readonly ABVariableString RATE_US_RATE_LOCALIZATION_KEY = new ABVariableString("RATE_US_RATE_LOCALIZATION_KEY", "LABEL_RATE_US_RATE");

	#endregion

	#region Prestige

	/// <summary>
	/// Five parallel arrays of three; the same index picks one variant across all of them, so a new
	/// variant needs an element in each array with a matching suffix.
	/// </summary>
	public static readonly ABVariableFloat[] PRESTIGE_CURRENCY_SOFT_COEFFICIENT = new ABVariableFloat[]
	{
		new ABVariableFloat("PRESTIGE_CURRENCY_SOFT_COEFFICIENT_A", 0.1f),
		new ABVariableFloat("PRESTIGE_CURRENCY_SOFT_COEFFICIENT_B", 0.1f),
		new ABVariableFloat("PRESTIGE_CURRENCY_SOFT_COEFFICIENT_C", 0.1f),
	};
	public static readonly ABVariableFloat[] PRESTIGE_EARNED_COEFFICIENT = new ABVariableFloat[]
	{
		new ABVariableFloat("PRESTIGE_EARNED_COEFFICIENT_A", 1.0f),
		new ABVariableFloat("PRESTIGE_EARNED_COEFFICIENT_B", 1.0f),
		new ABVariableFloat("PRESTIGE_EARNED_COEFFICIENT_C", 1.0f),
	};
	/// <summary>
	/// The exponent and root are independent floats, so remote text such as "11.5" is accepted for
	/// either.
	/// </summary>
	public static readonly ABVariableFloat[] PRESTIGE_EARNED_EXPONENT = new ABVariableFloat[]
	{
		new ABVariableFloat("PRESTIGE_EARNED_EXPONENT_A", 12.0f),
		new ABVariableFloat("PRESTIGE_EARNED_EXPONENT_B", 12.0f),
		new ABVariableFloat("PRESTIGE_EARNED_EXPONENT_C", 12.0f),
	};
	public static readonly ABVariableFloat[] PRESTIGE_EARNED_ROOT = new ABVariableFloat[]
	{
		new ABVariableFloat("PRESTIGE_EARNED_ROOT_A", 2.0f),
		new ABVariableFloat("PRESTIGE_EARNED_ROOT_B", 2.0f),
		new ABVariableFloat("PRESTIGE_EARNED_ROOT_C", 2.0f),
	};
	public static readonly ABVariableFloat[] PRESTIGE_INCOME_COEFFICIENT = new ABVariableFloat[]
	{
		new ABVariableFloat("PRESTIGE_INCOME_COEFFICIENT_A", 0.02f),
		new ABVariableFloat("PRESTIGE_INCOME_COEFFICIENT_B", 0.02f),
		new ABVariableFloat("PRESTIGE_INCOME_COEFFICIENT_C", 0.02f),
	};

	#endregion

	#region Profit Boost

	/// <summary>
	/// Four pipe-separated weights, 60, 25, 10 and 5, which total 100.
	/// </summary>
	public static readonly ABVariableString PROFIT_BOOST_BONUS_WEIGHTS = new ABVariableString("PROFIT_BOOST_BONUS_WEIGHTS", "60|25|10|5");
	public static readonly ABVariableBool PROFIT_BOOST_IS_VIDEO_ENABLED = new ABVariableBool("PROFIT_BOOST_IS_VIDEO_ENABLED", true);
	/// <summary>
	/// Four caps, each 3 by default and each under its own key.
	/// </summary>
	public static readonly ABVariableInt PROFIT_BOOST_MAX_ADDITIONS = new ABVariableInt("PROFIT_BOOST_MAX_ADDITIONS", 3);
	public static readonly ABVariableInt PROFIT_BOOST_MAX_PURCHASES = new ABVariableInt("PROFIT_BOOST_MAX_PURCHASES", 3);
	public static readonly ABVariableInt PROFIT_BOOST_MAX_TOKENS = new ABVariableInt("PROFIT_BOOST_MAX_TOKENS", 3);
	public static readonly ABVariableInt PROFIT_BOOST_MAX_VIDEOS = new ABVariableInt("PROFIT_BOOST_MAX_VIDEOS", 3);

	#endregion

	#region Shop

	/// <summary>
	/// Starts empty like the sale gift amounts; its entries register only once they are built, so
	/// find returns null for their names until then.
	/// </summary>
	public static readonly Dictionary<string, ABVariableInt> SHOP_EXTRA_CURRENCY_PREMIUM = new Dictionary<string, ABVariableInt>();
	public static readonly ABVariableBool SHOP_FESTIVAL_PROGRESSION_AVAILABLE = new ABVariableBool("SHOP_FESTIVAL_PROGRESSION_AVAILABLE", true);
	public static readonly ABVariableString SHOP_FESTIVAL_PROGRESSION_PRICE_TIER = new ABVariableString("SHOP_FESTIVAL_PROGRESSION_PRICE_TIER", string.Empty);
	public static readonly ABVariableBool SHOP_FREE_GEMS_BUTTON = new ABVariableBool("SHOP_FREE_GEMS_BUTTON", true);
	public static readonly ABVariableFloat SHOP_LATENCY_DELTA = new ABVariableFloat("SHOP_LATENCY_DELTA", 0.1f);
	public static readonly ABVariableInt SHOP_PRESTIGE_COST = new ABVariableInt("SHOP_PRESTIGE_COST", 100);

	/// <summary>
	/// Any remote text replaces "Default" here, even a layout name that is unknown, since string
	/// conversion never fails.
	/// </summary>
	public static readonly ABVariableString STARTER_PACK_POPUP_LAYOUT = new ABVariableString("STARTER_PACK_POPUP_LAYOUT", "Default");
	public static readonly ABVariableBool STARTER_PACK_POPUP_SHOW_BONUS_BOX = new ABVariableBool("STARTER_PACK_POPUP_SHOW_BONUS_BOX", true);
	public static readonly ABVariableBool STARTER_PACK_POPUP_SHOW_TIMER = new ABVariableBool("STARTER_PACK_POPUP_SHOW_TIMER", true);
	public static readonly ABVariableBool STARTER_PACK_POPUP_SHOW_VIP = new ABVariableBool("STARTER_PACK_POPUP_SHOW_VIP", true);
	public static readonly ABVariableInt STARTER_PACK_REQUIRED_LEVEL = new ABVariableInt("STARTER_PACK_REQUIRED_LEVEL", 3);
	public static readonly ABVariableBool STARTER_PACK_SHOW_IN_SHOP = new ABVariableBool("STARTER_PACK_SHOW_IN_SHOP", true);
	public static readonly ABVariableBool STARTER_PACK_TUTORIAL = new ABVariableBool("STARTER_PACK_TUTORIAL", true);
	public static readonly ABVariableInt STARTER_POPUP_CURRENCY_PREMIUM_RPI = new ABVariableInt("STARTER_POPUP_CURRENCY_PREMIUM_RPI", 3);

	#endregion

	#region Social

	/// <summary>
	/// Eight ascending pipe-separated counts: 1, 3, 5, 10, 15, 20, 30 and 50.
	/// </summary>
	public static readonly ABVariableString SOCIAL_FRIEND_REQUIREMENTS = new ABVariableString("SOCIAL_FRIEND_REQUIREMENTS", "1|3|5|10|15|20|30|50");
	public static readonly ABVariableString SOCIAL_FRIEND_REWARDS = new ABVariableString("SOCIAL_FRIEND_REWARDS", string.Empty);
	public static readonly ABVariableInt SOCIAL_INVITE_LIMIT_PER_DAY = new ABVariableInt("SOCIAL_INVITE_LIMIT_PER_DAY", 5);
	public static readonly ABVariableInt SOCIAL_REQUEST_LIMIT_PER_DAY = new ABVariableInt("SOCIAL_REQUEST_LIMIT_PER_DAY", 10);
	public static readonly ABVariableInt SOCIAL_REQUIRED_LEVEL = new ABVariableInt("SOCIAL_REQUIRED_LEVEL", 7);

	#endregion

	#region Time

	/// <summary>
	/// A float heartbeat beside two int cheat limits; only the first accepts a remote value with a
	/// decimal point.
	/// </summary>
	public static readonly ABVariableFloat CLOUD_SAVE_HEARTBEAT_DURATION = new ABVariableFloat("CLOUD_SAVE_HEARTBEAT_DURATION", 300.0f);
	public static readonly ABVariableInt TIME_CHEAT_COUNT = new ABVariableInt("TIME_CHEAT_COUNT", 3);
	public static readonly ABVariableInt TIME_CHEAT_DAYS = new ABVariableInt("TIME_CHEAT_DAYS", 1);

	#endregion

	#region Tutorials

	public static readonly ABVariableString LUCKY_EVENTS_LOCALIZATION_KEY = new ABVariableString("LUCKY_EVENTS_LOCALIZATION_KEY", "LABEL_LUCKY_EVENTS");
	public static readonly ABVariableFloat TUTORIAL_COOLDOWN = new ABVariableFloat("TUTORIAL_COOLDOWN", 60.0f);
	public static readonly ABVariableInt TUTORIAL_GREAT_JOB_COUNT = new ABVariableInt("TUTORIAL_GREAT_JOB_COUNT", 3);
	public static readonly ABVariableString TUTORIAL_PRESTIGE_PERK_STEP_ZERO_LOCALIZATION_KEY = new ABVariableString("TUTORIAL_PRESTIGE_PERK_STEP_ZERO_LOCALIZATION_KEY", "TUTORIAL_PRESTIGE_PERK_00");
	public static readonly ABVariableString TUTORIAL_PRESTIGE_PERK_STEP_ONE_LOCALIZATION_KEY = new ABVariableString("TUTORIAL_PRESTIGE_PERK_STEP_ONE_LOCALIZATION_KEY", "TUTORIAL_PRESTIGE_PERK_01");
	public static readonly ABVariableString TUTORIAL_PRESTIGE_PERK_STEP_TWO_LOCALIZATION_KEY = new ABVariableString("TUTORIAL_PRESTIGE_PERK_STEP_TWO_LOCALIZATION_KEY", "TUTORIAL_PRESTIGE_PERK_02");
	/// <summary>
	/// Cooldown and show count are separate int keys, so raising one remotely leaves the other at
	/// its default.
	/// </summary>
	public static readonly ABVariableInt TUTORIAL_PRESTIGE_REMINDER_COOLDOWN = new ABVariableInt("TUTORIAL_PRESTIGE_REMINDER_COOLDOWN", 86400);
	public static readonly ABVariableString TUTORIAL_PRESTIGE_REMINDER_LOCALIZATION_KEY = new ABVariableString("TUTORIAL_PRESTIGE_REMINDER_LOCALIZATION_KEY", "TUTORIAL_PRESTIGE_REMINDER");
	public static readonly ABVariableInt TUTORIAL_PRESTIGE_REMINDER_SHOW_COUNT = new ABVariableInt("TUTORIAL_PRESTIGE_REMINDER_SHOW_COUNT", 3);

	#endregion
}
