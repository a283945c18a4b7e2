/*
 * Turns game-wide events into analytics events and forwards them, as MetricEventData objects
 * carrying string key/value dictionaries, to the Metrics layer. A few milestones also go to
 * attribution SDKs through send_cpe_event. setup subscribes static listeners to events raised by
 * many game systems, builds the per-resource key tables, registers global data, flushes events
 * queued before it ran, and starts a persisted heartbeat. Each listener fills a dictionary, often
 * enlarged by the append_* helpers with progression, UI, festival and tournament snapshots, and
 * hands it to track_event. track_event queues events until setup finishes and otherwise adds live
 * balances and session length. Shared static state links listeners: show timestamps pair each
 * popup or screen show with its dismiss, token flags are set by token changes and read by the
 * advisor and prestige events, and a saved pending-IAP amount links premium purchases to later
 * premium spending.
 */
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using UnityEngine;

/// <summary>
/// All logic is static. The MonoBehaviourSingleton base supplies the instance through which the
/// static code starts coroutines, and it calls on_stop_all_coroutines, which this class overrides
/// to reset its coroutine handles.
/// </summary>
public class GameMetrics : MonoBehaviourSingleton<GameMetrics>
{
    //-----------------------------------------------------------------------------
    // Constants - Numeric
    private const float HEARTBEAT_RATE = 600f;
    /// <summary>
    /// The heartbeat coroutine wakes every 30 seconds and subtracts 30 from a saved 600-second
    /// countdown. A Heartbeat event therefore goes out after 20 unpaused polls (600 / 30 = 20),
    /// roughly ten minutes of unpaused play.
    /// </summary>
    private const float HEARTBEAT_POLL_RATE = 30f;
    /// <summary>
    /// player_level_coroutine waits this many seconds after a player level change before it gathers
    /// progression data and sends the LevelUp event, so the snapshot reflects the state five
    /// seconds later, not the instant of the change.
    /// </summary>
    private const float MAX_FRANCHISE_TIER_DELAY = 5f;

    //-----------------------------------------------------------------------------
    // Constants - String (Save Data)
    private const string SAVE_KEY_HEARTBEAT_SECONDS_REMAINING = "GameMetrics::HeartbeatSecondsRemaining";
    /// <summary>
    /// Both keys are read and written only through the AmountPendingIAP and
    /// HeartbeatSecondsRemaining properties via SaveSystem. Because of that, the pending-IAP amount
    /// and the heartbeat countdown carry over between sessions instead of restarting.
    /// </summary>
    private const string SAVE_KEY_AMOUNT_PENDING_IAP         = "GameMetrics::AmountPendingIAP";

    //-----------------------------------------------------------------------------
    // Constants - String (Metric Values)
    // Each uniquely named event (sub) type 1 is an object that concerns the game on an abstract level. This is like a package that includes any number of things. Example: Notification, Business, Promo.
    // Each uniquely named event (sub) type 2 is an optional additional level that is used to group event (sub) type 3 events. Example: Offers Screen, Shop Screen.
    // Each event is given a value and is associated with resource data, if applicable. For example, Building Level, Income, Duration, etc.
    // Please follow the dictionary's existing indent structure as a reminder of the relationship between types (subtypes) and object (event) descriptions.
    private const string SUBTYPE_1_FACEBOOK               = "Facebook";
    private const string SUBTYPE_1_FEEDBACK               = "Feedback";
    private const string SUBTYPE_1_FESTIVAL               = "Festival";
    private const string SUBTYPE_1_FREE_OFFERS            = "FreeOffers";
    private const string SUBTYPE_1_GAMEPLAY               = "Gameplay";
    private const string SUBTYPE_1_MONETIZATION           = "Monetization";
    private const string SUBTYPE_1_NOTIFICATION           = "Notifications";
    private const string SUBTYPE_1_RESOURCES              = "Resources";
    private const string SUBTYPE_1_UI                     = "UI";

    /// <summary>
    /// Second-level groupings, passed right after the SUBTYPE_1 argument of MetricEventData. Some
    /// listeners put a player-resource name, a reward-source name, or a SUBTYPE_3 value in that
    /// position instead, so the second slot is not limited to these constants.
    /// </summary>
    private const string SUBTYPE_2_ADVISORS                   = "Advisors";
    private const string SUBTYPE_2_BUSINESS_BONUS             = "BusinessBonus";
    private const string SUBTYPE_2_CROSS_PROMO                = "CrossPromo";
    private const string SUBTYPE_2_DAILY_GIFT                 = "DailyGift";
    private const string SUBTYPE_2_DECISION_TREE              = "DecisionTree";
    private const string SUBTYPE_2_DIALOGS                    = "Dialogs";
    private const string SUBTYPE_2_FUNNELS                    = "Funnels";
    private const string SUBTYPE_2_GAME_CENTER                = "GameCenter";
    private const string SUBTYPE_2_GOLD_EMPIRE                = "GoldEmpire";
    private const string SUBTYPE_2_GOOGLE_PLAY_GAMES          = "GooglePlayGames";
    private const string SUBTYPE_2_HUD                        = "HUD";
    private const string SUBTYPE_2_OFFERS                     = "Offers";
    private const string SUBTYPE_2_PROGRESSION                = "Progression";
    private const string SUBTYPE_2_QUEST                      = "Quest";
    private const string SUBTYPE_2_RATE_US                    = "RateUs";
    private const string SUBTYPE_2_STARTER_PACK               = "StarterPack";
    private const string SUBTYPE_2_TOASTS                     = "Toasts";
    private const string SUBTYPE_2_TOURNAMENT                 = "Tournament"; // tag:tournament
    private const string SUBTYPE_2_WIDGET                     = "Widget";

    /// <summary>
    /// Third-level categories; get_ui_category chooses among several of these for popups and
    /// screens. Some values differ from their constant names, such as
    /// SUBTYPE_3_CURRENCY_PREMIUM_REWARDS sending "GemRewards". The string value, not the constant
    /// name, is what reaches Metrics.
    /// </summary>
    private const string SUBTYPE_3_ACHIEVEMENTS               = "Achievements";
    private const string SUBTYPE_3_ADVISOR_COLLECTION         = "AdvisorCollection";
    private const string SUBTYPE_3_CONFIRMATION               = "Confirmation";
    private const string SUBTYPE_3_CURRENCY_PREMIUM_REWARDS   = "GemRewards";
    private const string SUBTYPE_3_CRATE_KEY_REWARDS          = "CrateKeyRewards";
    private const string SUBTYPE_3_BUSINESS                   = "Business";
    private const string SUBTYPE_3_BUSINESS_BONUS             = "BusinessBonus";
    private const string SUBTYPE_3_FEATURE_INFO               = "FeatureInfo";
    private const string SUBTYPE_3_FESTIVAL                   = "Festival";
    private const string SUBTYPE_3_FORTUNE_WHEEL              = "FortuneWheel";
    private const string SUBTYPE_3_GAMEPLAY                   = "Gameplay";
    private const string SUBTYPE_3_HOUSE                      = "House";
    private const string SUBTYPE_3_IRON_SOURCE                = "IronSource";
    private const string SUBTYPE_3_LEADERBOARDS               = "Leaderboards";
    private const string SUBTYPE_3_MENU                       = "Menu";
    private const string SUBTYPE_3_PROFIT_BOOST               = "ProfitBoost";
    private const string SUBTYPE_3_PROMO                      = "Promo";
    private const string SUBTYPE_3_REWARD_VAULT               = "RewardVault";
    private const string SUBTYPE_3_SHOP                       = "Shop";
    private const string SUBTYPE_3_TAPJOY                     = "Tapjoy";
    private const string SUBTYPE_3_TUTORIAL                   = "Tutorial";
    private const string SUBTYPE_3_VIDEO                      = "Video";

    //-----------------------------------------------------------------------------
    // Constants - String (Metric Data Keys)
    private const string DATA_KEY_ACTIVATED                  = "Activated";
    /// <summary>
    /// Keys of the event dictionaries. Several are also reused as event names or plain values:
    /// EARNED, SPENT, PRESSED, CLAIMED, DISPLAYED and DISMISSED as event names, VIDEO and SPIN as
    /// Type values, REQUIREMENT as a CompletionType value. Editing one of these strings changes
    /// both the key and those event names.
    /// </summary>
    private const string DATA_KEY_ADVISOR_ADJECENT           = "AdjacentAdvisors";
    private const string DATA_KEY_ADVISOR_COUNT              = "TotalCount";
    private const string DATA_KEY_ADVISOR_COUNT_GACHA        = "GachaCount";
    private const string DATA_KEY_ADVISOR_COUNT_SHOP         = "ShopCount";
    private const string DATA_KEY_ADVISOR_COUNT_SHOP_DAY     = "ShopCountDaily";
    private const string DATA_KEY_ADVISOR_ID                 = "AdvisorID";
    private const string DATA_KEY_ADVISOR_SWAPPED_IN         = "AdvisorSwappedIn";
    private const string DATA_KEY_ADVISOR_SWAPPED_OUT        = "AdvisorSwappedOut";
    private const string DATA_KEY_AMOUNT                     = "Amount";
    private const string DATA_KEY_AMOUNT_PENDING_IAP         = "AmountPendingIAP";
    private const string DATA_KEY_AVAILABLE                  = "Available";
    private const string DATA_KEY_BIZ_BONUS_TYPE             = "BizBonusType";
    private const string DATA_KEY_CHURN                      = "Churn";
    private const string DATA_KEY_CITY_ID                    = "CityID";
    private const string DATA_KEY_CLAIMED                    = "Claimed";
    private const string DATA_KEY_COMPLETION_ORDER           = "CompletionOrder";
    private const string DATA_KEY_COMPLETION_TYPE            = "CompletionType";
    private const string DATA_KEY_CONSECUTIVE_DAYS           = "ConsecutiveDays";
    private const string DATA_KEY_COST                       = "Cost";
    private const string DATA_KEY_COUNTRY_CODE               = "CountryCode";
    private const string DATA_KEY_COUNTRY_NAME               = "CountryName";
    private const string DATA_KEY_CURRENCY_PREMIUM_REFUND    = "GemRefund";
    private const string DATA_KEY_CURRENT_DATE               = "Date";
    private const string DATA_KEY_CURRENT_TIME               = "CurrentTime";
    private const string DATA_KEY_DAY_NUMBER                 = "DayNumber";
    private const string DATA_KEY_DECLINED                   = "Declined";
    private const string DATA_KEY_DISMISSED                  = "Dismissed";
    private const string DATA_KEY_DISPLAYED                  = "Displayed";
    private const string DATA_KEY_EARNED                     = "Earned";
    private const string DATA_KEY_ENABLED                    = "Enabled";
    private const string DATA_KEY_EXPIRED                    = "Expired";
    private const string DATA_KEY_FEATURE_STATE              = "FeatureState";
    private const string DATA_KEY_FESTIVAL_TYPE              = "FestivalType";
    private const string DATA_KEY_FREE_RESOURCE_TYPE         = "FreeResourceType";
    private const string DATA_KEY_FREE_RESOURCE_USED         = "FreeResourceUsed";
    private const string DATA_KEY_GACHA_TYPE                 = "GachaWheel";
    private const string DATA_KEY_GACHA_SPINS                = "SpinCount";
    private const string DATA_KEY_HIGHEST_IAP_USD            = "HighestIAPUSD";
    private const string DATA_KEY_INSTALL_TIME               = "InstallTime";
    private const string DATA_KEY_LEAGUE                     = "League";
    private const string DATA_KEY_LANGUAGE                   = "Language";
    private const string DATA_KEY_LEVEL                      = "Level";
    private const string DATA_KEY_LEVEL_GACHA                = "LevelFromGacha";
    private const string DATA_KEY_LEVEL_SHOP                 = "LevelFromShop";
    private const string DATA_KEY_LEVEL_UP                   = "LevelUp";
    private const string DATA_KEY_LINEAGE                    = "Lineage";
    private const string DATA_KEY_MIDAS_TAP_LEVEL            = "MidasTapLevel";
    private const string DATA_KEY_NAME                       = "Name";
    private const string DATA_KEY_NEW_ADVISOR                = "NewAdvisor";
    private const string DATA_KEY_NUMBER_FORMAT_CURRENT      = "NumberFormatCurrent";
    private const string DATA_KEY_NUMBER_FORMAT_LPV          = "NumberFormatLPV";
    private const string DATA_KEY_NUM_QUESTS                 = "NumQuests";
    private const string DATA_KEY_NUM_QUEST_REWARDS          = "NumQuestRewards";
    private const string DATA_KEY_NUM_TOURNAMENT_ENROLLED    = "EnrolledInTournament"; // tag:tournament
    private const string DATA_KEY_NUM_TOURNAMENT_GUEST       = "IsGuest"; // tag:tournament, tag:guest
    private const string DATA_KEY_NUM_TOURNAMENT_REWARDS     = "NumTournamentRewards"; // tag:tournament
    private const string DATA_KEY_OFFER_DISPLAYED            = "OfferDisplayed";
    private const string DATA_KEY_OBJECTIVE                  = "Objective";
    private const string DATA_KEY_PACKAGE                    = "Package";
    private const string DATA_KEY_PALETTE_ID                 = "PaletteID";
    private const string DATA_KEY_PALETTE_SWAPPED_IN         = "PaletteSwappedIn";
    private const string DATA_KEY_PALETTE_SWAPPED_OUT        = "PaletteSwappedOut";
    private const string DATA_KEY_PERCENTILE                 = "Percentile";
    private const string DATA_KEY_PLACEMENT                  = "Placement";
    private const string DATA_KEY_POPUP_NAME                 = "PopupName";
    private const string DATA_KEY_PRESSED                    = "Pressed";
    private const string DATA_KEY_PRICE                      = "Price";
    private const string DATA_KEY_PRICE_STATUS               = "PriceStatus";
    private const string DATA_KEY_PRIORITY                   = "Priority";
    private const string DATA_KEY_QUEST_LIST                 = "QuestList";
    private const string DATA_KEY_REFRESHED                  = "Refreshed";
    private const string DATA_KEY_REQUIREMENT                = "Requirement";
    private const string DATA_KEY_REMAINING                  = "Remaining";
    private const string DATA_KEY_REWARD_TIER                = "RewardTier";
    private const string DATA_KEY_REWARD_TYPE                = "RewardType";
    private const string DATA_KEY_SALE                       = "GemSaleActive";
    private const string DATA_KEY_SECONDS_SINCE_UPGRADE      = "SecondsSinceUpgrade";
    private const string DATA_KEY_SECONDS_THIS_LEVEL         = "SecondsThisLevel";
    private const string DATA_KEY_SCREEN_NAME                = "ScreenName";
    private const string DATA_KEY_SECTION                    = "Section";
    private const string DATA_KEY_SHOW_SOURCE                = "ShowSource";
    private const string DATA_KEY_SOURCE                     = "Source";
    private const string DATA_KEY_SPENT                      = "Spent";
    private const string DATA_KEY_SPIN                       = "Spin";
    private const string DATA_KEY_STATUS                     = "Status";
    private const string DATA_KEY_TIME                       = "Time";
    private const string DATA_KEY_TIME_CHEATER               = "TimeCheater";
    private const string DATA_KEY_TIME_CHEAT_COUNTER         = "TimeCheatCounter";
    private const string DATA_KEY_TIME_SINCE_INSTALL         = "TimeSinceInstall";
    private const string DATA_KEY_TOTAL_IAP_USD              = "TotalIAPUSD";
    private const string DATA_KEY_TYPE                       = "Type";
    private const string DATA_KEY_USED_IAP                   = "UsedIAP";
    private const string DATA_KEY_VIDEO                      = "Video";

    /// <summary>
    /// CURRENT_CITY and CURRENT_PLAYER_LEVEL are registered as global event data and refreshed by
    /// the kingdom and level listeners. CURRENT_SESSION_LENGTH is written into each event by
    /// track_event, and AD_TRACKING is added by append_progression_data.
    /// </summary>
    private const string DATA_KEY_AD_TRACKING        = "IsAdTrackingEnabled";
    private const string DATA_KEY_CURRENT_CITY       = "CurrentCity";
    private const string DATA_KEY_CURRENT_PLAYER_LEVEL       = "CurrentPlayerLevel";
    private const string DATA_KEY_CURRENT_SESSION_LENGTH   = "CurrentSessionLength";
    private const string DATA_KEY_USER_NAME          = "UserName";
    private const string DATA_KEY_USER_ID            = "UserID";

    /// <summary>
    /// Per-level counters written by append_progression_data alongside the lifetime counters below.
    /// </summary>
    private const string DATA_KEY_BUSINESS_UPGRADES_THIS_LEVEL          = "BusinessUpgradesThisLevel";
    private const string DATA_KEY_CURRENCY_PREMIUM_SPENT_THIS_LEVEL     = "PremiumCurrencySpentThisLevel";
    
    /// <summary>
    /// Lifetime counters sent by append_progression_data. fetch_game_info prints the same figures
    /// under literal text labels, so changing a key string here does not change the labels in that
    /// report.
    /// </summary>
    private const string DATA_KEY_LIFETIME_ADVISORS_COLLECTED           = "LifetimeAdvisorsCollected";
    private const string DATA_KEY_LIFETIME_BUSINESSES                   = "LifetimeBusinesses";
    private const string DATA_KEY_LIFETIME_BUSINESS_UPGRADES            = "LifetimeBusinessUpgrades";
    private const string DATA_KEY_LIFETIME_HOUSES                       = "LifetimeHouses";
    private const string DATA_KEY_LIFETIME_IN_APP                       = "LifetimeTimeInApp";
    private const string DATA_KEY_LIFETIME_MIDAS_TAP_LEVEL              = "LifetimeMidasTapLevel";
    private const string DATA_KEY_LIFETIME_OFFERWALLS_COMPLETED         = "LifetimeOfferwallsCompleted";
    private const string DATA_KEY_LIFETIME_OFFERWALL_PRIMARY_CURRENCY_GAINED     = "LifetimeOfferwallPrimaryCurrencyGained";
    private const string DATA_KEY_LIFETIME_PRESTIGES                    = "LifetimePrestiges";
    private const string DATA_KEY_LIFETIME_PURCHASES_COMPLETED          = "LifetimePurchasesCompleted";
    private const string DATA_KEY_LIFETIME_SESSION_NUMBER               = "LifetimeSessionNumber";
    private const string DATA_KEY_LIFETIME_TAPS                         = "LifetimeTaps";
    private const string DATA_KEY_LIFETIME_VIDEOS_COMPLETED             = "LifetimeVideosCompleted";
    private const string DATA_KEY_OFFERWALL_PREMIUM_CURRENCY_GAINED_THIS_LEVEL  = "OfferwallPrimaryCurrencyGainedThisLevel";
    private const string DATA_KEY_VIDEOS_COMPLETED_THIS_LEVEL           = "VideosCompletedThisLevel";

    //-----------------------------------------------------------------------------
    // Static Variables
    private static readonly YieldInstruction WAIT_FOR_HEARTBEAT     = new WaitForSeconds(HEARTBEAT_POLL_RATE);
    /// <summary>
    /// Each WaitForSeconds is created once and shared by every run of its coroutine, so a wait
    /// allocates no new object. The heartbeat one holds HEARTBEAT_POLL_RATE and the level-up one
    /// holds MAX_FRANCHISE_TIER_DELAY.
    /// </summary>
    private static readonly YieldInstruction WAIT_FOR_MAX_FRANCHISE_TIER    = new WaitForSeconds(MAX_FRANCHISE_TIER_DELAY);
    
    /// <summary>
    /// These five per-resource key tables start empty; setup fills them from
    /// Statistics.SAVE_KEY_PLAYER_RESOURCE_ACQUIRED and then pads them with "NULL". The append
    /// helpers skip any key equal to "NULL", but track_event, setup_global_data and some listeners
    /// index DATA_KEY_PLAYER_RESOURCE_CURRENT directly, and the Dictionary indexer throws
    /// KeyNotFoundException for a type with no entry.
    /// </summary>
    private static readonly Dictionary<PlayerResourceType, string> DATA_KEY_PLAYER_RESOURCE_ACQUIRED   = new Dictionary<PlayerResourceType, string>();
    private static readonly Dictionary<PlayerResourceType, string> DATA_KEY_PLAYER_RESOURCE_ACQUIRED_LEVEL   = new Dictionary<PlayerResourceType, string>();
    private static readonly Dictionary<PlayerResourceType, string> DATA_KEY_PLAYER_RESOURCE_CURRENT = new Dictionary<PlayerResourceType, string>();
    private static readonly Dictionary<PlayerResourceType, string> DATA_KEY_PLAYER_RESOURCE_SPENT   = new Dictionary<PlayerResourceType, string>();
    private static readonly Dictionary<PlayerResourceType, string> DATA_KEY_PLAYER_RESOURCE_SPENT_LEVEL   = new Dictionary<PlayerResourceType, string>();
    /// <summary>
    /// Only the three soft currencies get a profit-per-second key. setup pads the remaining
    /// resource types with "NULL", so append_profit_per_second writes nothing for them.
    /// </summary>
    private static readonly Dictionary<PlayerResourceType, string> DATA_KEY_CURRENCY_SOFT_PPS     = new Dictionary<PlayerResourceType, string>()
    {
        {PlayerResourceType.CurrencySoftA,   "PPS_A"},
        {PlayerResourceType.CurrencySoftB,   "PPS_B"},
        {PlayerResourceType.CurrencySoftC,   "PPS_C"}
    };

    /// <summary>
    /// Indexed instead of calling bool.ToString at each site; the values are bool.TrueString and
    /// bool.FalseString, "True" and "False".
    /// </summary>
    private static readonly Dictionary<bool, string> BOOL_NAME = new Dictionary<bool, string>()
    { { true, bool.TrueString }, { false, bool.FalseString } };

    /// <summary>
    /// Holds events passed to track_event before setup sets s_metrics_initialized.
    /// send_queued_events drains it in first-in, first-out order.
    /// </summary>
    private static Queue<MetricEventData> s_event_queue = new Queue<MetricEventData>();
    /// <summary>
    /// Game notifications collected within one frame, later sent as a single "Local" event by
    /// notifications_coroutine and then cleared.
    /// </summary>
    private static List<GameNotificationBase> s_notifications = new List<GameNotificationBase>(10);
    /// <summary>
    /// Time.time recorded when a popup or screen is shown, keyed only by ClassName and shared by
    /// popups and screens. A second show of a name that is still recorded is ignored, and a dismiss
    /// with no recorded show sends nothing.
    /// </summary>
    private static Dictionary<string, float> s_ui_show_time = new Dictionary<string, float>();
    /// <summary>
    /// Each handle stays non-null while its coroutine is pending. The coroutine clears it on
    /// finishing, and on_stop_all_coroutines clears it when coroutines are stopped.
    /// </summary>
    private static Coroutine s_coroutine_player_level = null;
    private static Coroutine s_coroutine_notifications = null;
    /// <summary>
    /// Set to the gacha token type by on_token_changed_listener. on_advisor_count_changed_listener
    /// reads it and resets it to Invalid; on_gacha_user_choice_listener only reads it.
    /// </summary>
    private static PlayerResourceType s_token_gacha_used = PlayerResourceType.Invalid;
    /// <summary>
    /// False until setup has built the key tables and registered global data; while false,
    /// track_event queues instead of sending.
    /// </summary>
    private static bool s_metrics_initialized = false;
    /// <summary>
    /// Set by a TokenPrestige change and read then cleared by the next prestige reset event.
    /// </summary>
    private static bool s_token_prestige_used = false;

    //-----------------------------------------------------------------------------
    // Properties
    public static double NumBytesSent
    {
        // Passes through the byte counter kept by Metrics.
        get { return Metrics.NumBytesSent; }
    }

    /// <summary>
    /// Saved premium currency bought via IAP and not yet matched by premium spending. Each IAP adds
    /// its premium amount and each spend subtracts, floored at 0. Example: buy 100, spend 30 leaves
    /// 70 with UsedIAP True; spending 80 more gives max(0, 70 - 80) = 0.
    /// </summary>
    private static double AmountPendingIAP
    {
        get { return SaveSystem.get_double(SAVE_KEY_AMOUNT_PENDING_IAP); }
        set { SaveSystem.set_double(SAVE_KEY_AMOUNT_PENDING_IAP, value); }
    }

    /// <summary>
    /// Saved heartbeat countdown in seconds, read with HEARTBEAT_RATE passed to
    /// SaveSystem.get_float as the fallback. Every get and set goes through SaveSystem, so the
    /// coroutine's -= performs one read and one write.
    /// </summary>
    private static float HeartbeatSecondsRemaining
    {
        get { return SaveSystem.get_float(SAVE_KEY_HEARTBEAT_SECONDS_REMAINING, HEARTBEAT_RATE); }
        set { SaveSystem.set_float(SAVE_KEY_HEARTBEAT_SECONDS_REMAINING, value); }
    }

    //-----------------------------------------------------------------------------
    // Static Methods
    public static void setup()
    {
        // Metrics.initialize runs only from on_advertiser_id_obtained_listener, so subscribing to
        // the advertiser ID event comes first. If subscribing throws, setup returns at once: no
        // listeners, no key tables, no flush and no heartbeat, and later events stay queued.
        try
        {
            DeviceUtilities.OnAdvertiserIDObtained += on_advertiser_id_obtained_listener;
        }
        catch (System.Exception) { return; }

        // Listeners are attached before the key tables below are filled; listeners that index
        // DATA_KEY_PLAYER_RESOURCE_CURRENT rely on the tables being filled by the time they fire.
        add_listeners();

        //In the event a new item is added, be sure to inject a "NULL" string in SAVE_KEY_PLAYER_RESOURCE_ACQUIRED" to prevent the values from being tracked.
        foreach (var pair in Statistics.SAVE_KEY_PLAYER_RESOURCE_ACQUIRED)
        {
            // Resources whose Statistics save key is empty or "NULL" get no generated keys here;
            // the padding below gives them the "NULL" sentinel, so every append helper skips them.
            if (string.IsNullOrEmpty(pair.Value) || (pair.Value == "NULL")) continue;

            var resource = pair.Key;
            var resource_name = EnumCache.PLAYER_RESOURCE_TYPE[resource];

            // Each kept resource gets five keys built from its EnumCache name. A name "CrateKey"
            // yields "CrateKeyAcquired", "CrateKeyAcquiredLevel", "CrateKeyCurrent",
            // "CrateKeySpent" and "CrateKeySpentLevel".
            DATA_KEY_PLAYER_RESOURCE_ACQUIRED[resource] = string.Format("{0}Acquired", resource_name);
            DATA_KEY_PLAYER_RESOURCE_ACQUIRED_LEVEL[resource] = string.Format("{0}AcquiredLevel", resource_name);
            DATA_KEY_PLAYER_RESOURCE_CURRENT[resource] = string.Format("{0}Current", resource_name);
            DATA_KEY_PLAYER_RESOURCE_SPENT[resource] = string.Format("{0}Spent", resource_name);
            DATA_KEY_PLAYER_RESOURCE_SPENT_LEVEL[resource] = string.Format("{0}SpentLevel", resource_name);

            
        }

        // The "NULL" passed here is the same sentinel that append_player_resource_data and
        // append_profit_per_second compare against before they use a key.
        GameHelperTycoon.pad_missing_enums(DATA_KEY_PLAYER_RESOURCE_ACQUIRED, "NULL");
        GameHelperTycoon.pad_missing_enums(DATA_KEY_PLAYER_RESOURCE_ACQUIRED_LEVEL, "NULL");
        GameHelperTycoon.pad_missing_enums(DATA_KEY_PLAYER_RESOURCE_CURRENT, "NULL");
        GameHelperTycoon.pad_missing_enums(DATA_KEY_PLAYER_RESOURCE_SPENT, "NULL");
        GameHelperTycoon.pad_missing_enums(DATA_KEY_PLAYER_RESOURCE_SPENT_LEVEL, "NULL");
        GameHelperTycoon.pad_missing_enums(DATA_KEY_CURRENCY_SOFT_PPS, "NULL");
        // UI_SHOW_SOURCE is padded the same way. The show and dismiss listeners, append_ui_data
        // and on_purchase_click_listener index it directly, without TryGetValue.
        GameHelperTycoon.pad_missing_enums(EnumCache.UI_SHOW_SOURCE, "NULL");

        // The order matters. Global data must exist before the flag flips, and the flag must be
        // true before flushing, because send_queued_events returns early while it is false and
        // track_event would put each event straight back into the queue.
        setup_global_data();
        s_metrics_initialized = true;
        // Queued events are enriched now, at flush time, so they carry the balances and session
        // length of this moment, not of when they were raised.
        send_queued_events();

        // Started once from setup and runs for the life of the singleton, looping forever.
        MonoBehaviourSingleton<GameMetrics>.start_coroutine(heartbeat_coroutine());
    }

    /// <summary>
    /// Builds a readable text report of the player's state for display or support. It mirrors the
    /// analytics snapshot but formats numbers with StringDefinitions.double_to_string and adds
    /// device and login dates, asset bundle availability and active advisors. It has no side
    /// effects on the metrics state.
    /// </summary>
    public static string fetch_game_info()
    {
        // 1024 is only the starting capacity; the builder grows as lines are appended.
        var sb = new StringBuilder(1024);
        sb.AppendLine("UserName: " + PlayerManager.UserName);
        sb.AppendLine("UserID: " + PlayerManager.UserID);
        sb.AppendLine("CurrentPlayerLevel: " + PlayerManager.Level);
        sb.AppendLine("LifetimeTimeInApp: " + Main.SecondsInGame);
        sb.AppendLine("LifetimeSessionNumber: " + Main.Session);
        sb.AppendLine("IsAdTrackingEnabled: " + BOOL_NAME[DeviceUtilities.IsAdTrackingEnabled]);

        // This loop and the two below start at index 1, so the first entry of each EnumList array
        // is never reported.
        for (int i = 1; i < EnumList.ASSET_BUNDLE_TYPE.Length; ++i)
        {
            var asset_bundle_type = EnumList.ASSET_BUNDLE_TYPE[i];
            sb.AppendLine(string.Format("AssetBundle [{0}] : {1}",
                EnumCache.ASSET_BUNDLE_TYPE[asset_bundle_type],
                AssetBundleManager.is_available_on_disk(asset_bundle_type)));
        }

        for (int i = 1; i < EnumList.PLAYER_RESOURCE_TYPE.Length; ++i)
        {
            var resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
            append_player_resource_data(sb, resource_type);
        }

        for (int i = 1; i < EnumList.LINEAGE_TYPE.Length; ++i)
        {
            var lineage = EnumList.LINEAGE_TYPE[i];
            // Checks advisor slots 0 to 2 of each lineage; empty slots, where get_active_advisor
            // returns null, add no line.
            for (int j = 0; j < 3; ++j)
            {
                var advisor = AdvisorManager.get_active_advisor(lineage, j);
                if (advisor != null)
                {
                    sb.AppendLine(string.Format("[{0}] {1}",
                        EnumCache.LINEAGE_TYPE[lineage],
                        advisor.DisplayName));
                }
            }
        }

        // A lineage gets tournament lines only if its maximum income per second is positive and it
        // has a current league. TournamentManager.CurrentPercentile is one global value, so every
        // listed lineage shows the same participation state and percentile.
        for (int i = 1; i < EnumList.LINEAGE_TYPE.Length; ++i)
        {
            var lineage = EnumList.LINEAGE_TYPE[i];

            double income = TournamentManager.get_income_per_second_max(lineage);
            if (income <= 0d) continue;

            var league = TournamentManager.get_current_league(lineage);
            if (league == null) continue;

            var timestamp = TournamentManager.get_date_cached(lineage);
            // An Invalid percentile prints "Did Not Participate" with the cached date; any other
            // percentile prints income, league, percentile and, when one exists, the reward.
            if (TournamentManager.CurrentPercentile == Percentile.Invalid)
            {
                sb.AppendLine(string.Format("Tournament [{0} {1}] : Did Not Participate",
                    EnumCache.LINEAGE_TYPE[lineage],
                    timestamp.ToShortDateString()));
            }
            else
            {
                sb.AppendLine(string.Format("Tournament [{0} {1}] : {2}/sec",
                EnumCache.LINEAGE_TYPE[lineage],
                timestamp.ToShortDateString(),
                StringDefinitions.double_to_string(income, 2, true))); // delim:space

                sb.AppendLine(string.Format("Tournament League: {0} {1}",
                    league != null ? league.EditorDisplayName : "NULL",
                    EnumCache.PERCENTILE[TournamentManager.CurrentPercentile]));

                TournamentReward reward = TournamentManager.get_reward(lineage, league, TournamentManager.CurrentPercentile);
                if (reward != null)
                {
                    // Reward names are joined with a trailing space after each, such as "A B " for
                    // two rewards.
                    string str_rewards = string.Empty;
                    for (int j = 0; j < reward.Rewards.Count; ++j)
                    {
                        str_rewards += reward.Rewards[j].EditorDisplayName + " ";
                    }

                    // Uses DATA_KEY_CLAIMED, "Claimed", as the label for a claimed reward and
                    // "Unclaimed" otherwise.
                    sb.AppendLine(string.Format("Tournament Reward [{0}] {1}",
                        TournamentManager.IsRewardClaimed ? DATA_KEY_CLAIMED : "Unclaimed",
                        str_rewards));
                }
            }
        }

        // The remaining lines repeat the values of append_progression_data under literal labels,
        // plus device, local and login dates and the out-of-sync seconds that the event data does
        // not carry.
        sb.AppendLine("SecondsThisLevel:" + Statistics.SecondsThisLevel);
        sb.AppendLine("SecondsSinceUpgrade:" + Statistics.SecondsSinceUpgrade);

        sb.AppendLine("LifetimePurchasesCompleted: " + ProductManager.num_purchases<ProductIAPCurrencyPremium>());
        sb.AppendLine("LifetimeOfferwallsCompleted: " + Statistics.NumOfferWallsCompleted);
        sb.AppendLine("LifetimeOfferwallPrimaryCurrencyGained: " + Statistics.OfferWallCurrencyPremium);
        sb.AppendLine("OfferwallPrimaryCurrencyGainedThisLevel: " + Statistics.NumAcquiredOfferWallThisLevel);
        sb.AppendLine("LifetimeVideosCompleted: " + Statistics.NumVideosCompleted);
        sb.AppendLine("VideosCompletedThisLevel: " + Statistics.NumVideosCompletedThisLevel);
        sb.AppendLine("LifetimeAdvisorsCollected: " + AdvisorManager.NumAdvisorsUnlocked);
        sb.AppendLine("LifetimePrestiges: " + Statistics.get_num_prestiges());
        sb.AppendLine("LifetimeMidasTapLevel: " + TapManager.MidasTierCurrent);
        sb.AppendLine("LifetimeTaps: " + Statistics.get_num_taps_house());
        sb.AppendLine("LifetimeHouses: " + Statistics.get_num_purchases(BuildingType.House));
        sb.AppendLine("LifetimeBusinesses: " + Statistics.get_num_purchases(BuildingType.Franchise));
        sb.AppendLine("LifetimeBusinessUpgrades: " + Statistics.get_num_upgrades(BuildingType.Franchise));
        sb.AppendLine("BusinessUpgradesThisLevel: " + Statistics.NumFranchiseUpgradesThisLevel);
        sb.AppendLine("NumQuests: " + Statistics.NumQuestsComplete);
        sb.AppendLine("NumQuestRewards: " + Statistics.NumRewardCratesQuest);
        sb.AppendLine("HighestIAPUSD: " + ProductManager.HighestIAPUSD);
        sb.AppendLine("TotalIAPUSD: " + ProductManager.TotalIAPUSD);
        sb.AppendLine("GemRefund: " + Statistics.NumCurrencyPremiumRefund.ToString());
        sb.AppendLine("Language: " + UIManager.Language);
        sb.AppendLine("NumberFormatCurrent: " + EnumCache.NUMBER_FORMAT[UIManager.NumberFormat]);
        sb.AppendLine("Date: " + Main.Date.to_short_long_string());
        sb.AppendLine("Date [Device]: " + Main.DateDevice.to_short_long_string());
        sb.AppendLine("Date [Local]: " + Main.Date.ToLocalTime().to_short_long_string());
        sb.AppendLine("Login: " + Main.DateLogin.to_short_long_string());
        sb.AppendLine("Login [Device]: " + Main.DateLoginDevice.to_short_long_string());
        sb.AppendLine("UTC Now: " + System.DateTime.UtcNow.to_short_long_string());
        sb.AppendLine("Installed on: " + Main.InstallDate);
        sb.AppendLine("Seconds OOS: " + Main.SecondsOutOfSync);
        sb.AppendLine("CurrentTime: " + Main.CurrentTime);
        sb.AppendLine("TimeSinceInstall: " + Main.SecondsSinceInstall);
        sb.AppendLine("InstallTime: " + Main.InstallTime);
        sb.AppendLine("TimeCheater: " + BOOL_NAME[Main.IsTimeCheater]);
        sb.AppendLine("TimeCheatCounter: " + Main.TimeCheatCounter);

        // Trim removes the line break that the last AppendLine leaves at the end.
        return sb.ToString().Trim();
    }

    /// <summary>
    /// Returns a new dictionary, with capacity 30 only as a hint, holding the progression and UI
    /// snapshot plus the product source, for callers that track product events.
    /// </summary>
    public static Dictionary<string, string> fetch_product_data(ProductSource source)
    {
        Dictionary<string, string> data = new Dictionary<string, string>(30);

        append_progression_data(data);
        append_ui_data(data);
        // Written after the snapshot helpers; neither of them writes the Source key, so nothing
        // overwrites it.
        data[DATA_KEY_SOURCE] = EnumCache.PRODUCT_SOURCE[source];
        return data;
    }

    /// <summary>
    /// Entry point for every event in this class and for outside callers. It needs the event's
    /// AdditionalData to be writable whenever it reaches the session-length line below.
    /// </summary>
    public static void track_event(MetricEventData data)
    {
        // Queued events are stored unchanged; the balance refresh and session length below are
        // applied only when send_queued_events replays them.
        if (!s_metrics_initialized)
        {
            s_event_queue.Enqueue(data);
            return;
        }

        // add the current cash balances to the data before tracking
        foreach (var pair in KingdomManager.CURRENCY_SOFT)
        {
            // Refreshes the global current balance of each soft currency before every send. The
            // soft-currency listener never updates global data, whereas premium and prestige
            // balances are refreshed inside their own change listeners.
            if (pair.Value != PlayerResourceType.Invalid)
                Metrics.add_global_event_data(DATA_KEY_PLAYER_RESOURCE_CURRENT[pair.Value], PlayerResourceManager.get_amount(pair.Value).ToString());
        }

        // Written into the event's own dictionary, not into global data, so it gives the session
        // length at the moment of sending. A dictionary the caller reuses keeps this key
        // afterwards.
        data.AdditionalData[DATA_KEY_CURRENT_SESSION_LENGTH] = Main.SecondsCurrentSession.ToString();

        // Metrics.track_event does the actual sending; the global data added above are attached
        // there, not here.
        Metrics.track_event(data);
    }

    public override void editor_validate() {}

    // Listeners
    protected override void on_stop_all_coroutines()
    {
        // Clearing the handles lets a later notification or level change start a new coroutine.
        // Otherwise on_game_notification_processed_listener would still see a non-null handle and
        // never start another batch.
        s_coroutine_notifications = null;
        s_coroutine_player_level = null;
    }

    //-----------------------------------------------------------------------------
    // Private Static Methods
    private static void add_listeners()
    {
        // Called once from setup. Each call adds another subscription, so each event would be
        // reported once per call. Only on_building_upgraded_listener is ever removed again, and it
        // removes itself.
        Achievement.on_achievement_claimed_event += on_achievement_claimed_listener;
        Achievement.on_achievement_tier_complete_event += on_achievement_tier_complete_listener;

        AdSystem.OnIncentivizedDismissedEvent += on_incentivized_dismissed_listener;
        AdSystem.OnRewardGrantedEvent += on_incentivized_award_points_listener;
        
        AdvisorBase.on_advisor_count_changed_event += on_advisor_count_changed_listener;
        AdvisorManager.on_advisor_activated_event += on_advisor_activated_listener;

        BuildingBase.on_building_purchase_event += on_building_purchased_listener;
        BuildingBase.on_building_upgraded_event += on_building_upgraded_listener;

        BuildingFranchise.on_franchise_gilded_level_event += on_franchise_gilded_level_listener;
        BuildingFranchise.on_franchise_gilded_tier_event += on_franchise_gilded_tier_listener;
        BuildingFranchise.on_franchise_palette_changed_event += on_franchise_palette_changed_listener;

        DailyGiftManager.on_daily_gift_collected_event += on_daily_gift_collected_listener;

        FestivalProductProgression.on_festival_product_variant_changed_event += on_festival_product_variant_changed_listener;

        GameNotificationManager.on_game_notification_processed_event += on_game_notification_processed_listener;
        GameNotificationManager.on_push_notification_processed_event += on_push_notification_processed_listener;

        GCFacebookManager.on_app_invite_completed_event += on_app_invite_completed_listener;
        GCFacebookManager.on_app_request_completed_event += on_app_request_completed_listener;
        GCFacebookManager.on_login_complete_event += on_facebook_login_complete_listener;
        GCFacebookManager.on_logout_complete_event += on_facebook_logout_complete_listener;

        GCGooglePlayGamesManager.on_login_complete_event += on_game_social_login_complete_listener;
        GCGooglePlayGamesManager.on_logout_complete_event += on_game_social_logout_complete_listener;

        GoldEmpireManager.on_gold_empire_advisor_claimed_event += on_gold_empire_advisor_claimed_listener;

        InternalInterstitial.on_show_event += on_internal_interstitial_show_listener;

        KingdomManager.on_kingdom_progression_event += on_kingdom_progression_listener;

        LuckyEventManager.on_lucky_event_accepted_event += on_lucky_event_accepted_listener;

        Main.on_notifications_toggled_event += on_notifications_toggled_listener;

        PerkPrestige.on_perk_activated_event += on_perk_activated_listener;

        PlayerManager.on_player_prestige_complete_event += on_player_prestige_complete_listener;

        PlayerResource.on_crate_key_changed_event += on_crate_key_changed_listener;
        PlayerResource.on_currency_festival_changed_event += on_currency_festival_changed_listener;
        PlayerResource.on_currency_gold_empire_changed_event += on_currency_gold_empire_changed_listener;
        PlayerResource.on_currency_premium_changed_event += on_currency_premium_changed_listener;
        PlayerResource.on_currency_prestige_changed_event += on_currency_prestige_changed_listener;
        PlayerResource.on_currency_soft_changed_event += on_currency_soft_changed_listener;
        PlayerResource.on_token_changed_event += on_token_changed_listener;
        PlayerResource.on_vip_changed_event += on_vip_changed_listener;

        PlayerManager.on_player_level_changed_event += on_player_level_changed_listener;

        PopupBase.on_popup_show_event += on_popup_show_listener;
        PopupBase.on_popup_dismiss_event += on_popup_dismiss_listener;

        PopupGameSocial.on_achievements_click_event += on_game_social_achievements_click_listener;
        PopupGameSocial.on_leaderboards_click_event += on_game_social_leaderboards_click_listener;

        PopupLuckyEvent.on_watch_click_event += on_lucky_event_watch_click_listener;

        PopupRateUs.on_decline_click_event += on_rate_us_decline_click_listener;
        PopupRateUs.on_feedback_click_event += on_rate_us_feedback_click_listener;
        PopupRateUs.on_rate_click_event += on_rate_us_rate_click_listener;

        PopupReward.on_watch_click_event += on_reward_watch_click_listener;

        PopupVideoIncent.on_watch_click_event += on_video_incent_watch_click_listener;

        ProductBase.on_product_purchased_event += on_product_purchased_listener;

        ProductCoupon.on_product_coupon_claimed_event += on_product_coupon_claimed_listener;

        ProfitBoostManager.on_profit_boost_activated_event += on_profit_boost_activated_listener;

        QuestBase.on_quest_complete_event += on_quest_complete_listener;

        RetentionTreeLever.on_decision_lever_pulled_event += on_lever_pulled_listener;

        RewardBase.on_reward_claim_event += on_reward_claim_listener;

        ScreenAdvisorGachaSpin.on_gacha_user_choice_event += on_gacha_user_choice_listener;

        ScreenBase.on_screen_show_event += on_screen_show_listener;
        ScreenBase.on_screen_dismiss_event += on_screen_dismiss_listener;

        ScreenFacebookInbox.on_facebook_requests_accepted_event += on_facebook_requests_accepted_listener;

        ScreenFestivalObjectives.on_watch_click_event += on_festival_watch_click_listener;

        ScreenFortuneWheel.on_spin_click_event += on_fortune_wheel_spin_click_listener;
        ScreenFortuneWheel.on_watch_click_event += on_fortune_wheel_watch_click_listener;

        ScreenSettings.on_feedback_click_event += on_settings_feedback_click_listener;
        ScreenSettings.on_number_format_click_event += on_number_format_click_listener;

        ScreenShop.on_hyperlink_click_event += on_shop_hyperlink_click_listener;

        ToastBase.on_show_tweens_finished_event += on_toast_show_tweens_finished_listener;
        ToastBase.on_toast_click_event += on_toast_click_listener;

        TournamentManager.on_tournament_enroll_event += on_tournament_enroll_listener; // tag:tournament
        TournamentReward.on_tournament_reward_claim_event += on_tournament_reward_claim_listener; // tag:tournament

        TutorialBase.on_tutorial_show_event += on_tutorial_show_listener;
        TutorialManager.on_tutorial_skip_event += on_tutorial_skip_listener;

        UIBase.on_iron_source_clicked_event += on_iron_source_clicked_listener;
        UIBase.on_tapjoy_clicked_event += on_tapjoy_clicked_listener;
        UIBase.on_watch_video_clicked_event += on_watch_video_clicked_listener;

        WidgetFeatureInfo.on_feature_info_dismiss_event += on_feature_info_dismiss_listener;

        WidgetProductIAP.on_purchase_click_event += on_purchase_click_listener;
    }

    /// <summary>
    /// Fills the advisor's ID, level and count breakdown by gacha and shop; the advisor must be
    /// non-null because UniqueID is read unguarded. It is used by on_advisor_count_changed_listener
    /// and on_product_shop_purchased.
    /// </summary>
    private static void append_advisor_data(Dictionary<string, string> data, AdvisorBase advisor)
    {
        data[DATA_KEY_ADVISOR_ID] = advisor.UniqueID;
        // NewAdvisor is True only when the current count is exactly 1, and LevelUp only when
        // LevelProgress is exactly 0, both read after the change that raised the event.
        data[DATA_KEY_NEW_ADVISOR] = BOOL_NAME[advisor.CurrentCount == 1];
        data[DATA_KEY_LEVEL_UP] = BOOL_NAME[advisor.LevelProgress == 0f];
        data[DATA_KEY_LEVEL] = advisor.Level.ToString();
        data[DATA_KEY_LEVEL_GACHA] = advisor.LevelGacha.ToString();
        data[DATA_KEY_LEVEL_SHOP] = advisor.LevelShop.ToString();
        data[DATA_KEY_ADVISOR_COUNT] = advisor.CurrentCount.ToString();
        data[DATA_KEY_ADVISOR_COUNT_GACHA] = advisor.CurrentCountGacha.ToString();
        data[DATA_KEY_ADVISOR_COUNT_SHOP] = advisor.CurrentCountShop.ToString();
    }

    // Makes sense to have this method exist so that we're always track the festival
    // progression level whenever tracking an event.
    private static void append_festival_data(Dictionary<string, string> data)
    {
        // Writes nothing while no festival is available. In callers that also run
        // append_tournament_data afterwards, FeatureState is replaced by the tournament's state
        // whenever a tournament is available, because both helpers use the same key.
        if (!FestivalManager.IsAvailable)
            return;

        data[DATA_KEY_FESTIVAL_TYPE] = EnumCache.FESTIVAL_TYPE[FestivalManager.ActiveFestival];
        data[DATA_KEY_FEATURE_STATE] = EnumCache.FEATURE_STATE[FestivalManager.FeatureState];
    }

    /// <summary>
    /// Text version of the dictionary overload below. It uses the same five keys and the same
    /// "NULL" skip, but formats values with two decimals via StringDefinitions.double_to_string.
    /// </summary>
    private static void append_player_resource_data(StringBuilder sb, PlayerResourceType player_resource_type)
    {
        string key = string.Empty;
        if (DATA_KEY_PLAYER_RESOURCE_ACQUIRED.TryGetValue(player_resource_type, out key) && key != "NULL")
            sb.AppendLine(key + ": " + StringDefinitions.double_to_string(Statistics.get_num_acquired(player_resource_type), 2, true));
        if (DATA_KEY_PLAYER_RESOURCE_ACQUIRED_LEVEL.TryGetValue(player_resource_type, out key) && key != "NULL")
            sb.AppendLine(key + ": " + StringDefinitions.double_to_string(Statistics.get_num_acquired_this_level(player_resource_type), 2, true));
        if (DATA_KEY_PLAYER_RESOURCE_CURRENT.TryGetValue(player_resource_type, out key) && key != "NULL")
            sb.AppendLine(key + ": " + StringDefinitions.double_to_string(PlayerResourceManager.get_amount(player_resource_type), 2, true));
        if (DATA_KEY_PLAYER_RESOURCE_SPENT.TryGetValue(player_resource_type, out key) && key != "NULL")
            sb.AppendLine(key + ": " + StringDefinitions.double_to_string(Statistics.get_num_spent(player_resource_type), 2, true));
        if (DATA_KEY_PLAYER_RESOURCE_SPENT_LEVEL.TryGetValue(player_resource_type, out key) && key != "NULL")
            sb.AppendLine(key + ": " + StringDefinitions.double_to_string(Statistics.get_num_spent_this_level(player_resource_type), 2, true));

        // Soft currencies also get a profit-per-second line; is_currency_soft decides, and the PPS
        // table then decides whether a key exists.
        if (PlayerResourceManager.is_currency_soft(player_resource_type))
            append_profit_per_second(sb, player_resource_type);
    }

    /// <summary>
    /// Writes up to five entries for one resource using raw ToString values. Before setup fills the
    /// tables, TryGetValue finds nothing and no entry is written.
    /// </summary>
    private static void append_player_resource_data(Dictionary<string, string> data, PlayerResourceType player_resource_type)
    {
        string key = string.Empty;
        if (DATA_KEY_PLAYER_RESOURCE_ACQUIRED.TryGetValue(player_resource_type, out key) && key != "NULL")
            data[key] = Statistics.get_num_acquired(player_resource_type).ToString();
        if (DATA_KEY_PLAYER_RESOURCE_ACQUIRED_LEVEL.TryGetValue(player_resource_type, out key) && key != "NULL")
            data[key] = Statistics.get_num_acquired_this_level(player_resource_type).ToString();
        if (DATA_KEY_PLAYER_RESOURCE_CURRENT.TryGetValue(player_resource_type, out key) && key != "NULL")
            data[key] = PlayerResourceManager.get_amount(player_resource_type).ToString();
        if (DATA_KEY_PLAYER_RESOURCE_SPENT.TryGetValue(player_resource_type, out key) && key != "NULL")
            data[key] = Statistics.get_num_spent(player_resource_type).ToString();
        if (DATA_KEY_PLAYER_RESOURCE_SPENT_LEVEL.TryGetValue(player_resource_type, out key) && key != "NULL")
            data[key] = Statistics.get_num_spent_this_level(player_resource_type).ToString();

        if (PlayerResourceManager.is_currency_soft(player_resource_type))
            append_profit_per_second(data, player_resource_type);
    }

    /// <summary>
    /// Profit per second for the lineage tied to a soft currency, excluding timed bonuses, written
    /// only for the three currencies with a PPS key.
    /// </summary>
    private static void append_profit_per_second(StringBuilder sb, PlayerResourceType player_resource_type)
    {
        string kingdom_key = string.Empty;
        if (DATA_KEY_CURRENCY_SOFT_PPS.TryGetValue(player_resource_type, out kingdom_key) && kingdom_key != "NULL")
        {
            var lineage_type = KingdomManager.get_lineage_type(player_resource_type);
            sb.AppendLine(kingdom_key + ": " + StringDefinitions.double_to_string(BuildingManager.get_income_per_second_no_timed_bonus(lineage_type), 2, true));
        }
    }

    /// <summary>
    /// Dictionary version of the method above; it writes the raw double via ToString instead of the
    /// two-decimal text.
    /// </summary>
    private static void append_profit_per_second(Dictionary<string, string> data, PlayerResourceType player_resource_type)
    {
        string kingdom_key = string.Empty;
        if (DATA_KEY_CURRENCY_SOFT_PPS.TryGetValue(player_resource_type, out kingdom_key) && kingdom_key != "NULL")
        {
            var lineage_type = KingdomManager.get_lineage_type(player_resource_type);
            data[kingdom_key] = BuildingManager.get_income_per_second_no_timed_bonus(lineage_type).ToString();
        }
    }

    /// <summary>
    /// Adds fields for a few popup types before the Dismissed event is sent; other popups get none.
    /// The PopupStarterPack check is evaluated separately from the else-if chain above.
    /// </summary>
    private static void append_popup_dismiss_data(PopupBase popup, Dictionary<string, string> data)
    {
        if (popup is PopupAdvisorProductAvailable)
        {
            var popup_gacha = popup as PopupAdvisorProductAvailable;
            if (popup_gacha.Advisor != null)
                data[DATA_KEY_ADVISOR_ID] = popup_gacha.Advisor.UniqueID;
        }
        else if (popup is PopupLuckyEvent)
        {
            // Churn is sent as "1" or "0", not through BOOL_NAME.
            data[DATA_KEY_CHURN] = LuckyEventManager.IsTriggeredFromCache ? "1" : "0";
        }
        else if (popup is PopupMidasTap)
        {
            data[DATA_KEY_MIDAS_TAP_LEVEL] = TapManager.MidasTierCurrent.ToString();
        }
        else if (popup is PopupNotEnoughCurrency)
        {
            data[DATA_KEY_DECLINED] = BOOL_NAME[PopupNotEnoughCurrency.IsDeclined];
            // PriceStatus is added only when it is not Invalid; Declined is always added for this
            // popup.
            if (PopupNotEnoughCurrency.PriceStatus != PriceStatus.Invalid)
                data[DATA_KEY_PRICE_STATUS] = EnumCache.PRICE_STATUS[PopupNotEnoughCurrency.PriceStatus];
        }
        else if (popup is PopupOfflineIncome)
        {
            data[DATA_KEY_OFFER_DISPLAYED] = EnumCache.POPUP_OFFLINE_INCOME_VARIANT[PopupOfflineIncome.ActiveVariant];
        }
        
        // PopupStarterPack is checked on its own, after the chain above, and adds Declined and the
        // starter pack's product variant as Package.
        if (popup is PopupStarterPack)
        {
            var popup_starter_pack = popup as PopupStarterPack;
            data[DATA_KEY_DECLINED] = BOOL_NAME[popup_starter_pack.IsDeclined];
            data[DATA_KEY_PACKAGE] = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[StarterPack.ProductVariant];
        }
    }

    /// <summary>
    /// Adds fields for specific popup types before the Displayed event; unlisted types add nothing.
    /// PopupAdvisorInfo and PopupAdvisorProductAvailable need an advisor set on the popup, since
    /// their Advisor is read without a null check here.
    /// </summary>
    private static void append_popup_show_data(PopupBase popup, Dictionary<string, string> data)
    {
        if (popup is PopupAdvisorInfo)
        {
            // For advisor info, both the advisor ID and its current level are recorded.
            var advisor = (popup as PopupAdvisorInfo).Advisor;
            data[DATA_KEY_ADVISOR_ID] = advisor.UniqueID;
            data[DATA_KEY_LEVEL] = advisor.Level.ToString();
        }
        else if (popup is PopupAdvisorProductAvailable)
        {
            data[DATA_KEY_ADVISOR_ID] = (popup as PopupAdvisorProductAvailable).Advisor.UniqueID;
        }
        else if (popup is PopupCurrencyGoldEmpireOffer)
        {
            data[DATA_KEY_OFFER_DISPLAYED] = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[PopupCurrencyGoldEmpireOffer.ProductVariant];
        }
        else if (popup is PopupCurrencyPremiumSubscriptionCollect)
        {
            data[DATA_KEY_DAY_NUMBER] = CurrencyPremiumSubscription.CollectedDays.ToString();
            data[DATA_KEY_EXPIRED] = BOOL_NAME[CurrencyPremiumSubscription.SecondsRemaining <= 0d];
            data[DATA_KEY_REMAINING] = CurrencyPremiumSubscription.DaysRemaining.ToString();
        }
        else if (popup is PopupFestivalCrates)
        {
            data[DATA_KEY_OFFER_DISPLAYED] = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[PopupFestivalCrates.ProductVariant];
        }
        else if (popup is PopupLuckyEvent)
        {
            var lucky_event = LuckyEventManager.PendingLuckyEvent;
            // Returns from this helper only; the caller still sends the Displayed event with just
            // the popup name and show source.
            if (lucky_event == null) return;

            var names = (lucky_event.LuckyEventSize == LuckyEventSize.Small) ? LuckyEventDefinition.LUCKY_EVENT_NAMES_SMALL : LuckyEventDefinition.LUCKY_EVENT_NAMES_BIG;
            data[DATA_KEY_BIZ_BONUS_TYPE] = names[lucky_event.LuckyEventType];
            // Type is "Video", the value of DATA_KEY_VIDEO, when an incentivized video is
            // available, otherwise "NotVideo".
            data[DATA_KEY_TYPE] = LuckyEventManager.IsIncentAvailable ? DATA_KEY_VIDEO : "NotVideo";
            data[DATA_KEY_CHURN] = LuckyEventManager.IsTriggeredFromCache ? "1" : "0";
        }
        else if (popup is PopupMidasTap)
        {
            data[DATA_KEY_MIDAS_TAP_LEVEL] = TapManager.MidasTierCurrent.ToString();
        }
        else if (popup is PopupNotEnoughCurrency)
        {
            var popup_not_enough = popup as PopupNotEnoughCurrency;
            data[DATA_KEY_TYPE] = popup_not_enough.get_active_variant().ToString();
            // Reports the premium IAP variant when one is set, otherwise the popup's own variant,
            // so OfferDisplayed always has a value.
            if (PopupNotEnoughCurrency.ProductVariant != ProductIAPCurrencyPremium.Variant.Invalid)
                data[DATA_KEY_OFFER_DISPLAYED] = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[PopupNotEnoughCurrency.ProductVariant];
            else
                data[DATA_KEY_OFFER_DISPLAYED] = EnumCache.POPUP_NOT_ENOUGH_CURRENCY_VARIANT[PopupNotEnoughCurrency.CurrentVariant];
        }
        else if (popup is PopupProductCoupon)
        {
            data[DATA_KEY_OFFER_DISPLAYED] = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[PopupProductCoupon.ProductVariant];
        }
        else if (popup is PopupProfitBoost)
        {
            // The offer source is decided in a fixed order: any held TokenProfitBoost wins, then
            // the video option when its AB variable is on, otherwise premium currency.
            bool is_token_boost_active = (PlayerResourceManager.get_amount(PlayerResourceType.TokenProfitBoost) > 0d);
            data[DATA_KEY_ACTIVATED] = BOOL_NAME[ProfitBoostManager.get_seconds_remaining(KingdomManager.ActiveLineage) > 0d];
            // The boost multiplier with one decimal place; a multiplier of 2 is sent as "2.0".
            data[DATA_KEY_OFFER_DISPLAYED] = ProfitBoostManager.get_multiplier(KingdomManager.ActiveLineage).ToString("0.0");
            data[DATA_KEY_TYPE] = is_token_boost_active ? EnumCache.PROFIT_BOOST_SOURCE[ProfitBoostSource.TokenProfitBoost]
                : ABVariables.PROFIT_BOOST_IS_VIDEO_ENABLED.Value ? EnumCache.PROFIT_BOOST_SOURCE[ProfitBoostSource.Video]
                : EnumCache.PROFIT_BOOST_SOURCE[ProfitBoostSource.CurrencyPremium];
        }
        else if (popup is PopupProfitBoostProduct)
        {
            data[DATA_KEY_OFFER_DISPLAYED] = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[PopupProfitBoostProduct.ProductVariant];
        }
        else if (popup is PopupRemoveAds)
        {
            data[DATA_KEY_OFFER_DISPLAYED] = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[PopupRemoveAds.ProductVariant];
        }
        else if (popup is PopupStarterPack)
        {
            data[DATA_KEY_OFFER_DISPLAYED] = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[StarterPack.ProductVariant];
        }
    }

    /// <summary>
    /// Only ScreenShop adds dismiss fields: whether a premium sale is running and which premium IAP
    /// variant was shown.
    /// </summary>
    private static void append_screen_dismiss_data(ScreenBase screen, Dictionary<string, string> data)
    {
        if (screen is ScreenShop)
        {
            data[DATA_KEY_SALE] = BOOL_NAME[CurrencyPremiumSale.IsAvailable];
            data[DATA_KEY_OFFER_DISPLAYED] = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[ScreenShop.ProductVariant];
        }
    }

    /// <summary>
    /// Only ScreenVIP adds show fields. Expired is True when no VIP seconds remain (0 or less), and
    /// Time is the remaining seconds as a raw double string.
    /// </summary>
    private static void append_screen_show_data(ScreenBase screen, Dictionary<string, string> data)
    {
        if (screen is ScreenVIP)
        {
            data[DATA_KEY_EXPIRED] = BOOL_NAME[VIPManager.SecondsRemaining <= 0d];
            data[DATA_KEY_LEVEL] = VIPManager.Level.ToString();
            data[DATA_KEY_TIME] = VIPManager.SecondsRemaining.ToString();
        }
    }

    /// <summary>
    /// Writes the full progression snapshot into the given dictionary, replacing the value of any
    /// key it shares with the caller. Callers that add their own keys afterwards keep them. The
    /// heartbeat reuses one dictionary, so every beat refreshes these values in place.
    /// </summary>
    private static void append_progression_data(Dictionary<string, string> data)
    {
        data[DATA_KEY_LIFETIME_IN_APP] = Main.SecondsInGame.ToString();
        data[DATA_KEY_LIFETIME_SESSION_NUMBER] = Main.Session.ToString();
        data[DATA_KEY_AD_TRACKING] = BOOL_NAME[DeviceUtilities.IsAdTrackingEnabled];

        // resources
        for (int i = 1; i < EnumList.PLAYER_RESOURCE_TYPE.Length; i++)
        {
            // Starts at index 1 like fetch_game_info, so the first PlayerResourceType entry is
            // skipped.
            PlayerResourceType player_resource_type = EnumList.PLAYER_RESOURCE_TYPE[i];
            append_player_resource_data(data, player_resource_type);
        }

        // timer related
        data[DATA_KEY_SECONDS_THIS_LEVEL] = Statistics.SecondsThisLevel.ToString();
        // Seconds spent in the current level and since the last upgrade, read from Statistics as
        // raw ToString values.
        data[DATA_KEY_SECONDS_SINCE_UPGRADE] = Statistics.SecondsSinceUpgrade.ToString();

        // currency (premium)
        data[DATA_KEY_CURRENCY_PREMIUM_SPENT_THIS_LEVEL] = Statistics.get_num_spent_this_level(PlayerResourceType.CurrencyPremium).ToString();
        
        // purchases
        data[DATA_KEY_LIFETIME_PURCHASES_COMPLETED] = ProductManager.num_purchases<ProductIAPCurrencyPremium>().ToString();

        // offerwall
        data[DATA_KEY_LIFETIME_OFFERWALLS_COMPLETED] = Statistics.NumOfferWallsCompleted.ToString();
        data[DATA_KEY_LIFETIME_OFFERWALL_PRIMARY_CURRENCY_GAINED] = Statistics.OfferWallCurrencyPremium.ToString();
        data[DATA_KEY_OFFERWALL_PREMIUM_CURRENCY_GAINED_THIS_LEVEL] = Statistics.NumAcquiredOfferWallThisLevel.ToString();

        // video
        data[DATA_KEY_LIFETIME_VIDEOS_COMPLETED] = Statistics.NumVideosCompleted.ToString();
        data[DATA_KEY_VIDEOS_COMPLETED_THIS_LEVEL] = Statistics.NumVideosCompletedThisLevel.ToString();

        // advisors
        data[DATA_KEY_LIFETIME_ADVISORS_COLLECTED] = AdvisorManager.NumAdvisorsUnlocked.ToString();

        // perks
        data[DATA_KEY_LIFETIME_PRESTIGES] = Statistics.get_num_prestiges().ToString();
        data[DATA_KEY_LIFETIME_MIDAS_TAP_LEVEL] = TapManager.MidasTierCurrent.ToString();
        data[DATA_KEY_LIFETIME_TAPS] = Statistics.get_num_taps_house().ToString();

        // buildings
        data[DATA_KEY_LIFETIME_HOUSES] = Statistics.get_num_purchases(BuildingType.House).ToString();
        data[DATA_KEY_LIFETIME_BUSINESSES] = Statistics.get_num_purchases(BuildingType.Franchise).ToString();
        data[DATA_KEY_LIFETIME_BUSINESS_UPGRADES] = Statistics.get_num_upgrades(BuildingType.Franchise).ToString();
        data[DATA_KEY_BUSINESS_UPGRADES_THIS_LEVEL] = Statistics.NumFranchiseUpgradesThisLevel.ToString();

        // quests
        data[DATA_KEY_NUM_QUESTS] = Statistics.NumQuestsComplete.ToString();
        data[DATA_KEY_NUM_QUEST_REWARDS] = Statistics.NumRewardCratesQuest.ToString();
        
        // IAP
        data[DATA_KEY_HIGHEST_IAP_USD] = ProductManager.HighestIAPUSD.ToString();
        data[DATA_KEY_TOTAL_IAP_USD] = ProductManager.TotalIAPUSD.ToString();
        data[DATA_KEY_CURRENCY_PREMIUM_REFUND] = Statistics.NumCurrencyPremiumRefund.ToString();

        // localization
        data[DATA_KEY_LANGUAGE] = UIManager.Language;
        data[DATA_KEY_NUMBER_FORMAT_CURRENT] = EnumCache.NUMBER_FORMAT[UIManager.NumberFormat];

        // time
        data[DATA_KEY_CURRENT_DATE] = Main.Date.to_short_long_string();
        data[DATA_KEY_CURRENT_TIME] = Main.CurrentTime.ToString();
        data[DATA_KEY_INSTALL_TIME] = Main.InstallTime.ToString();
        data[DATA_KEY_TIME_SINCE_INSTALL] = Main.SecondsSinceInstall.ToString();
        data[DATA_KEY_TIME_CHEATER] = BOOL_NAME[Main.IsTimeCheater];
        data[DATA_KEY_TIME_CHEAT_COUNTER] = Main.TimeCheatCounter.ToString();

        // franchise state
        if (PlayerManager.Level == 4)
        {
            // Only when the player level is exactly 4, the levels of the first four FRANCHISE_TYPE
            // entries (indices 1 to 4) are added under "Level" followed directly by the
            // franchise's EnumCache name, with no separator.
            for (int i = 1; i <= 4; ++i)
            {
                var type = EnumList.FRANCHISE_TYPE[i];
                data[DATA_KEY_LEVEL + EnumCache.FRANCHISE_TYPE[type]] = BuildingManager.get_franchise(type).Level.ToString();
            }
        }

        // Festival data is written first, so the tournament's FeatureState replaces the festival's
        // whenever both features are available.
        append_festival_data(data);
        append_tournament_data(data); // tag:tournament
    }

    // tag:tournament
    private static void append_tournament_data(Dictionary<string, string> data)
    {
        // Writes nothing when tournaments are unavailable. Otherwise it writes the feature state
        // and, when enrolled, the guest flag and the count of tournament rewards.
        if (!TournamentManager.IsAvailable)
            return;

        data[DATA_KEY_FEATURE_STATE] = EnumCache.FEATURE_STATE[TournamentManager.FeatureState];

        if (TournamentManager.IsEnrolled)
        {
            data[DATA_KEY_NUM_TOURNAMENT_ENROLLED] = BOOL_NAME[true];
            // The player counts as a guest unless logged into Facebook with a current user
            // present.
            data[DATA_KEY_NUM_TOURNAMENT_GUEST] = BOOL_NAME[!GCFacebookManager.Instance.IsLoggedIn || GCFacebookManager.Instance.CurrentUser == null];
            data[DATA_KEY_NUM_TOURNAMENT_REWARDS] = Statistics.NumTournamentRewards.ToString();
        }
        else
        {
            data[DATA_KEY_NUM_TOURNAMENT_ENROLLED] = BOOL_NAME[false];
        }
    }

    /// <summary>
    /// Records the active popup if there is one, otherwise the active screen; with neither active,
    /// nothing is added.
    /// </summary>
    private static void append_ui_data(Dictionary<string, string> data)
    {
        var popup = PopupManager.get_active();
        var screen = ScreenManager.get_active();
        // A popup takes precedence over the screen beneath it, so at most one of PopupName and
        // ScreenName is written.
        if (popup != null)
        {
            data[DATA_KEY_POPUP_NAME] = popup.ClassName;
            data[DATA_KEY_SHOW_SOURCE] = EnumCache.UI_SHOW_SOURCE[popup.ShowSource];
        }
        else if (screen != null)
        {
            data[DATA_KEY_SCREEN_NAME] = screen.ClassName;
            data[DATA_KEY_SHOW_SOURCE] = EnumCache.UI_SHOW_SOURCE[screen.ShowSource];
        }
    }

    /// <summary>
    /// Returns the advisor's UniqueID for advisor rewards and the resource name for player-resource
    /// rewards. It returns an empty string for other reward types and for advisor rewards that have
    /// no advisor.
    /// </summary>
    private static string get_reward_type(RewardBase reward)
    {
        if (reward is RewardAdvisor)
        {
            var advisor = (reward as RewardAdvisor).Advisor;
            return advisor != null ? advisor.UniqueID : string.Empty;
        }
        else if (reward is RewardPlayerResource)
        {
            return EnumCache.PLAYER_RESOURCE_TYPE[(reward as RewardPlayerResource).PlayerResourceType];
        }
        return string.Empty;
    }

    /// <summary>
    /// Maps a UI element to a SUBTYPE_3 category by testing types in order and returning the first
    /// match. It returns null for unlisted types, which makes the callers send the event without a
    /// third subtype.
    /// </summary>
    private static string get_ui_category(UIBase ui_base)
    {
        if (ui_base is ScreenMenu)
        {
            return SUBTYPE_3_MENU;
        }
        else if (ui_base is PopupLuckyEvent)
        {
            return SUBTYPE_3_BUSINESS_BONUS;
        }
        else if (ui_base is PopupProfitBoost)
        {
            return SUBTYPE_3_PROFIT_BOOST;
        }
        else if (ui_base is ScreenShop)
        {
            return SUBTYPE_3_SHOP;
        }
        else if (ui_base is PopupConfirmation)  // this popup often handles confirmation of state changes, so track it all as one.
        {
            return SUBTYPE_3_CONFIRMATION;
        }
        else if (ui_base is PopupOfferWallRewards)
        {
            // After an offerwall the rewards popup is filed as "CrateKeyRewards", after any other
            // incentive type as "GemRewards".
            return (IncentivizeManager.LastIncentType == IncentType.OfferWall) ? SUBTYPE_3_CRATE_KEY_REWARDS : SUBTYPE_3_CURRENCY_PREMIUM_REWARDS;
        }
        else if (ui_base is PopupRewardVault)
        {
            return SUBTYPE_3_REWARD_VAULT;
        }
        // Null tells the show and dismiss listeners to use the MetricEventData overload without a
        // category.
        return null;
    }

    /// <summary>
    /// The Conditional attributes remove every call to this method unless DEBUG or UNITY_EDITOR is
    /// defined, so release builds never evaluate its arguments.
    /// </summary>
    [Conditional("DEBUG"), Conditional("UNITY_EDITOR")]
    private static void log(MetricEventData data)
    {
        string log_message = data.EventName;
        // The value suffix is added only when the event has one; an event "Earned" with value 5
        // becomes "Earned: 5".
        if (data.HasEventValue) log_message += ": " + data.ValueToString;

        // add widest scope to narrowest scope
        if (!string.IsNullOrEmpty(data.TertiaryType)) log_message = data.TertiaryType + "/" + log_message;
        // Types are prepended narrowest first, so the widest ends up leftmost. With primary
        // "Resources", secondary "CrateKey" and no tertiary, the message reads "GameMetrics: New
        // Event - Resources/CrateKey/Earned: 5".
        if (!string.IsNullOrEmpty(data.SecondaryType)) log_message = data.SecondaryType + "/" + log_message;
        if (!string.IsNullOrEmpty(data.PrimaryType)) log_message = data.PrimaryType + "/" + log_message;
        log_message = "GameMetrics: New Event - " + log_message;

        // add markup to event data
        if (data.AdditionalData != null && data.AdditionalData.Count > 0)
        {
            log_message += " [ ";
            foreach (var pair in data.AdditionalData)
            {
                log_message += " {" + pair.Key + ": " + pair.Value + "} ";
            }
            log_message += " ]";
        }

        // In the editor, the message is wrapped in a rich-text color tag.
        if (Application.isEditor)
            log_message = "<color=olive>" + log_message + "</color>";
    }

    /// <summary>
    /// Replays every event queued before initialization. Because the flag is already true,
    /// track_event sends each one instead of queueing it again, so the loop empties the queue and
    /// ends.
    /// </summary>
    private static void send_queued_events()
    {
        if (!s_metrics_initialized)
            return;

        while (s_event_queue.Count > 0)
        {
            track_event(s_event_queue.Dequeue());
        }
    }

    /// <summary>
    /// Sends a one-off milestone event to the attribution and offer SDKs. It is not queued: a
    /// milestone raised while offline or in the editor is not sent at all.
    /// </summary>
    private static void send_cpe_event(string event_id)
    {
        // Nothing is sent without a network connection or inside the editor.
        if (!NetworkStateManager.isConnected || Application.isEditor)
            return;

        AppsFlyer.track_event(event_id);

        if (TapjoyAdapter.IsInitialized && !Platforms.IsAmazon) // on Amazon, the standard Tapjoy SDK doesn't respond to this API call
            TapjoyAdapter.action_complete(event_id);
    }

    /// <summary>
    /// Registers the data that Metrics attaches to every event: player level, highest unlocked
    /// kingdom as the current city, and premium, prestige and soft-currency balances. It must run
    /// after setup fills DATA_KEY_PLAYER_RESOURCE_CURRENT, because that table is indexed directly.
    /// </summary>
    private static void setup_global_data()
    {
        Metrics.add_global_event_data(DATA_KEY_CURRENT_PLAYER_LEVEL, PlayerManager.Level.ToString());
        // CurrentCity starts as the highest unlocked kingdom; on_kingdom_progression_listener
        // replaces it with the kingdom passed by later progression events.
        Metrics.add_global_event_data(DATA_KEY_CURRENT_CITY, EnumCache.KINGDOM_TYPE[KingdomManager.get_max_kingdom_unlocked()]);
        Metrics.add_global_event_data(DATA_KEY_PLAYER_RESOURCE_CURRENT[PlayerResourceType.CurrencyPremium], PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium).ToString());

        // add the current prestige/perk balances to the data
        foreach (var pair in KingdomManager.CURRENCY_PRESTIGE)
        {
            // Entries mapped to Invalid are skipped; every other prestige currency must have a key
            // in the table.
            if (pair.Value != PlayerResourceType.Invalid)
                Metrics.add_global_event_data(DATA_KEY_PLAYER_RESOURCE_CURRENT[pair.Value], PlayerResourceManager.get_amount(pair.Value).ToString());
        }

        // add the current cash balances to the data
        foreach (var pair in KingdomManager.CURRENCY_SOFT)
        {
            if (pair.Value != PlayerResourceType.Invalid)
                Metrics.add_global_event_data(DATA_KEY_PLAYER_RESOURCE_CURRENT[pair.Value], PlayerResourceManager.get_amount(pair.Value).ToString());
        }
    }

    /// <summary>
    /// Reports an offerwall completion under FreeOffers, with the awarded points as Amount plus
    /// festival and tournament state.
    /// </summary>
    private static void track_offerwall_points_awarded(int points)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_AMOUNT] = points.ToString();
        
        append_festival_data(data);
        append_tournament_data(data); // tag:tournament

        // track as event
        track_event(new MetricEventData("OfferWallOfferCompleted", SUBTYPE_1_FREE_OFFERS, data));
    }

    /// <summary>
    /// Reports a completed rewarded video under FreeOffers. Source is the ClassName of the UI that
    /// requested the incentive, or empty when none is recorded.
    /// </summary>
    private static void track_video_points_awarded(int points)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_AMOUNT] = points.ToString();
        // IncentRequestor is read twice; the empty string stands in for no requestor.
        data[DATA_KEY_SOURCE] = (PopupManager.IncentRequestor != null) ? PopupManager.IncentRequestor.ClassName : string.Empty;
        
        append_festival_data(data);
        append_tournament_data(data); // tag:tournament

        // track as event
        track_event(new MetricEventData("VideoCompleted", SUBTYPE_1_FREE_OFFERS, data));
    }

    /// <summary>
    /// Runs forever from setup and sends a Heartbeat progression snapshot each time the saved
    /// countdown runs out.
    /// </summary>
    private static IEnumerator heartbeat_coroutine()
    {
        // One dictionary is created per coroutine run and refilled each beat. Keys that
        // append_progression_data writes only conditionally (franchise levels, festival and
        // tournament keys), and the session length added by track_event, stay from earlier beats
        // until overwritten.
        Dictionary<string, string> data = new Dictionary<string, string>();
        while (true)
        {
            yield return WAIT_FOR_HEARTBEAT;

            // Polls that land while the game is paused do not count down, so paused time never
            // brings a heartbeat closer.
            if (Main.IsPaused) continue;
            
            // Each unpaused poll takes 30 from the saved countdown. Quitting with 90 seconds left
            // means the next session's first heartbeat arrives after three unpaused polls.
            HeartbeatSecondsRemaining -= HEARTBEAT_POLL_RATE;
            if (HeartbeatSecondsRemaining > 0f) continue;

            // The countdown is reset before the event is built, so a failure while sending still
            // leaves a full 600-second interval.
            HeartbeatSecondsRemaining = HEARTBEAT_RATE;

            append_progression_data(data);
            track_event(new MetricEventData(
                "Heartbeat",
                SUBTYPE_1_GAMEPLAY,
                SUBTYPE_2_PROGRESSION,
                data));

            System.GC.Collect(); // manually push one garbage collection for the orphaned data objects above
        }
    }

    /// <summary>
    /// Gathers every game notification processed in the same frame into one "Local" event listing
    /// their types.
    /// </summary>
    private static IEnumerator notifications_coroutine()
    {
        // Waiting one frame lets other notifications processed during this frame join the same
        // batch.
        yield return null;
        if (s_notifications.Count == 0)
            yield break;

        // Sorted by fire time so the type list reads in firing order; a notification firing at 10
        // s comes before one at 20 s, giving names like "A,B".
        s_notifications.Sort((x, y) => x.FireTime.CompareTo(y.FireTime));

        StringBuilder notification_types = new StringBuilder();
        for (int i = 0; i < s_notifications.Count; ++i)
        {
            if (i > 0)
                notification_types.Append(',');

            notification_types.Append(EnumCache.NOTIFICATION_TYPE[s_notifications[i].NotificationType]);
        }

        // The list is cleared before sending, so notifications arriving later start a new batch.
        s_notifications.Clear();

        var data = new Dictionary<string, string>();
        data[DATA_KEY_NAME] = notification_types.ToString();
        
        track_event(new MetricEventData(
            "Local",
            SUBTYPE_1_NOTIFICATION,
            data));

        // Clearing the handle lets the next processed notification start a fresh coroutine.
        s_coroutine_notifications = null;
    }

    /// <summary>
    /// Sends one LevelUp event with a full progression snapshot, taken after the delay.
    /// </summary>
    private static IEnumerator player_level_coroutine()
    {
        // The snapshot is taken only after MAX_FRANCHISE_TIER_DELAY seconds, so it reflects state
        // five seconds after the level change.
        yield return WAIT_FOR_MAX_FRANCHISE_TIER;

        // Track players leveling up with data
        var data = new Dictionary<string, string>();
        append_progression_data(data);
        track_event(new MetricEventData(
            DATA_KEY_LEVEL_UP,
            SUBTYPE_1_GAMEPLAY,
            SUBTYPE_2_PROGRESSION,
            data));

        // Clears the handle passed by ref from on_player_level_changed_listener, so the next level
        // change starts a new coroutine.
        s_coroutine_player_level = null;
    }

    // Event Listeners
    private static void on_achievement_claimed_listener(Achievement achievement, int tier)
    {
        // Claimed achievement events carry the achievement ID as Type and the tier as the event
        // value, without a progression snapshot.
        var data = new Dictionary<string, string>();
        data[DATA_KEY_TYPE] = achievement.UniqueID;
        track_event(new MetricEventData(
            DATA_KEY_CLAIMED,
            SUBTYPE_1_GAMEPLAY,
            SUBTYPE_2_PROGRESSION,
            SUBTYPE_3_ACHIEVEMENTS,
            data,
            tier));
    }

    private static void on_achievement_tier_complete_listener(Achievement achievement, int tier)
    {
        // Unlike the claim event, tier completion includes the full progression snapshot; Type is
        // written after it, so the snapshot cannot replace it.
        var data = new Dictionary<string, string>();
        append_progression_data(data);
        data[DATA_KEY_TYPE] = achievement.UniqueID;
        track_event(new MetricEventData(
            "Completed",
            SUBTYPE_1_GAMEPLAY,
            SUBTYPE_2_PROGRESSION,
            SUBTYPE_3_ACHIEVEMENTS,
            data,
            tier));
    }

    /// <summary>
    /// Initializes Metrics with the advertiser ID, the first-session flag and the debug-build flag
    /// whenever DeviceUtilities reports an ID. This is independent of s_metrics_initialized, which
    /// only setup sets.
    /// </summary>
    private static void on_advertiser_id_obtained_listener(string id)
    {
        Metrics.initialize(id, Main.IsFirstSession, DebugManager.IsDebugBuild);
    }

    /// <summary>
    /// Reports every change in an advisor's count as an Earned advisor event with source,
    /// free-token use and the progression snapshot.
    /// </summary>
    private static void on_advisor_count_changed_listener(AdvisorBase advisor, bool is_new_level, bool is_new_unlock, AdvisorSource source)
    {
        // CPE EVENT: First Advisor Collected
        if (AdvisorManager.NumAdvisorsUnlocked == 1) send_cpe_event("FirstAdvisorCollected");

        var data = new Dictionary<string, string>();
        append_advisor_data(data, advisor);
        data[DATA_KEY_SOURCE] = EnumCache.ADVISOR_SOURCE[source];
        // A gacha token change recorded earlier marks this advisor as obtained with a free
        // resource, and Type names that token.
        if (s_token_gacha_used != PlayerResourceType.Invalid)
        {
            data[DATA_KEY_FREE_RESOURCE_USED] = BOOL_NAME[true];
            data[DATA_KEY_TYPE] = EnumCache.PLAYER_RESOURCE_TYPE[s_token_gacha_used];
        }
        else data[DATA_KEY_FREE_RESOURCE_USED] = BOOL_NAME[false];
        // The token flag is cleared after each advisor event, so only the first count change after
        // a token change is marked.
        s_token_gacha_used = PlayerResourceType.Invalid;

        append_progression_data(data);
        track_event(new MetricEventData(
            DATA_KEY_EARNED,
            SUBTYPE_1_GAMEPLAY,
            SUBTYPE_2_ADVISORS,
            data));
    }

    /// <summary>
    /// Reports an advisor placed into a lineage slot. Nothing is sent when the slot is emptied,
    /// that is, when the new advisor is null.
    /// </summary>
    private static void on_advisor_activated_listener(LineageType lineage_type, int slot, AdvisorBase new_advisor, AdvisorBase old_advisor)
    {
        if (new_advisor == null) return;

        var data = new Dictionary<string, string>();
        data[DATA_KEY_ADVISOR_SWAPPED_IN] = new_advisor.UniqueID;
        if (old_advisor != null)
        {
            data[DATA_KEY_ADVISOR_SWAPPED_OUT] = old_advisor.UniqueID; // Returns the unique identifier of previously equipped advisor
            // Time is how long the replaced advisor had been active; without a previous advisor,
            // only AdvisorSwappedIn is sent.
            data[DATA_KEY_TIME] = old_advisor.SecondsActivated.ToString();
        }
        track_event(new MetricEventData(
            DATA_KEY_ACTIVATED,
            SUBTYPE_1_GAMEPLAY,
            SUBTYPE_2_ADVISORS,
            data));
    }

    /// <summary>
    /// Amount is the number of invited friends; the list must be non-null because Count is read
    /// unguarded.
    /// </summary>
    private static void on_app_invite_completed_listener(List<string> friends, string id)
    {
        // track as event
        var data = new Dictionary<string, string>();
        data[DATA_KEY_AMOUNT] = friends.Count.ToString();

        append_festival_data(data);
        append_tournament_data(data); // tag:tournament

        track_event(new MetricEventData(
            "InvitesSent",
            SUBTYPE_1_FACEBOOK,
            data));
    }

    private static void on_app_request_completed_listener(List<string> friends, string id)
    {
        // track as event
        var data = new Dictionary<string, string>();
        data[DATA_KEY_AMOUNT] = friends.Count.ToString();

        append_festival_data(data);
        append_tournament_data(data); // tag:tournament

        track_event(new MetricEventData(
            "RequestSent",
            SUBTYPE_1_FACEBOOK,
            data));
    }

    /// <summary>
    /// Reports a franchise or house purchase, with the purchase count as the event value. Events
    /// with an Invalid building type or no upgrade info are dropped.
    /// </summary>
    private static void on_building_purchased_listener(BuildingBase building, BuildingBase.UpgradeInfo upgrade_info)
    {
        // The upgrade info is checked here because its Cost is read below.
        if (building.BuildingType == BuildingType.Invalid || upgrade_info == null) return;

        int num_purchases = 0;
        var data = new Dictionary<string, string>();
        if (building.BuildingType == BuildingType.Franchise)
        {
            var franchise = building as BuildingFranchise;
            data[DATA_KEY_TYPE] = EnumCache.FRANCHISE_TYPE[franchise.FranchiseType];
            // Franchises count purchases per franchise type, while houses count per kingdom below.
            num_purchases = Statistics.get_num_purchases(franchise.FranchiseType);

            // CPE EVENTS: 3rd, 6th, 8th, 12th, 16th, 20th Franchise Buy or Unlock
            if (num_purchases == 1)
            {
                // Each of six specific franchise types sends its own milestone event, only when
                // its purchase count is exactly 1.
                if (franchise.FranchiseType == FranchiseType.SlurpeeMart)
                    send_cpe_event("ThirdFranchisePurchased");
                else if (franchise.FranchiseType == FranchiseType.MotoCityStadium)
                    send_cpe_event("SixthFranchisePurchased");
                else if (franchise.FranchiseType == FranchiseType.SodaworksShop)
                    send_cpe_event("EighthFranchisePurchased");
                else if (franchise.FranchiseType == FranchiseType.KickbackBank)
                    send_cpe_event("TwelfthFranchisePurchased");
                else if (franchise.FranchiseType == FranchiseType.PlanetMoneywood)
                    send_cpe_event("SixteenthFranchisePurchased");
                else if (franchise.FranchiseType == FranchiseType.NASTAPExchange)
                    send_cpe_event("TwentiethFranchisePurchased");
            }
        }
        else // house
        {
            // For houses, Type is the kingdom name rather than a building type.
            data[DATA_KEY_TYPE] = EnumCache.KINGDOM_TYPE[building.KingdomType];
            num_purchases = Statistics.get_num_house_purchases(building.KingdomType);
        }
        // Cost falls back to "0" when the upgrade has no cost object.
        data[DATA_KEY_COST] = upgrade_info.Cost != null ? upgrade_info.Cost.Amount.ToString() : "0";

        var category = (building.BuildingType == BuildingType.Franchise) ? SUBTYPE_3_BUSINESS : SUBTYPE_3_HOUSE;
        // The category is "Business" for franchises and "House" for everything else that reaches
        // this point.
        track_event(new MetricEventData(
            DATA_KEY_EARNED,
            SUBTYPE_1_GAMEPLAY,
            SUBTYPE_2_PROGRESSION,
            category,
            data,
            num_purchases));
    }

    /// <summary>
    /// Watches franchise upgrades only until the ArchBurger milestone condition is met, then stops
    /// listening for the rest of the run.
    /// </summary>
    private static void on_building_upgraded_listener(BuildingBase building, BuildingBase.UpgradeInfo upgrade_info)
    {
        if (building.BuildingType != BuildingType.Franchise) return;

        // unsubscribe, because once we know Franchise1 hit Milestone 1 then we know they all have
        if (Statistics.get_num_purchases(FranchiseType.ArchBurger) > 1)
        {
            // After removing itself, this handler is not called again until add_listeners runs
            // again, which happens only through setup.
            BuildingBase.on_building_upgraded_event -= on_building_upgraded_listener;
            return;
        }

        var franchise = building as BuildingFranchise;

        // CPE EVENT: Fourth Franchise First Milestone
        if (franchise.FranchiseType == FranchiseType.ArchBurger && upgrade_info.IsMilestone && building.Level >= 25)
        {
            // The handler removes itself before sending, so the milestone event goes out at most
            // once per subscription.
            BuildingBase.on_building_upgraded_event -= on_building_upgraded_listener;
            send_cpe_event("FourthFranchiseFirstMilestone");
        }
    }

    /// <summary>
    /// Reports crate key gains only; spends (negative delta) are ignored, and the delta is the
    /// event value.
    /// </summary>
    private static void on_crate_key_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source)
    {
        if (delta < 0d) return;

        var data = new Dictionary<string, string>();
        data[DATA_KEY_SOURCE] = EnumCache.PLAYER_RESOURCE_SOURCE[source];

        track_event(new MetricEventData(
            DATA_KEY_EARNED,
            SUBTYPE_1_RESOURCES,
            EnumCache.PLAYER_RESOURCE_TYPE[PlayerResourceType.CrateKey],
            data,
            delta));
    }

    private static void on_currency_festival_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source)
    {
        // Festival currency gains from taps and all spends are ignored, so only non-tap gains
        // become events.
        if (delta < 0d || source == PlayerResourceSource.Tap) return;

        var data = new Dictionary<string, string>();
        data[DATA_KEY_SOURCE] = EnumCache.PLAYER_RESOURCE_SOURCE[source];

        append_festival_data(data);

        track_event(new MetricEventData(
            DATA_KEY_EARNED,
            SUBTYPE_1_RESOURCES,
            EnumCache.PLAYER_RESOURCE_TYPE[player_resource.PlayerResourceType],
            data,
            delta));
    }

    private static void on_currency_gold_empire_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source)
    {
        if (delta < 0d) return;

        // Gains from Debug, Pack and ProductGoldEmpire sources are ignored; purchases are reported
        // by the product listeners further down.
        switch (source)
        {
            case PlayerResourceSource.Debug:
            case PlayerResourceSource.Pack:
            case PlayerResourceSource.ProductGoldEmpire:
                return;
        }

        var data = new Dictionary<string, string>();
        data[DATA_KEY_SOURCE] = EnumCache.PLAYER_RESOURCE_SOURCE[source];

        track_event(new MetricEventData(
            DATA_KEY_EARNED,
            SUBTYPE_1_RESOURCES,
            EnumCache.PLAYER_RESOURCE_TYPE[PlayerResourceType.CurrencyGoldEmpire],
            data,
            delta));
    }

    private static void on_currency_premium_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source)
    {
        // The global premium balance is refreshed before the Debug filter, so even debug changes
        // update it.
        Metrics.add_global_event_data(DATA_KEY_PLAYER_RESOURCE_CURRENT[PlayerResourceType.CurrencyPremium], player_resource.Amount.ToString());

        if (source == PlayerResourceSource.Debug) return; // DEBUG Instrumentations Only

        var data = new Dictionary<string, string>();
        data[DATA_KEY_SOURCE] = EnumCache.PLAYER_RESOURCE_SOURCE[source];
        // AmountPendingIAP is recorded before any reduction, so it shows the pending amount before
        // this spend.
        data[DATA_KEY_AMOUNT_PENDING_IAP] = AmountPendingIAP.ToString();

        if (delta < 0d)
        {
            // For a spend, UsedIAP says whether any IAP-bought premium currency was still pending.
            // The pending amount then shrinks by the spend and never drops below 0: with 50
            // pending, a spend of 20 leaves 30.
            data[DATA_KEY_USED_IAP] = BOOL_NAME[AmountPendingIAP > 0d];
            AmountPendingIAP = System.Math.Max(0d, AmountPendingIAP + delta);
        }

        append_progression_data(data);
        append_ui_data(data);

        // The event name follows the sign of delta: Spent for negative, Earned otherwise, with the
        // value always positive. A delta of 0 is sent as Earned with 0.
        track_event(new MetricEventData(
            (delta < 0d) ? DATA_KEY_SPENT : DATA_KEY_EARNED,
            SUBTYPE_1_RESOURCES,
            EnumCache.PLAYER_RESOURCE_TYPE[PlayerResourceType.CurrencyPremium],
            data,
            System.Math.Abs(delta)));
    }

    private static void on_currency_prestige_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source)
    {
        // Prestige currency changes only update the global balance and send no event of their own.
        Metrics.add_global_event_data(DATA_KEY_PLAYER_RESOURCE_CURRENT[player_resource.PlayerResourceType], player_resource.Amount.ToString());
    }

    private static void on_currency_soft_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source)
    {
        if (delta < 0d) return;

        // Only gains from the listed sources are reported; any other source, Tap included,
        // produces no soft-currency event.
        switch (source)
        {
            case PlayerResourceSource.ProductGacha:
            case PlayerResourceSource.ProductInterstitial:
            case PlayerResourceSource.ProductShop:
            case PlayerResourceSource.LuckyEvent:
            case PlayerResourceSource.NotEnoughCurrency:
            case PlayerResourceSource.AdvisorDuplicate:
            case PlayerResourceSource.Pack:
                var data = new Dictionary<string, string>();
                data[DATA_KEY_SOURCE] = EnumCache.PLAYER_RESOURCE_SOURCE[source];

                track_event(new MetricEventData(
                    DATA_KEY_EARNED,
                    SUBTYPE_1_RESOURCES,
                    EnumCache.PLAYER_RESOURCE_TYPE[player_resource.PlayerResourceType],
                    data,
                    System.Math.Abs(delta)));
                break;
        }
    }

    private static void on_daily_gift_collected_listener(RewardBase reward)
    {
        // The daily gift lookup uses the gift counter minus one as a zero-based index: with 3
        // gifts counted, index 2 goes to get_day and get_tier_type, while ConsecutiveDays reports
        // 3.
        int day_number = Statistics.NumRewardCratesDailyGift - 1;
        var data = new Dictionary<string, string>();
        data[DATA_KEY_CONSECUTIVE_DAYS] = Statistics.NumRewardCratesDailyGift.ToString();
        // Day and tier come from DailyGiftManager for that index, not from the reward itself.
        data[DATA_KEY_DAY_NUMBER] = DailyGiftManager.get_day(day_number).ToString();
        data[DATA_KEY_REWARD_TIER] = DailyGiftManager.get_tier_type(day_number).ToString();
        data[DATA_KEY_REWARD_TYPE] = get_reward_type(reward);
        track_event(new MetricEventData(
            DATA_KEY_CLAIMED,
            SUBTYPE_1_GAMEPLAY,
            SUBTYPE_2_DAILY_GIFT,
            data));
    }

    private static void on_feature_info_dismiss_listener(WidgetFeatureInfo widget)
    {
        var data = new Dictionary<string, string>();
        // Name is the ClassName of the nearest UIBase parent of the widget; one must exist, since
        // ClassName is read unguarded.
        data[DATA_KEY_NAME] = NGUITools.FindInParents<UIBase>(widget.gameObject).ClassName;
        data[DATA_KEY_TYPE] = EnumCache.FEATURE_INFO_TYPE[widget.FeatureInfoType];
        data[DATA_KEY_TIME] = widget.SecondsShown.ToString();
            
        // always nullcheck before using this event / use a WidgetAdvisorInfo reference directly.
        if (widget is WidgetAdvisorInfo) 
        {
            var advisor = (widget as WidgetAdvisorInfo).Advisor; 
            if (advisor != null)
                data[DATA_KEY_ADVISOR_ID] = advisor.UniqueID;
        }

        track_event(new MetricEventData(
            DATA_KEY_DISMISSED,
            SUBTYPE_1_UI,
            SUBTYPE_2_DIALOGS,
            SUBTYPE_3_FEATURE_INFO,
            data));
    }

    /// <summary>
    /// Reports the festival offer variant change as Activated, with the change kind as Type and the
    /// new variant as Package.
    /// </summary>
    private static void on_festival_product_variant_changed_listener(FestivalProductProgression.Delta delta)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_TYPE] = EnumCache.FESTIVAL_PRODUCT_PROGRESSION_DELTA[delta];
        data[DATA_KEY_PACKAGE] = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[FestivalProductProgression.CurrentVariant];

        track_event(new MetricEventData(
                DATA_KEY_ACTIVATED,
                SUBTYPE_1_FESTIVAL,
                SUBTYPE_2_OFFERS,
                data));
    }

    private static void on_festival_watch_click_listener()
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_TYPE] = EnumCache.FESTIVAL_TYPE[FestivalManager.ActiveFestival];
        
        track_event(new MetricEventData(
            DATA_KEY_PRESSED,
            SUBTYPE_1_UI,
            SUBTYPE_2_DIALOGS,
            SUBTYPE_1_FESTIVAL,
            data));
    }

    private static void on_fortune_wheel_spin_click_listener()
    {
        var data = new Dictionary<string, string>();
        // The spin and watch buttons of the fortune wheel send the same event name and category,
        // told apart only by Type: "Spin" or "Video".
        data[DATA_KEY_TYPE] = DATA_KEY_SPIN;

        track_event(new MetricEventData(
            DATA_KEY_PRESSED,
            SUBTYPE_1_UI,
            SUBTYPE_2_DIALOGS,
            SUBTYPE_3_FORTUNE_WHEEL,
            data));
    }
    
    private static void on_fortune_wheel_watch_click_listener()
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_TYPE] = DATA_KEY_VIDEO;
        
        track_event(new MetricEventData(
            DATA_KEY_PRESSED,
            SUBTYPE_1_UI,
            SUBTYPE_2_DIALOGS,
            SUBTYPE_3_FORTUNE_WHEEL,
            data));
    }

    /// <summary>
    /// A gilding spend is reported as Gold Empire currency spent, with the cost passed as a string
    /// value and the new gilded level as Level.
    /// </summary>
    private static void on_franchise_gilded_level_listener(BuildingFranchise franchise, double cost, int gilded_level)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_TYPE] = EnumCache.FRANCHISE_TYPE[franchise.FranchiseType];
        data[DATA_KEY_LEVEL] = gilded_level.ToString();
        track_event(new MetricEventData(
            DATA_KEY_SPENT,
            SUBTYPE_1_RESOURCES,
            EnumCache.PLAYER_RESOURCE_TYPE[PlayerResourceType.CurrencyGoldEmpire],
            data,
            cost.ToString()));
    }

    private static void on_franchise_gilded_tier_listener(BuildingFranchise franchise, TierType tier_type)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_TYPE] = EnumCache.FRANCHISE_TYPE[franchise.FranchiseType];
        // The unlocked tier's name is sent under the PaletteID key.
        data[DATA_KEY_PALETTE_ID] = EnumCache.TIER_TYPE[tier_type];
        track_event(new MetricEventData(
            "PaletteUnlocked",
            SUBTYPE_1_GAMEPLAY,
            SUBTYPE_2_GOLD_EMPIRE,
            data));
    }

    private static void on_franchise_palette_changed_listener(
        BuildingFranchise franchise,
        PaletteType palette_previous,
        PaletteType palette_current)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_TYPE] = EnumCache.FRANCHISE_TYPE[franchise.FranchiseType];
        // Both the palette swapped in and the one swapped out are recorded, so the event can be
        // paired with the previous swap.
        data[DATA_KEY_PALETTE_SWAPPED_IN] = EnumCache.PALETTE_TYPE[palette_current];
        data[DATA_KEY_PALETTE_SWAPPED_OUT] = EnumCache.PALETTE_TYPE[palette_previous];
        track_event(new MetricEventData(
            "PaletteSwapped",
            SUBTYPE_1_GAMEPLAY,
            SUBTYPE_2_GOLD_EMPIRE,
            data));
    }

    /// <summary>
    /// Login and logout send an empty dictionary; only the global data Metrics adds identifies the
    /// player.
    /// </summary>
    private static void on_facebook_login_complete_listener()
    {
        var data = new Dictionary<string, string>();
        track_event(new MetricEventData(
            "LoginComplete",
            SUBTYPE_1_FACEBOOK,
            data));
    }

    private static void on_facebook_logout_complete_listener()
    {
        var data = new Dictionary<string, string>();
        track_event(new MetricEventData(
            "LogoutComplete",
            SUBTYPE_1_FACEBOOK,
            data));
    }

    private static void on_facebook_requests_accepted_listener(int count)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_AMOUNT] = count.ToString();

        append_festival_data(data);
        append_tournament_data(data); // tag:tournament

        track_event(new MetricEventData(
            "RequestAccepted",
            SUBTYPE_1_FACEBOOK,
            data));
    }
    
    /// <summary>
    /// Records the player's choice after a gacha spin: the winner, its two neighbours, the spin
    /// count and whether to spin again.
    /// </summary>
    private static void on_gacha_user_choice_listener(ScreenAdvisorGachaSpin.GachaState state)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_GACHA_TYPE] = EnumCache.TIER_TYPE[state.TierType];
        data[DATA_KEY_ADVISOR_ID] = state.Winner.UniqueID;
        // Neighbours are joined as "idA, idB"; both must be non-null, since their UniqueID is read
        // unguarded.
        data[DATA_KEY_ADVISOR_ADJECENT] = string.Format("{0}, {1}", state.NeigborA.UniqueID, state.NeigborB.UniqueID);
        // Reads the gacha token flag without clearing it; on_advisor_count_changed_listener is
        // what resets it.
        data[DATA_KEY_FREE_RESOURCE_USED] = BOOL_NAME[(s_token_gacha_used != PlayerResourceType.Invalid)];
        data[DATA_KEY_GACHA_SPINS] = state.SpinCount.ToString();
        data[DATA_KEY_TYPE] = state.SpinAgain ? "SpinAgain" : "NotNow";
        data[DATA_KEY_PRICE_STATUS] = EnumCache.PRICE_STATUS[state.PriceStatus];
        track_event(new MetricEventData(
            "SpinAgain",
            SUBTYPE_1_GAMEPLAY,
            SUBTYPE_2_ADVISORS,
            data));
    }

    private static void on_game_social_achievements_click_listener()
    {
        // The social service is Game Center on iOS and Google Play Games otherwise. This event
        // carries no data dictionary.
        track_event(new MetricEventData(
            DATA_KEY_PRESSED,
            SUBTYPE_1_UI,
            (Platforms.IsiOS) ? SUBTYPE_2_GAME_CENTER : SUBTYPE_2_GOOGLE_PLAY_GAMES,
            SUBTYPE_3_ACHIEVEMENTS));
    }
    
    private static void on_game_social_leaderboards_click_listener()
    {
        track_event(new MetricEventData(
            DATA_KEY_PRESSED,
            SUBTYPE_1_UI,
            (Platforms.IsiOS) ? SUBTYPE_2_GAME_CENTER : SUBTYPE_2_GOOGLE_PLAY_GAMES,
            SUBTYPE_3_LEADERBOARDS));
    }

    private static void on_game_social_login_complete_listener()
    {
        // Sign-in and sign-out use the same iOS versus Android choice of secondary type.
        track_event(new MetricEventData(
            "SignedIn",
            SUBTYPE_1_GAMEPLAY,
            (Platforms.IsiOS) ? SUBTYPE_2_GAME_CENTER : SUBTYPE_2_GOOGLE_PLAY_GAMES));
    }

    private static void on_game_social_logout_complete_listener()
    {
        track_event(new MetricEventData(
            "SignedOut",
            SUBTYPE_1_GAMEPLAY,
            (Platforms.IsiOS) ? SUBTYPE_2_GAME_CENTER : SUBTYPE_2_GOOGLE_PLAY_GAMES));
    }

    private static void on_game_notification_processed_listener(GameNotificationBase notif)
    {
        // Each processed notification joins the current batch; the batch becomes one event on the
        // next frame.
        s_notifications.Add(notif);
        // A non-null handle means a batch is already waiting, so only the first notification of a
        // frame starts the coroutine.
        if (s_coroutine_notifications == null)
            s_coroutine_notifications = MonoBehaviourSingleton<GameMetrics>.start_coroutine(notifications_coroutine());
    }

    /// <summary>
    /// Reports a Gold Empire advisor claim with the advisor ID and the kingdom name as CityID.
    /// </summary>
    private static void on_gold_empire_advisor_claimed_listener(KingdomType kingdom_type, AdvisorBase advisor)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_ADVISOR_ID] = advisor.UniqueID;
        data[DATA_KEY_CITY_ID] = EnumCache.KINGDOM_TYPE[kingdom_type];

        track_event(new MetricEventData(
            "MaxRewardUnlocked",
            SUBTYPE_1_GAMEPLAY,
            SUBTYPE_2_GOLD_EMPIRE,
            data));
    }

    private static void on_kingdom_progression_listener(KingdomType kingdom_type)
    {
        // Only updates the global CurrentCity; kingdom progression sends no event of its own.
        Metrics.add_global_event_data(DATA_KEY_CURRENT_CITY, EnumCache.KINGDOM_TYPE[kingdom_type]);
    }

    private static void on_incentivized_award_points_listener(ref RewardInfo info)
    {
        // Awards of zero or fewer points are ignored.
        if (info.m_reward_amount <= 0) return;

        // The offerwall flag decides which of the two FreeOffers events reports the points.
        if (info.m_is_offerwall)
            track_offerwall_points_awarded(info.m_reward_amount);
        else
            track_video_points_awarded(info.m_reward_amount);
    }

    private static void on_incentivized_dismissed_listener(string placement_alias, string placement_id)
    {
        string incentivized_source = string.Empty;

        // Maps the last incentive type to its category. Any other type leaves the category empty,
        // and the event is sent with an empty third subtype.
        switch (IncentivizeManager.LastIncentType)
        {
            case IncentType.IronSource:
                incentivized_source = SUBTYPE_3_IRON_SOURCE;
                break;
            case IncentType.Tapjoy:
                incentivized_source = SUBTYPE_3_TAPJOY;
                break;
            case IncentType.VideoProvider:
                incentivized_source = SUBTYPE_3_VIDEO;
                break;
            default: break;
        }

        // Dismissal events carry no data dictionary, only the category.
        track_event(new MetricEventData(
            DATA_KEY_DISMISSED,
            SUBTYPE_1_UI,
            SUBTYPE_2_DIALOGS,
            incentivized_source));
    }

    private static void on_internal_interstitial_show_listener(InternalInterstitial interstitial)
    {
        var data = new Dictionary<string, string>();

        data[DATA_KEY_TYPE] = interstitial.Identifier;
        data[DATA_KEY_PLACEMENT] = interstitial.PlacementID;

        // Midas tap interstitials add the current Midas tier; starter pack ones add the pack's
        // product variant.
        if (interstitial is InternalInterstitialMidasTap)
        {
            data[DATA_KEY_MIDAS_TAP_LEVEL] = TapManager.MidasTierCurrent.ToString();
        }
        else if (interstitial is InternalInterstitialStarterPack)
        {
            data[DATA_KEY_PACKAGE] = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[StarterPack.ProductVariant];
        }

        // Tracking comes before the AB test step, which is advanced to this interstitial's
        // identifier.
        track_event(new MetricEventData(
            DATA_KEY_DISPLAYED,
            SUBTYPE_1_UI,
            SUBTYPE_2_DIALOGS,
            data));

        //AB Test Integration "steps performed in the Internal Interstitial"
        Singleton<ABTestManager>.Instance.advance_to_state(interstitial.Identifier);
    }

    /// <summary>
    /// Records which UI opened the offer wall, with festival and tournament state.
    /// </summary>
    private static void on_iron_source_clicked_listener(UIBase ui)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_SOURCE] = ui.ClassName;

        append_festival_data(data);
        append_tournament_data(data); // tag:tournament

        track_event(new MetricEventData(
            DATA_KEY_DISPLAYED,
            SUBTYPE_1_UI,
            SUBTYPE_2_DIALOGS,
            SUBTYPE_3_IRON_SOURCE,
            data));
    }

    private static void on_lever_pulled_listener(string lever_type, string reward_type, string reward_amount, string node_identifier)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_TYPE] = lever_type;
        data[DATA_KEY_REWARD_TYPE] = reward_type;
        data[DATA_KEY_AMOUNT] = reward_amount;
        data[DATA_KEY_PLACEMENT] = node_identifier;
        // Status carries the decision tree version in use when the lever was pulled.
        data[DATA_KEY_STATUS] = RetentionDecisionTreeManager.VersionBeingUsedNow.ToString();

        track_event(new MetricEventData(
            DATA_KEY_ACTIVATED,
            SUBTYPE_1_GAMEPLAY,
            SUBTYPE_2_DECISION_TREE,
            data));
    }

    private static void on_lucky_event_accepted_listener(LuckyEvent lucky_event)
    {
        // The name table is chosen by the event's size, but the name is looked up with the
        // manager's pending event type.
        var names = (lucky_event.LuckyEventSize == LuckyEventSize.Small) ? LuckyEventDefinition.LUCKY_EVENT_NAMES_SMALL : LuckyEventDefinition.LUCKY_EVENT_NAMES_BIG;
        var data = new Dictionary<string, string>();
        data[DATA_KEY_BIZ_BONUS_TYPE] = names[LuckyEventManager.PendingLuckyEventType];
        data[DATA_KEY_TYPE] = EnumCache.LUCKY_EVENT_DOUBLING[lucky_event.DoublingType];
        data[DATA_KEY_CHURN] = LuckyEventManager.IsTriggeredFromCache ? "1" : "0";
        track_event(new MetricEventData(
            DATA_KEY_ACTIVATED,
            SUBTYPE_1_UI,
            SUBTYPE_3_BUSINESS_BONUS,
            data));
    }

    private static void on_lucky_event_watch_click_listener()
    {
        var data = new Dictionary<string, string>();
        // Requires a pending lucky event, because its size is read without a null check.
        var names = (LuckyEventManager.PendingLuckyEvent.LuckyEventSize == LuckyEventSize.Small) ? LuckyEventDefinition.LUCKY_EVENT_NAMES_SMALL : LuckyEventDefinition.LUCKY_EVENT_NAMES_BIG;
        data[DATA_KEY_BIZ_BONUS_TYPE] = names[LuckyEventManager.PendingLuckyEventType];
        track_event(new MetricEventData(
            DATA_KEY_PRESSED,
            SUBTYPE_1_UI,
            SUBTYPE_2_DIALOGS,
            SUBTYPE_3_BUSINESS_BONUS,
            data));
    }

    private static void on_notifications_toggled_listener(bool is_enabled)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_ENABLED] = BOOL_NAME[is_enabled];

        track_event(new MetricEventData(
            "Toggled",
            SUBTYPE_1_NOTIFICATION,
            data));
    }

    private static void on_number_format_click_listener()
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_NUMBER_FORMAT_CURRENT] = EnumCache.NUMBER_FORMAT[UIManager.NumberFormat];
        // Enabled is True only when the format just chosen is Scientific.
        data[DATA_KEY_ENABLED] = BOOL_NAME[(UIManager.NumberFormat == NumberFormat.Scientific)];

        track_event(new MetricEventData(
            "ScientificNotation",
            SUBTYPE_1_UI,
            data));
    }

    private static void on_perk_activated_listener(PerkPrestige perk)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_TYPE] = perk.UniqueID;

        // A perk activation is reported as the perk's resource spent, with get_cost(true) giving
        // the amount.
        track_event(new MetricEventData(
            DATA_KEY_SPENT,
            SUBTYPE_1_RESOURCES,
            EnumCache.PLAYER_RESOURCE_TYPE[perk.PlayerResourceType],
            data,
            perk.get_cost(true).Amount));
    }

    private static void on_player_level_changed_listener()
    {
        // The global level updates at once, while the full LevelUp event follows after the
        // coroutine's delay.
        Metrics.add_global_event_data(DATA_KEY_CURRENT_PLAYER_LEVEL, PlayerManager.Level.ToString());
        // The handle is passed by ref so it is stored in s_coroutine_player_level; the coroutine
        // clears it when done.
        MonoBehaviourSingleton<GameMetrics>.start_coroutine(player_level_coroutine(), ref s_coroutine_player_level);
    }

    private static void on_player_prestige_complete_listener(bool is_reset, PlayerResourceDelta currency_prestige_delta)
    {
        // Only prestige resets are reported; other completions send nothing.
        if (!is_reset) return;

        var data = new Dictionary<string, string>();
        data[DATA_KEY_TYPE] = "Reset";
        // FreeResourceUsed comes from the TokenPrestige flag, which is cleared below so it applies
        // to this reset only.
        data[DATA_KEY_FREE_RESOURCE_USED] = BOOL_NAME[s_token_prestige_used];

        // currency gained via reset are player modifiable, let's not include them in metrics
        data[DATA_KEY_SOURCE] = EnumCache.PLAYER_RESOURCE_SOURCE[PlayerResourceSource.Prestige];
        // Cleared before sending, so the next reset reports False unless another TokenPrestige
        // change happens first.
        s_token_prestige_used = false;

        track_event(new MetricEventData(
            DATA_KEY_EARNED,
            SUBTYPE_1_RESOURCES,
            EnumCache.PLAYER_RESOURCE_TYPE[currency_prestige_delta.PlayerResourceType],
            data,
            currency_prestige_delta.Amount));
    }

    private static void on_popup_dismiss_listener(PopupBase popup)
    {
        string name = popup.ClassName;

        // A dismiss without a recorded show sends nothing and does not advance the AB test state.
        if (!s_ui_show_time.ContainsKey(name)) return;

        // Duration is truncated to whole seconds: shown at 12.4 and dismissed at 19.9 gives
        // (int)7.5 = 7.
        int time = (int)(Time.time - s_ui_show_time[name]);
        s_ui_show_time.Remove(name);

        var data = new Dictionary<string, string>();
        data[DATA_KEY_POPUP_NAME] = name;
        data[DATA_KEY_TIME] = time.ToString();
        data[DATA_KEY_SHOW_SOURCE] = EnumCache.UI_SHOW_SOURCE[popup.ShowSource];
        append_popup_dismiss_data(popup, data);

        // The event includes the category slot only when get_ui_category returns one.
        var category = get_ui_category(popup);
        if (category != null) // create detail category if available.
        {
            track_event(new MetricEventData(
                DATA_KEY_DISMISSED,
                SUBTYPE_1_UI,
                SUBTYPE_2_DIALOGS,
                category,
                data));
        }
        else
        {
            track_event(new MetricEventData(
            DATA_KEY_DISMISSED,
            SUBTYPE_1_UI,
            SUBTYPE_2_DIALOGS,
            data));
        }

        //AB Test Integration "steps performed in the Popup"
        Singleton<ABTestManager>.Instance.advance_to_state(null);
    }

    private static void on_popup_show_listener(PopupBase popup)
    {
        var name = popup.ClassName;

        // A repeated show of a popup name still recorded is ignored entirely: no new start time,
        // no event and no AB test step.
        if (s_ui_show_time.ContainsKey(name)) return;

        var category = get_ui_category(popup);
        // The start time is stored before the event is built, so the matching dismiss measures
        // from this moment.
        s_ui_show_time[name] = Time.time;
        var data = new Dictionary<string, string>();
        data[DATA_KEY_POPUP_NAME] = name;
        data[DATA_KEY_SHOW_SOURCE] = EnumCache.UI_SHOW_SOURCE[popup.ShowSource];

        append_popup_show_data(popup, data);

        if (category != null) // create detail category if available.
        {
            track_event(new MetricEventData(
                DATA_KEY_DISPLAYED,
                SUBTYPE_1_UI,
                SUBTYPE_2_DIALOGS,
                category,
                data));
        }
        else
        {
            track_event(new MetricEventData(
                DATA_KEY_DISPLAYED,
                SUBTYPE_1_UI,
                SUBTYPE_2_DIALOGS,
                data));
        }

        //AB Test Integration "steps performed in the Popup"
        Singleton<ABTestManager>.Instance.advance_to_state(name);
    }

    /// <summary>
    /// Reached only through on_product_purchased_listener. It reports the gacha spin's price as
    /// spent, with tier and source.
    /// </summary>
    private static void on_product_advisor_gacha_spin_purchased(ProductAdvisorGachaSpin product, ProductSource source)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_SOURCE] = EnumCache.PRODUCT_SOURCE[source];
        data[DATA_KEY_TYPE] = EnumCache.TIER_TYPE[product.TierType];

        append_progression_data(data);
        append_ui_data(data);

        track_event(new MetricEventData(
            DATA_KEY_SPENT,
            SUBTYPE_1_RESOURCES,
            EnumCache.PLAYER_RESOURCE_TYPE[product.Price.PlayerResourceType],
            data,
            product.Price.Amount));
    }

    /// <summary>
    /// Reports a claimed coupon with its source, type and the premium package variant, plus the
    /// active popup or screen.
    /// </summary>
    private static void on_product_coupon_claimed_listener(ProductIAPCurrencyPremium product)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_SOURCE] = EnumCache.COUPON_SOURCE[ProductCoupon.CouponSource];
        data[DATA_KEY_TYPE] = EnumCache.COUPON_TYPE[ProductCoupon.CouponType];
        data[DATA_KEY_PACKAGE] = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[product.ProductVariant];

        append_ui_data(data);

        track_event(new MetricEventData(
            DATA_KEY_CLAIMED,
            SUBTYPE_1_GAMEPLAY,
            "Coupon",
            data));
    }

    /// <summary>
    /// Reports both sides of a Gold Empire currency purchase as two events sharing one dictionary:
    /// price spent, then delta earned.
    /// </summary>
    private static void on_product_currency_gold_empire_purchased(ProductCurrencyGoldEmpire product, ProductSource source)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_SOURCE] = EnumCache.PRODUCT_SOURCE[source];
        data[DATA_KEY_TYPE] = EnumCache.PRODUCT_STANDARD_PLAYER_RESOURCE_VARIANT[product.ProductVariant];
        data[DATA_KEY_LINEAGE] = EnumCache.LINEAGE_TYPE[KingdomManager.ActiveLineage];

        append_progression_data(data);
        append_ui_data(data);

        track_event(new MetricEventData(
            DATA_KEY_SPENT,
            SUBTYPE_1_RESOURCES,
            EnumCache.PLAYER_RESOURCE_TYPE[product.Price.PlayerResourceType],
            data,
            product.Price.Amount));

        // The same data dictionary is sent again, now with the session length that track_event
        // added for the first event.
        track_event(new MetricEventData(
            DATA_KEY_EARNED,
            SUBTYPE_1_RESOURCES,
            EnumCache.PLAYER_RESOURCE_TYPE[product.Delta.PlayerResourceType],
            data,
            product.Delta.Amount));
    }
    /// <summary>
    /// Festival crate purchases report only the price spent; no Earned event follows.
    /// </summary>
    private static void on_product_festival_crate_purchased(ProductFestivalCrate product, ProductSource source)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_SOURCE] = EnumCache.PRODUCT_SOURCE[source];
        data[DATA_KEY_TYPE] = EnumCache.TIER_TYPE[product.TierType];
        data[DATA_KEY_LINEAGE] = EnumCache.LINEAGE_TYPE[KingdomManager.ActiveLineage];

        append_progression_data(data);
        append_ui_data(data);

        track_event(new MetricEventData(
            DATA_KEY_SPENT,
            SUBTYPE_1_RESOURCES,
            EnumCache.PLAYER_RESOURCE_TYPE[product.Price.PlayerResourceType],
            data,
            product.Price.Amount));
    }

    private static void on_product_iap_purchased(ProductIAPCurrencyPremium product, ProductSource source)
    {
        // The premium amount of the pack is computed once and used both as the event value and to
        // raise the pending-IAP amount.
        double cash = product.get_amount(PlayerResourceType.CurrencyPremium, true, true);
        AmountPendingIAP += cash; // track amount spent via IAP to later account for in CurrencyPremiumSpent event

        var data = new Dictionary<string, string>();
        data[DATA_KEY_SOURCE] = EnumCache.PRODUCT_SOURCE[source];
        data[DATA_KEY_PACKAGE] = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[product.ProductVariant];
        data[DATA_KEY_SALE] = BOOL_NAME[CurrencyPremiumSale.IsAvailable];
        // Recorded after the increase, so it includes this purchase: 20 pending plus a 100 pack
        // sends 120.
        data[DATA_KEY_AMOUNT_PENDING_IAP] = AmountPendingIAP.ToString();

        append_festival_data(data);
        append_tournament_data(data); // tag:tournament
        append_ui_data(data);
        track_event(new MetricEventData(
            DATA_KEY_EARNED,
            SUBTYPE_1_RESOURCES,
            EnumCache.PLAYER_RESOURCE_TYPE[PlayerResourceType.CurrencyPremium],
            data,
            cash));

        // A second Earned event, with the same data, goes out only when the pack also grants Gold
        // Empire currency.
        double gold = product.get_amount(PlayerResourceType.CurrencyGoldEmpire, true, true);
        if (gold > 0d)
        {
            track_event(new MetricEventData(
                DATA_KEY_EARNED,
                SUBTYPE_1_RESOURCES,
                EnumCache.PLAYER_RESOURCE_TYPE[PlayerResourceType.CurrencyGoldEmpire],
                data,
                gold));
        }
    }

    /// <summary>
    /// Reports a standard resource purchase as price spent, then resource delta earned, sharing one
    /// dictionary.
    /// </summary>
    private static void on_product_player_resource_purchased(ProductStandardPlayerResource product, ProductSource source)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_SOURCE] = EnumCache.PRODUCT_SOURCE[source];
        data[DATA_KEY_TYPE] = EnumCache.PRODUCT_STANDARD_PLAYER_RESOURCE_VARIANT[product.ProductVariant];
        data[DATA_KEY_LINEAGE] = EnumCache.LINEAGE_TYPE[KingdomManager.ActiveLineage];

        append_progression_data(data);
        append_ui_data(data);

        track_event(new MetricEventData(
            DATA_KEY_SPENT,
            SUBTYPE_1_RESOURCES,
            EnumCache.PLAYER_RESOURCE_TYPE[product.Price.PlayerResourceType],
            data,
            product.Price.Amount));

        track_event(new MetricEventData(
            DATA_KEY_EARNED,
            SUBTYPE_1_RESOURCES,
            EnumCache.PLAYER_RESOURCE_TYPE[product.Delta.PlayerResourceType],
            data,
            product.Delta.Amount));
    }

    /// <summary>
    /// Sends each product to its handler by testing types in order; the first match wins. A product
    /// of none of these types produces no event.
    /// </summary>
    private static void on_product_purchased_listener(ProductBase product, ProductSource source)
    {
        // ProductShop is tested first, so a type that also matches a later test is handled as a
        // shop product.
        ProductShop shop_purchase = product as ProductShop;
        if (shop_purchase != null) { on_product_shop_purchased(shop_purchase, source); return; }

        ProductAdvisorGachaSpin advisor_gacha_spin_purchase = product as ProductAdvisorGachaSpin;
        if (advisor_gacha_spin_purchase != null) { on_product_advisor_gacha_spin_purchased(advisor_gacha_spin_purchase, source); return; }

        ProductCurrencyGoldEmpire gold_empire_purchase = product as ProductCurrencyGoldEmpire;
        if (gold_empire_purchase != null) { on_product_currency_gold_empire_purchased(gold_empire_purchase, source); return; }

        ProductFestivalCrate festival_crate_purchase = product as ProductFestivalCrate;
        if (festival_crate_purchase != null) { on_product_festival_crate_purchased(festival_crate_purchase, source); return; }

        ProductIAPCurrencyPremium iap_purchase = product as ProductIAPCurrencyPremium;
        if (iap_purchase != null) { on_product_iap_purchased(iap_purchase, source); return; }

        ProductRewardCrate reward_crate_purchase = product as ProductRewardCrate;
        if (reward_crate_purchase != null) { on_product_reward_crate_purchased(reward_crate_purchase, source); return; }

        ProductStandardPlayerResource player_resource_purchase = product as ProductStandardPlayerResource;
        if (player_resource_purchase != null) { on_product_player_resource_purchased(player_resource_purchase, source); return; }
    }

    /// <summary>
    /// Reports a shop purchase as its price spent. Advisor products add advisor details and up to
    /// two other advisors, and prestige currency products add an Earned event.
    /// </summary>
    private static void on_product_shop_purchased(ProductShop product, ProductSource source)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_SOURCE] = EnumCache.PRODUCT_SOURCE[source];
        data[DATA_KEY_TYPE] = EnumCache.PRODUCT_SHOP_VARIANT[product.ProductVariant];
        // Price is stored both as a key and as the event value.
        data[DATA_KEY_PRICE] = product.Price.Amount.ToString();
        
        if (product is ProductShopAdvisor)
        {
            var product_advisor = product as ProductShopAdvisor;
            append_advisor_data(data, product_advisor.Advisor);
            data[DATA_KEY_ADVISOR_COUNT_SHOP_DAY] = product_advisor.DailyCounter.ToString();

            // Track which of the two neighbors is available
            var available_products = ProductManager.get_available_products_shop();
            // Takes the first two other advisor products in the available-products list, in list
            // order, not by position on screen.
            List<ProductShopAdvisor> adjacent_products = new List<ProductShopAdvisor>(2);
            for (int i = 0, imax = available_products.Count; i < imax && adjacent_products.Count < 2; ++i)
            {
                var shop_product = available_products[i] as ProductShopAdvisor;
                if (shop_product != null && shop_product != product_advisor)
                    adjacent_products.Add(shop_product);
            }
            // Two others give "idA, idB", one gives a single ID, and none leaves the key out.
            if (adjacent_products != null && adjacent_products.Count == 2)
                data[DATA_KEY_ADVISOR_ADJECENT] = string.Format("{0}, {1}", adjacent_products[0].Advisor.UniqueID, adjacent_products[1].Advisor.UniqueID);
            else if (adjacent_products != null && adjacent_products.Count == 1)
                data[DATA_KEY_ADVISOR_ADJECENT] = adjacent_products[0].Advisor.UniqueID;
        }

        append_progression_data(data);
        track_event(new MetricEventData(
            DATA_KEY_SPENT,
            SUBTYPE_1_RESOURCES,
            EnumCache.PLAYER_RESOURCE_TYPE[product.Price.PlayerResourceType],
            data,
            product.Price.Amount));

        // Prestige currency products also report the amount gained, from PreviousPurchaseAmount,
        // which can differ from the price.
        if (product is ProductShopCurrencyPrestige)
        {
            var product_currency = product as ProductShopCurrencyPrestige;

            // Amount earned may not equal to amount spent. Attempt to track refunds with the amount earned.
            double amount_earned = product_currency.PreviousPurchaseAmount;

            track_event(new MetricEventData(
                DATA_KEY_EARNED,
                SUBTYPE_1_RESOURCES,
                EnumCache.PLAYER_RESOURCE_TYPE[product_currency.PlayerResourceType],
                data,
                amount_earned));
        }
    }
    /// <summary>
    /// Reports a reward crate purchase under the CrateKey resource type, with the crate tier as
    /// Package and the price as value.
    /// </summary>
    private static void on_product_reward_crate_purchased(ProductRewardCrate product, ProductSource source)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_SOURCE] = EnumCache.PRODUCT_SOURCE[source];
        data[DATA_KEY_PACKAGE] = EnumCache.TIER_TYPE[product.TierType];
        
        append_progression_data(data);
        track_event(new MetricEventData(
            DATA_KEY_SPENT,
            SUBTYPE_1_RESOURCES,
            EnumCache.PLAYER_RESOURCE_TYPE[PlayerResourceType.CrateKey],
            data,
            product.Price.Amount));
    }

    private static void on_profit_boost_activated_listener(LineageType lineage_type, ProfitBoostSource source)
    {
        // Sends nothing when the profit boost count equals exactly 1; every other count is
        // reported.
        if (Statistics.get_num_profit_boost() == 1) return;

        var data = new Dictionary<string, string>();
        data[DATA_KEY_SOURCE] = EnumCache.PROFIT_BOOST_SOURCE[source];
        track_event(new MetricEventData(
            DATA_KEY_ACTIVATED,
            SUBTYPE_1_GAMEPLAY,
            SUBTYPE_3_PROFIT_BOOST,
            data));
    }

    private static void on_purchase_click_listener(WidgetProductIAP widget)
    {
        ProductIAP product = widget.Product;
        // Clicks on widgets with no product send nothing.
        if (product == null) return;
        var data = new Dictionary<string, string>();
        data[DATA_KEY_SHOW_SOURCE] = EnumCache.UI_SHOW_SOURCE[widget.UIShowSource];
        data[DATA_KEY_SALE] = BOOL_NAME[CurrencyPremiumSale.IsAvailable];
        // Package is added only for premium-currency IAP products.
        if (product is ProductIAPCurrencyPremium) data[DATA_KEY_PACKAGE] = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[(product as ProductIAPCurrencyPremium).ProductVariant];

        append_festival_data(data);
        append_tournament_data(data); // tag:tournament
        
        // The event value is the product's premium amount.
        double premium_currency_amount = product.get_amount(PlayerResourceType.CurrencyPremium, true, true);
        track_event(new MetricEventData(
            DATA_KEY_PRESSED,
            SUBTYPE_1_UI,
            SUBTYPE_2_WIDGET,
            SUBTYPE_3_SHOP,
            data,
            premium_currency_amount));
    }

    private static void on_push_notification_processed_listener(PushNotificationType push_notification_type)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_NAME] = EnumCache.PUSH_NOTIFICATION_TYPE[push_notification_type];
        // Premium refund pushes also name the premium resource as RewardType.
        if (push_notification_type == PushNotificationType.CurrencyPremiumRefund)
            data[DATA_KEY_REWARD_TYPE] = EnumCache.PLAYER_RESOURCE_TYPE[PlayerResourceType.CurrencyPremium];

        track_event(new MetricEventData(
            "Push",
            SUBTYPE_1_NOTIFICATION,
            data));
    }

    private static void on_quest_complete_listener(QuestBase quest)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_TYPE] = EnumCache.QUEST_TYPE[quest.QuestType];
        // CompletionType is "Requirement" when the quest has no completion resource, otherwise
        // that resource's name.
        data[DATA_KEY_COMPLETION_TYPE] = (quest.CompletionType == PlayerResourceType.Invalid) ? DATA_KEY_REQUIREMENT : EnumCache.PLAYER_RESOURCE_TYPE[quest.CompletionType];

        // Counts active quests at or over their goal, skipping empty slots. If this quest is still
        // listed, it is included: two of three done gives "2".
        int order_completed = 0;
        for (int i = 0; i < QuestManager.ActiveQuests.Length; ++i)
        {
            if (QuestManager.ActiveQuests[i] != null && QuestManager.ActiveQuests[i].Progress >= QuestManager.ActiveQuests[i].Goal)
            {
                ++order_completed;
            }
        }
        data[DATA_KEY_COMPLETION_ORDER] = order_completed.ToString();

        track_event(new MetricEventData(
            "QuestCompleted",
            SUBTYPE_1_GAMEPLAY,
            SUBTYPE_2_QUEST,
            data));
    }

    private static void on_rate_us_decline_click_listener()
    {
        var data = new Dictionary<string, string>();
        append_progression_data(data);
        // The rate-us placement alias used on the last showing becomes the event's third subtype.
        track_event(new MetricEventData(
            "RateUsDecline",
            SUBTYPE_1_UI,
            SUBTYPE_2_RATE_US,
            InternalInterstitialRateUs.LastPlacementAlias,
            data));
    }

    private static void on_rate_us_feedback_click_listener()
    {
        var data = new Dictionary<string, string>();
        append_progression_data(data);
        track_event(new MetricEventData(
            "RateUsFeedback",
            SUBTYPE_1_UI,
            SUBTYPE_2_RATE_US,
            InternalInterstitialRateUs.LastPlacementAlias,
            data));
    }

    private static void on_rate_us_rate_click_listener()
    {
        var data = new Dictionary<string, string>();
        append_progression_data(data);
        track_event(new MetricEventData(
            "RateUsRate",
            SUBTYPE_1_UI,
            SUBTYPE_2_RATE_US,
            InternalInterstitialRateUs.LastPlacementAlias,
            data));
    }

    /// <summary>
    /// Reports a claimed reward under the reward source's name, with extra fields for quest,
    /// festival and fortune wheel sources.
    /// </summary>
    private static void on_reward_claim_listener(RewardBase reward)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_REWARD_TIER] = EnumCache.TIER_TYPE[reward.TierType];
        data[DATA_KEY_REWARD_TYPE] = get_reward_type(reward);

        // gather quest specific data
        if (reward.Source == RewardSouce.Quest)
        {
            // Lists the types of every active quest, comma separated, read without a per-slot null
            // check.
            StringBuilder str = new StringBuilder();
            for (int i = 0; i < QuestManager.ActiveQuests.Length; ++i)
            {
                if (i > 0) str.Append(',');
                str.Append(EnumCache.QUEST_TYPE[QuestManager.ActiveQuests[i].QuestType]);
            }
            data[DATA_KEY_QUEST_LIST] = str.ToString();
            // Refreshed is True when the player has used at least one daily quest refresh.
            data[DATA_KEY_REFRESHED] = BOOL_NAME[QuestManager.NumRefreshesDaily > 0];
        }

        // gather rewards specific data
        if (reward.Source == RewardSouce.Festival)
        {
            // The -1 start value is the sentinel the check below compares against.
            float currency_festival_percent = -1f;
            double festival_required = FestivalManager.get_currency_festival_required(reward, out currency_festival_percent);

            if (currency_festival_percent != -1f) // set to -1f when a required type is undefined
            {
                // Requirement and Objective are added only when a percent was produced.
                data[DATA_KEY_REQUIREMENT] = festival_required.ToString();
                data[DATA_KEY_OBJECTIVE] = currency_festival_percent.ToString("#.0"); // add custom marker to double '.' so server can conditionally convert the string use Double.Parse()
            }
        }

        if (reward.Source == RewardSouce.FortuneWheel)
        {
            var fortune_wheel = ScreenManager.get<ScreenFortuneWheel>();
            // Section is the wheel's reward index, or "-1" when no ScreenFortuneWheel is found.
            data[DATA_KEY_SECTION] = (fortune_wheel != null) ? fortune_wheel.RewardIndex.ToString() : (-1).ToString();
        }

        // common key-value pairs and advisor specific data follows
        if (reward is RewardAdvisor)
        {
            var advisor_reward = reward as RewardAdvisor;
            data[DATA_KEY_TYPE] = advisor_reward.Advisor.UniqueID;
            data[DATA_KEY_AMOUNT] = advisor_reward.get_advisor_count().ToString();
        }
        else if (reward is RewardPlayerResource)
        {
            var player_resource_reward = reward as RewardPlayerResource;
            data[DATA_KEY_TYPE] = EnumCache.PLAYER_RESOURCE_TYPE[player_resource_reward.PlayerResourceType];
            data[DATA_KEY_AMOUNT] = player_resource_reward.PlayerResourceDelta.Amount.ToString();
        }

        // The reward source's name becomes the secondary type, so each source gets its own
        // grouping.
        track_event(new MetricEventData(
            "RewardClaimed",
            SUBTYPE_1_GAMEPLAY,
            EnumCache.REWARD_SOURCE[reward.Source],
            data));
    }

    private static void on_reward_watch_click_listener(RewardBase reward)
    {
        var data = new Dictionary<string, string>();
        // Sends the watch-for-reward click with the reward's type as RewardType.
        data[DATA_KEY_REWARD_TYPE] = get_reward_type(reward);
        track_event(new MetricEventData(
            DATA_KEY_PRESSED,
            SUBTYPE_1_UI,
            SUBTYPE_2_DIALOGS,
            "Reward",
            data));
    }

    /// <summary>
    /// Same pairing as popups: the shared start-time table gives the duration, and a dismiss
    /// without a show is ignored.
    /// </summary>
    private static void on_screen_dismiss_listener(ScreenBase screen)
    {
        var name = screen.ClassName;

        // Popups and screens share s_ui_show_time, so a screen is paired only by its ClassName.
        if (!s_ui_show_time.ContainsKey(name)) return;

        int time = (int)(Time.time - s_ui_show_time[name]);
        s_ui_show_time.Remove(name);
        var data = new Dictionary<string, string>();
        data[DATA_KEY_SCREEN_NAME] = name;
        data[DATA_KEY_TIME] = time.ToString();
        data[DATA_KEY_SHOW_SOURCE] = EnumCache.UI_SHOW_SOURCE[screen.ShowSource];

        append_screen_dismiss_data(screen, data);

        var category = get_ui_category(screen);
        if (category != null) // create detail category if available.
        {
            track_event(new MetricEventData(
                DATA_KEY_DISMISSED,
                SUBTYPE_1_UI,
                SUBTYPE_2_DIALOGS,
                category,
                data));
        }
        else
        {
            track_event(new MetricEventData(
                DATA_KEY_DISMISSED,
                SUBTYPE_1_UI,
                SUBTYPE_2_DIALOGS,
                data));
        }

        //AB Test Integration "steps performed in the Screen"
        Singleton<ABTestManager>.Instance.advance_to_state(null);
    }

    /// <summary>
    /// Same rules as on_popup_show_listener: a repeated show of a recorded name is ignored.
    /// </summary>
    private static void on_screen_show_listener(ScreenBase screen)
    {
        var name = screen.ClassName;

        if (s_ui_show_time.ContainsKey(name)) return;

        var category = get_ui_category(screen);
        s_ui_show_time[name] = Time.time;
        var data = new Dictionary<string, string>();
        data[DATA_KEY_SCREEN_NAME] = name;
        data[DATA_KEY_SHOW_SOURCE] = EnumCache.UI_SHOW_SOURCE[screen.ShowSource];

        // Append extra data from screens
        append_screen_show_data(screen, data);

        if (category != null) // create detail category if available.
        {
            track_event(new MetricEventData(
                DATA_KEY_DISPLAYED,
                SUBTYPE_1_UI,
                SUBTYPE_2_DIALOGS,
                category,
                data));
        }
        else
        {
            track_event(new MetricEventData(
                DATA_KEY_DISPLAYED,
                SUBTYPE_1_UI,
                SUBTYPE_2_DIALOGS,
                data));
        }

        //AB Test Integration "steps performed in the Screen"
        Singleton<ABTestManager>.Instance.advance_to_state(name);
    }

    private static void on_settings_feedback_click_listener()
    {
        // Contact-us clicks carry no data dictionary.
        track_event(new MetricEventData(
            "ContactUs", 
            SUBTYPE_1_FEEDBACK));
    }

    private static void on_shop_hyperlink_click_listener(string variant_name)
    {
        var data = new Dictionary<string, string>();
        // The clicked variant name is sent as given.
        data[DATA_KEY_TYPE] = variant_name;
        track_event(new MetricEventData(
            DATA_KEY_PRESSED,
            SUBTYPE_1_UI,
            SUBTYPE_2_DIALOGS,
            SUBTYPE_3_SHOP,
            data));
    }

    /// <summary>
    /// Records which UI opened the Tapjoy offer wall, with festival and tournament state.
    /// </summary>
    private static void on_tapjoy_clicked_listener(UIBase ui)
    {
        var data = new Dictionary<string, string>();
        data[DATA_KEY_SOURCE] = ui.ClassName;

        append_festival_data(data);
        append_tournament_data(data); // tag:tournament
        
        track_event(new MetricEventData(
            DATA_KEY_DISPLAYED,
            SUBTYPE_1_UI,
            SUBTYPE_2_DIALOGS,
            SUBTYPE_3_TAPJOY,
            data));
    }

    /// <summary>
    /// Displayed fires when the toast's show tweens end, not when it is created.
    /// </summary>
    private static void on_toast_show_tweens_finished_listener(ToastBase toast)
    {
        on_toast_listener(toast, DATA_KEY_DISPLAYED);
    }

    private static void on_toast_click_listener(ToastBase toast)
    {
        on_toast_listener(toast, DATA_KEY_PRESSED);
    }

    private static void on_toast_listener(ToastBase toast, string event_name)
    {
        var name = toast.ClassName;
        // Four toast types count as promotions; every other toast is filed under Gameplay.
        var category = ((toast is ToastMidasTap) || (toast is ToastShopOffer) || (toast is ToastShopPackStatus) || (toast is ToastCrossPromo)) ? SUBTYPE_3_PROMO : SUBTYPE_3_GAMEPLAY;
        var data = new Dictionary<string, string>();
        data[DATA_KEY_TYPE] = name;
        data[DATA_KEY_PRIORITY] = toast.Priority.ToString();
        
        // add any additional data of interest
        if (toast is ToastMidasTap)
        {
            // Midas tap toasts add the tier; festival and tournament toasts add their feature
            // state.
            data[DATA_KEY_MIDAS_TAP_LEVEL] = TapManager.MidasTierCurrent.ToString();
        }
        else if (toast is ToastFestivalReward ||
                 toast is ToastFestivalTimer)
        {
            append_festival_data(data); // manually track the festival progression level
        }
        else if (toast is ToastTournamentTimer) // tag:tournament
        {
            append_tournament_data(data); // manually track the tournament level
        }

        track_event(new MetricEventData(
            event_name,
            SUBTYPE_1_UI,
            SUBTYPE_2_TOASTS,
            category,
            data));
    }

    private static void on_token_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source)
    {
        // Sets the gacha or prestige token flag first, then sends an event for every token change,
        // whatever its source.
        PlayerResourceType resource_id = player_resource.PlayerResourceType;

        // resource is related to Crate Key Gacha
        if (PlayerResourceManager.is_token_gacha(resource_id))
        {
            // Remembered for the next advisor count change, which records it and clears it.
            s_token_gacha_used = resource_id;
        }
        // token is related to prestige. to be tracked with "Prestiges" events
        else if (resource_id == PlayerResourceType.TokenPrestige)
        {
            s_token_prestige_used = true;
        }

        // log event
        var data = new Dictionary<string, string>();
        data[DATA_KEY_SOURCE] = EnumCache.PLAYER_RESOURCE_SOURCE[source];

        // Spent for negative deltas, Earned otherwise, always with the positive amount.
        track_event(new MetricEventData(
            (delta < 0d) ? DATA_KEY_SPENT : DATA_KEY_EARNED,
            SUBTYPE_1_RESOURCES,
            EnumCache.PLAYER_RESOURCE_TYPE[player_resource.PlayerResourceType],
            data,
            System.Math.Abs(delta)));
    }

    private static void on_tournament_enroll_listener() // tag:tournament
    {
        var data = new Dictionary<string, string>();
        // Requires a current league, since its UniqueID is read without a null check.
        data[DATA_KEY_LEAGUE] = TournamentManager.CurrentLeague.UniqueID;
        data[DATA_KEY_NUM_TOURNAMENT_REWARDS] = Statistics.NumTournamentRewards.ToString();

        // Called after the league is read, so the enrolled and guest flags reflect state at the
        // time of the event.
        append_tournament_data(data);

        track_event(new MetricEventData(
            "Enrolled",
            SUBTYPE_1_GAMEPLAY,
            SUBTYPE_2_TOURNAMENT,
            data));
    }

    private static void on_tournament_reward_claim_listener(TournamentReward tournament_reward) // tag:tournament
    {
        var data = new Dictionary<string, string>();
        // The league and the current global percentile identify the tier of the claimed reward.
        data[DATA_KEY_LEAGUE] = TournamentManager.CurrentLeague.UniqueID;
        data[DATA_KEY_PERCENTILE] = EnumCache.PERCENTILE[TournamentManager.CurrentPercentile];

        track_event(new MetricEventData(
            DATA_KEY_CLAIMED,
            SUBTYPE_1_GAMEPLAY,
            SUBTYPE_2_TOURNAMENT,
            data));
    }

    private static void on_tutorial_skip_listener(System.Type tutorial_type)
    {
        // The event name is "Skipping" plus the type's ToString, which gives the full type name,
        // namespace included.
        string event_name = string.Format("Skipping{0}", tutorial_type.ToString());

        var data = new Dictionary<string, string>();
        // Seconds in game are rounded up, so 12.2 is sent as "13".
        data[DATA_KEY_TIME] = System.Math.Ceiling(Main.SecondsInGame).ToString();
        track_event(new MetricEventData(
            event_name,
            SUBTYPE_1_GAMEPLAY,
            SUBTYPE_2_FUNNELS,
            SUBTYPE_3_TUTORIAL,
            data));
    }

    private static void on_tutorial_show_listener(TutorialBase tutorial)
    {
        var data = new Dictionary<string, string>();
        append_progression_data(data);
        // Time is written after the progression snapshot, so no snapshot key can overwrite it.
        data[DATA_KEY_TIME] = System.Math.Ceiling(Main.SecondsInGame).ToString();

        // The tutorial's ClassName becomes the event name, so each tutorial step gets its own
        // event.
        string event_name = tutorial.ClassName;
        track_event(new MetricEventData(
            event_name,
            SUBTYPE_1_GAMEPLAY,
            SUBTYPE_2_FUNNELS,
            SUBTYPE_3_TUTORIAL,
            data));
    }

    private static void on_video_incent_watch_click_listener()
    {
        var data = new Dictionary<string, string>();
        // Video watch clicks send an empty dictionary.
        track_event(new MetricEventData(
            DATA_KEY_PRESSED,
            SUBTYPE_1_UI,
            SUBTYPE_2_DIALOGS,
            SUBTYPE_3_VIDEO,
            data));
    }

    private static void on_vip_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source)
    {
        var data = new Dictionary<string, string>();
        // VIP level and remaining seconds are read after the change.
        data[DATA_KEY_LEVEL] = VIPManager.Level.ToString();
        data[DATA_KEY_TIME] = VIPManager.SecondsRemaining.ToString();
        data[DATA_KEY_SOURCE] = EnumCache.PLAYER_RESOURCE_SOURCE[source];

        // Always sent as Earned with the absolute delta, whatever the sign.
        track_event(new MetricEventData(
            DATA_KEY_EARNED,
            SUBTYPE_1_RESOURCES,
            EnumCache.PLAYER_RESOURCE_TYPE[PlayerResourceType.VIP],
            data,
            System.Math.Abs(delta)));
    }

    private static void on_watch_video_clicked_listener(UIBase ui)
    {
        var data = new Dictionary<string, string>();
        // Records which UI offered the video, with festival and tournament state.
        data[DATA_KEY_SOURCE] = ui.ClassName;

        append_festival_data(data);
        append_tournament_data(data); // tag:tournament

        track_event(new MetricEventData(
            DATA_KEY_DISPLAYED,
            SUBTYPE_1_UI,
            SUBTYPE_2_DIALOGS,
            SUBTYPE_3_VIDEO,
            data));
    }
}
