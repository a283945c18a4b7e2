/*
 * Turns house taps into a rolling tap income per second, flags when the player has stopped
 * tapping, and sets the chances that a critical tap gives special rewards. Each house tap event
 * adds soft-currency taps to static streak totals. A coroutine started by setup reads those totals
 * every 0.33 s while tapping or every 0.1 s while idle. It recomputes IncomePerSecond, decays it
 * once tapping stops, reports the streak's peak, and counts down the idle timer. Midas tiers are
 * saved per lineage and scale tap income. Saved tap thresholds make each forced-reward chance
 * return 1 once. Call setup before any Midas tier lookup, because setup fills the per-lineage save
 * keys.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class TapManager : MonoBehaviourSingleton<TapManager> {
    // CONSTANTS.
    public const int MIDAS_TAP_REQUIRED_LEVEL = 5;

    // CONSTANTS - PRIVATE.
    private const double INCOME_PER_SECOND_DECAY_IDLE = 0.2;
    /// <summary>
    /// Coroutine period in seconds while taps are arriving. It is also the gap since the last tap
    /// after which a tick counts as idle.
    /// </summary>
    private const float INCOME_PER_SECOND_REFRESH_RATE_ACTIVE = 0.33f;
    /// <summary>
    /// Coroutine period while idle. It is also the time step in the decay factor: exp(-0.1 / 0.2) ≈
    /// 0.607, so each idle tick keeps about 61% of the rate.
    /// </summary>
    private const float INCOME_PER_SECOND_REFRESH_RATE_IDLE = 0.1f;
    /// <summary>
    /// While the TapGoldEmpire quest is active the configured chance is scaled by this, e.g. 0.04
    /// becomes 0.05.
    /// </summary>
    private const float QUEST_COEFFICIENT_TAP_GOLD_EMPIRE = 1.25f;
    private const float QUEST_COEFFICIENT_TAP_PREMIUM = 1.25f;
    /// <summary>
    /// Seconds without a house tap before the idle flag and event are raised. The coroutine counts
    /// this down.
    /// </summary>
    private const float TAP_IDLE_DURATION = 60f;
    /// <summary>
    /// Used instead of the 60 s window while a TapIncome or TapCrit lucky event is current, so
    /// idling is flagged after one second without taps.
    /// </summary>
    private const float TAP_IDLE_DURATION_LUCKY_EVENT = 1f;
    /// <summary>
    /// Multiplied by the current Midas coefficient in TapIncomeCoefficient. At tier 0 that gives
    /// 0.02 * 2 = 0.04; with no tier bought it gives 0.02 * 1.
    /// </summary>
    private const double TAP_INCOME_COEFFICIENT_BASE = 0.02;
    /// <summary>
    /// Added to the active lineage's house tap count to form the saved threshold. Past that
    /// threshold the crate key chance returns 1 once.
    /// </summary>
    private const int NUM_TAPS_FORCED_CRATE_KEY = 500;
    private const int NUM_TAPS_FORCED_CURRENCY_GOLD_EMPIRE = 500;
    private const int NUM_TAPS_FORCED_CURRENCY_PREMIUM = 1000;
    /// <summary>
    /// These values are keys into SaveSystem, so the forced flags and thresholds persist between
    /// runs.
    /// </summary>
    private const string SAVE_KEY_FORCED_CRATE_KEY = "TapManager::ForcedCrateKey";
    private const string SAVE_KEY_FORCED_CURRENCY_GOLD_EMPIRE = "TapManager::ForcedCurrencyGoldEmpire";
    private const string SAVE_KEY_FORCED_CURRENCY_PREMIUM = "TapManager::ForcedCurrencyPremium";
    /// <summary>
    /// Only a prefix: setup appends each lineage's cached name to build one tier key per lineage.
    /// </summary>
    private const string SAVE_KEY_MIDAS_TIER = "TapManager::MidasTier";
    private const string SAVE_KEY_NUM_TAPS_FORCED_CRATE_KEY = "TapManager::ForcedCrateKeyCount";
    private const string SAVE_KEY_NUM_TAPS_FORCED_CURRENCY_GOLD_EMPIRE = "TapManager::ForcedCurrencyGoldEmpireCount";
    private const string SAVE_KEY_NUM_TAPS_FORCED_CURRENCY_PREMIUM = "TapManager::ForcedCurrencyPremiumCount";

    /// <summary>
    /// One purchasable upgrade step, pairing the multiplier applied to tap income with its price.
    /// </summary>
    private class MidasTier {
        public MidasTier(double coefficient, double cost) {
            TapCoefficient = coefficient;
            Cost = cost;
        }

        // PROPERTIES.
        public double TapCoefficient { get; set; }
        /// <summary>
        /// The unit of this price is set by whatever code charges it; this class only reports it.
        /// </summary>
        public double Cost { get; set; }
    }

    // MEMBERS - STATIC.
    private static readonly List<MidasTier> MIDAS_TIERS = new List<MidasTier> {
        new MidasTier(2, 50),
        new MidasTier(3, 56),
        new MidasTier(4, 64),
        new MidasTier(5, 72),
        new MidasTier(6, 82),
        new MidasTier(7, 94),
        new MidasTier(8, 108),
        new MidasTier(9, 124),
        new MidasTier(10, 142),
    };
        
    /// <summary>
    /// Filled by setup with one key per lineage. Indexing it before setup, or with a lineage setup
    /// did not add, throws KeyNotFoundException.
    /// </summary>
    private static Dictionary<LineageType, string> s_save_keys_midas_tier = new Dictionary<LineageType, string>(4);

    /// <summary>
    /// Handle for the income coroutine. It is passed by ref so start_coroutine can store the
    /// running instance.
    /// </summary>
    private static Coroutine s_coroutine_idle;
    /// <summary>
    /// Number of soft-currency taps in the current streak. Zero means no streak is running. An idle
    /// pass of calculate_income_per_second sets it back to zero.
    /// </summary>
    private static double s_tap_counter;
    /// <summary>
    /// Multiplier applied to both rates on each idle tick. It is computed when the coroutine
    /// starts, so it stays 0 until then.
    /// </summary>
    private static double s_tap_idle_decay;
    /// <summary>
    /// Soft-currency income summed over the current streak, counting every soft-currency tap.
    /// </summary>
    private static double s_tap_income;
    /// <summary>
    /// Share of the streak income that came from taps not affected by advisors.
    /// </summary>
    private static double s_tap_income_no_advisors;
    /// <summary>
    /// Highest IncomePerSecond seen during the streak. It is sent with on_tap_streak_complete_event
    /// and then cleared.
    /// </summary>
    private static double s_tap_income_peak;
    /// <summary>
    /// Main.CurrentTime of the streak's first tap. Subtracting it from s_tap_time_last gives the
    /// streak duration.
    /// </summary>
    private static double s_tap_time_first;
    /// <summary>
    /// Also read by the coroutine to decide whether the current tick is idle.
    /// </summary>
    private static double s_tap_time_last;
    /// <summary>
    /// Starts at float.MaxValue so the countdown cannot reach zero before setup sets a real
    /// duration.
    /// </summary>
    private static float s_tap_idle_timer = float.MaxValue;

    // MEMBERS.
    [SerializeField]
    private double m_critical_tap_income_coefficient;
    [SerializeField]
    private float m_critical_tap_chance;
    [SerializeField]
    private float m_critical_tap_crate_key_chance;
    [SerializeField]
    private float m_critical_tap_festival_chance;
    [SerializeField]
    private float m_critical_tap_festival_chance_low;
    [SerializeField]
    private float m_critical_tap_gold_empire_chance;
    [SerializeField]
    private float m_critical_tap_premium_chance;

    // PROPERTIES.
    public static PlayerResourceType DebugPlayerResourceType { get; private set; }

    /// <summary>
    /// Copied from the serialized value in setup, so later edits to the field are not seen until
    /// setup runs again.
    /// </summary>
    public static double CriticalTapIncomeCoefficient { get; private set; }

    public static float CriticalTapChance { get; private set; }

    /// <summary>
    /// Same calculation as IncomePerSecond, but using only the income from taps not affected by
    /// advisors.
    /// </summary>
    public static double IncomePerSecondNoAdvisors { get; private set; }

    public static double IncomePerSecond { get; private set; }

    /// <summary>
    /// When true, an idle timeout re-arms the timer instead of raising the idle flag and event.
    /// </summary>
    public static bool IsSupressed { get; set; }

    /// <summary>
    /// Set by set_tap_idle and cleared by every house tap, whatever resource that tap gave.
    /// </summary>
    public static bool IsTapIdling { get; private set; }

    /// <summary>
    /// Counts every non-null house tap, including non-soft-currency ones. It resets only on a
    /// resume that starts a new session.
    /// </summary>
    public static int NumHouseTapsThisSession { get; private set; }

    public static float TapColliderResetDelay { get; private set; }
    
    /// <summary>
    /// Checks run in this order: the debug override, then the gates, then the one-time forced
    /// reward, then the configured chance. Reading this getter past the threshold writes
    /// HasHadForcedCrateKey, so any read uses up the forced reward, including reads from
    /// debug_cycle_tap_override.
    /// </summary>
    public static float CriticalTapCrateKeyChance {
        get {
            if (DebugPlayerResourceType == PlayerResourceType.CrateKey) {
                return 1;
            }

            // This is the active lineage's saved house tap total, not the per-session count.
            int taps = Statistics.get_num_taps_house(KingdomManager.ActiveLineage);

            // Returns 0 below 50 taps, while FacebookRewardManager is unavailable, or while a
            // lucky event has time left. A forced reward is therefore held back while any of these
            // gates apply.
            if (taps < 50 || !FacebookRewardManager.IsAvailable || LuckyEventManager.SecondsRemaining > 0) {
                return 0;
            }

            // The comparison is strict. If the threshold was reset at 120 taps it becomes 620, and
            // the first read once the count reaches 621 returns 1.
            if (!HasHadForcedCrateKey && taps > NumTapsForcedCrateKey) {
                HasHadForcedCrateKey = true;

                return 1;
            }

            // Equally divided among open slots.
            return MonoBehaviourSingleton<TapManager>.Data.m_critical_tap_crate_key_chance;
        }
    }

    /// <summary>
    /// Returns 0 whenever the festival feature is not active, even with a festival debug override.
    /// After the daily tap limit for the active festival currency is reached, the lower configured
    /// chance is used.
    /// </summary>
    public static float CriticalTapFestivalChance {
        get {
            if (FestivalManager.FeatureState != FeatureState.Active) {
                return 0;
            }

            if (PlayerResourceManager.is_currency_festival(DebugPlayerResourceType)) {
                return 1;
            }

            if (PlayerResourceManager.is_at_daily_limit_tap(FestivalManager.ActiveCurrencyFestival)) {
                return MonoBehaviourSingleton<TapManager>.Data.m_critical_tap_festival_chance_low;
            }

            // Equally divided among open slots.
            return MonoBehaviourSingleton<TapManager>.Data.m_critical_tap_festival_chance;
        }
    }

    /// <summary>
    /// Availability is checked before the debug override, so the override has no effect while gold
    /// empire is unavailable. This is the reverse of the crate key order.
    /// </summary>
    public static float CriticalTapGoldEmpireChance {
        get {
            if (!GoldEmpireManager.IsAvailable) {
                return 0;
            }

            if (DebugPlayerResourceType == PlayerResourceType.CurrencyGoldEmpire) {
                return 1;
            }

            // Like the crate key check, this sets the saved flag as it returns 1, so only the
            // first read past the threshold is forced.
            if (!HasHadForcedCurrencyGoldEmpire && Statistics.get_num_taps_house(KingdomManager.ActiveLineage) > NumTapsForcedCurrencyGoldEmpire) {
                HasHadForcedCurrencyGoldEmpire = true;

                return 1;
            }

            // Equally divided among open slots.
            float chance = MonoBehaviourSingleton<TapManager>.Data.m_critical_tap_gold_empire_chance;

            if (QuestManager.is_active(QuestType.TapGoldEmpire)) {
                return chance * QUEST_COEFFICIENT_TAP_GOLD_EMPIRE;
            }

            return chance;
        }
    }

    /// <summary>
    /// There is no availability gate here: only the debug override, the one-time forced reward and
    /// the quest multiplier change the configured value.
    /// </summary>
    public static float CriticalTapPremiumChance {
        get {
            if (DebugPlayerResourceType == PlayerResourceType.CurrencyPremium) {
                return 1;
            }

            // Uses a threshold 1000 taps past the reset point, twice the crate key and gold empire
            // gap.
            if (!HasHadForcedCurrencyPremium && Statistics.get_num_taps_house(KingdomManager.ActiveLineage) > NumTapsForcedCurrencyPremium) {
                HasHadForcedCurrencyPremium = true;

                return 1;
            }

            // Equally divided among open slots.
            float chance = MonoBehaviourSingleton<TapManager>.Data.m_critical_tap_premium_chance;

            if (QuestManager.is_active(QuestType.TapPremium)) {
                return chance * QUEST_COEFFICIENT_TAP_PREMIUM;
            }

            return chance;
        }
    }

    /// <summary>
    /// Stored in SaveSystem rather than a field, so the flag survives restarts until a reset method
    /// clears it.
    /// </summary>
    public static bool HasHadForcedCrateKey {
        private set { SaveSystem.set_bool(SAVE_KEY_FORCED_CRATE_KEY, value); }
        get { return SaveSystem.get_bool(SAVE_KEY_FORCED_CRATE_KEY); }
    }

    public static bool HasHadForcedCurrencyGoldEmpire {
        private set { SaveSystem.set_bool(SAVE_KEY_FORCED_CURRENCY_GOLD_EMPIRE, value); }
        get { return SaveSystem.get_bool(SAVE_KEY_FORCED_CURRENCY_GOLD_EMPIRE); }
    }

    public static bool HasHadForcedCurrencyPremium {
        private set { SaveSystem.set_bool(SAVE_KEY_FORCED_CURRENCY_PREMIUM, value); }
        get { return SaveSystem.get_bool(SAVE_KEY_FORCED_CURRENCY_PREMIUM); }
    }

    /// <summary>
    /// The multiplier for the active lineage's saved tier. A lineage that owns no tier (-1) gets 1.
    /// </summary>
    public static double MidasTapCoefficient {
        get {
            return get_midas_tap_coefficient(MidasTierCurrent);
        }
    }

    public static double MidasTapCoefficientNext {
        get {
            return get_midas_tap_coefficient(MidasTierNext);
        }
    }

    public static int MidasTierCurrent {
        get {
            return get_midas_tier_current(KingdomManager.ActiveLineage);
        }
    }

    /// <summary>
    /// With nine entries in MIDAS_TIERS this is 8.
    /// </summary>
    public static int MidasTierMax {
        get {
            return MIDAS_TIERS.Count - 1;
        }
    }

    public static int MidasTierNext {
        get {
            // Clamped so that at the top tier Next equals Current. From -1 it gives 0.
            return Mathf.Min(MidasTierCurrent + 1, MidasTierMax);
        }
    }

    /// <summary>
    /// An absolute house tap count to exceed, not a number of taps still remaining.
    /// </summary>
    public static int NumTapsForcedCrateKey {
        private set { SaveSystem.set_int(SAVE_KEY_NUM_TAPS_FORCED_CRATE_KEY, value); }
        get { return SaveSystem.get_int(SAVE_KEY_NUM_TAPS_FORCED_CRATE_KEY); }
    }

    public static int NumTapsForcedCurrencyGoldEmpire {
        private set { SaveSystem.set_int(SAVE_KEY_NUM_TAPS_FORCED_CURRENCY_GOLD_EMPIRE, value); }
        get { return SaveSystem.get_int(SAVE_KEY_NUM_TAPS_FORCED_CURRENCY_GOLD_EMPIRE); }
    }

    public static int NumTapsForcedCurrencyPremium {
        private set { SaveSystem.set_int(SAVE_KEY_NUM_TAPS_FORCED_CURRENCY_PREMIUM, value); }
        get { return SaveSystem.get_int(SAVE_KEY_NUM_TAPS_FORCED_CURRENCY_PREMIUM); }
    }

    public static double TapIncomeCoefficient {
        get {
            // Changes as soon as a tier is bought, because it reads the saved tier on every
            // access.
            return TAP_INCOME_COEFFICIENT_BASE * MidasTapCoefficient;
        }
    }

    // EVENTS.
    public static event Action on_midas_tap_upgraded_event = null;
    public static event Action on_tap_idle_event = null;
    /// <summary>
    /// Carries the peak IncomePerSecond reached during the streak that just ended.
    /// </summary>
    public static event Action<double> on_tap_streak_complete_event = null;

    // SETUP.
    public static void setup() {
        // add_listeners unsubscribes first, so calling setup more than once does not register the
        // handlers twice.
        add_listeners();

        CriticalTapChance = MonoBehaviourSingleton<TapManager>.Data.m_critical_tap_chance;
        CriticalTapIncomeCoefficient = MonoBehaviourSingleton<TapManager>.Data.m_critical_tap_income_coefficient;
        DebugPlayerResourceType = PlayerResourceType.Invalid;

        // One key per value in EnumList.LINEAGE_TYPE. Lineages outside that list have no key.
        for (int l = 0; l < EnumList.LINEAGE_TYPE.Length; l++) {
            LineageType lineage_type = EnumList.LINEAGE_TYPE[l];

            s_save_keys_midas_tier[lineage_type] = SAVE_KEY_MIDAS_TIER + EnumCache.LINEAGE_TYPE[lineage_type];
        }

        // On every call, setup clears all three forced flags and moves their thresholds to 500,
        // 500 and 1000 taps beyond the active lineage's current count.
        reset_forced_crate_key();
        reset_forced_currency_gold_empire();
        reset_forced_currency_premium();
        // Arms the idle countdown at 60 s, or 1 s if a tap lucky event is current, replacing the
        // float.MaxValue starting value.
        set_tap_idle_timer();

        // The coroutine runs on the singleton's MonoBehaviour and loops until it is stopped.
        MonoBehaviourSingleton<TapManager>.start_coroutine(income_per_second_coroutine(), ref s_coroutine_idle);
    }

    // STATIC METHODS.
    public static double get_midas_tap_coefficient(int tier) {
        // Only the top is clamped. A tier of 20 reads tier 8 (10x), while -1 fails the index check
        // and gives 1.
        tier = Mathf.Min(tier, MidasTierMax);

        return MIDAS_TIERS.is_index_valid(tier) ? MIDAS_TIERS[tier].TapCoefficient : 1;
    }

    public static double get_midas_tap_price(int tier) {
        // Unlike the coefficient, there is no clamp: any tier outside 0 to 8 costs 0.
        return MIDAS_TIERS.is_index_valid(tier) ? MIDAS_TIERS[tier].Cost : 0;
    }

    public static int get_midas_tier_current(LineageType lineage_type) {
        // -1 is the default when nothing is saved for the lineage, meaning no tier has been
        // bought.
        return SaveSystem.get_int(s_save_keys_midas_tier[lineage_type], -1);
    }

    public static int get_midas_tier_next(LineageType lineage_type) {
        // Gives 0 for a lineage with no tier, and stays at 8 once the top tier is owned.
        return Mathf.Min(get_midas_tier_current(lineage_type) + 1, MidasTierMax);
    }

    public static void increment_midas_tier(LineageType lineage_type) {
        // Does nothing at the top tier. Otherwise it saves the new tier and then raises the idle
        // state before the upgrade event.
        int tier = get_midas_tier_current(lineage_type);

        if (tier >= MidasTierMax) {
            return;
        }

        SaveSystem.set_int(s_save_keys_midas_tier[lineage_type], tier + 1);
        // Unless IsSupressed is set, this raises on_tap_idle_event right away, before
        // on_midas_tap_upgraded_event fires.
        set_tap_idle();

        if (on_midas_tap_upgraded_event != null) {
            on_midas_tap_upgraded_event();
        }
    }

    public static void reset_forced_crate_key() {
        HasHadForcedCrateKey = false;
        // The threshold is based on the active lineage's current count, so calling this after a
        // lineage change measures from that lineage's taps.
        NumTapsForcedCrateKey = Statistics.get_num_taps_house(KingdomManager.ActiveLineage) + NUM_TAPS_FORCED_CRATE_KEY;
    }

    public static void reset_forced_currency_gold_empire() {
        HasHadForcedCurrencyGoldEmpire = false;
        NumTapsForcedCurrencyGoldEmpire = Statistics.get_num_taps_house(KingdomManager.ActiveLineage) + NUM_TAPS_FORCED_CURRENCY_GOLD_EMPIRE;
    }

    public static void reset_forced_currency_premium() {
        HasHadForcedCurrencyPremium = false;
        NumTapsForcedCurrencyPremium = Statistics.get_num_taps_house(KingdomManager.ActiveLineage) + NUM_TAPS_FORCED_CURRENCY_PREMIUM;
    }

    /// <summary>
    /// Calls to this method are removed unless the DEBUG or UNITY_EDITOR symbol is defined.
    /// </summary>
    [System.Diagnostics.Conditional("DEBUG")]
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void debug_cycle_tap_override() {
        // Invalid means no override. Premium is always listed, and the others are added only while
        // their chance is above 0.
        List<PlayerResourceType> list = new List<PlayerResourceType> { PlayerResourceType.Invalid, PlayerResourceType.CurrencyPremium };

        // Reading these chance getters can use up a pending forced reward, because the getters
        // write the saved flag when they return 1.
        if (CriticalTapFestivalChance > 0) {
            list.Add(FestivalManager.ActiveCurrencyFestival);
        }

        if (CriticalTapCrateKeyChance > 0) {
            list.Add(PlayerResourceType.CrateKey);
        }

        if (CriticalTapGoldEmpireChance > 0) {
            list.Add(PlayerResourceType.CurrencyGoldEmpire);
        }

        // If the current override is not in the list, IndexOf gives -1, so i becomes 0 and the
        // override goes back to Invalid. The same happens after the last entry.
        int i = list.IndexOf(DebugPlayerResourceType) + 1;

        if (!list.is_index_valid(i)) {
            i = 0;
        }

        DebugPlayerResourceType = list[i];
    }

    [System.Diagnostics.Conditional("DEBUG")]
    [System.Diagnostics.Conditional("UNITY_EDITOR")]
    public static void debug_set_midas_tier(LineageType lineage_type, int tier) {
        // Writes the value as given, with no clamp, so out-of-range tiers can be saved.
        SaveSystem.set_int(s_save_keys_midas_tier[lineage_type], tier);
    }

    // MonoBehaviourSingleton.
    public override void editor_validate() {
    }

    // LISTENERS.
    private static void add_listeners() {
        // Removing first keeps the subscriptions single if add_listeners runs again.
        remove_listeners();

        BuildingHouse.on_house_tap_event += on_house_tap_listener;
        KingdomManager.on_lineage_changed_event += on_lineage_changed_listener;
        LuckyEventManager.on_lucky_event_accepted_event += on_lucky_event_accepted_listener;
        LuckyEventManager.on_lucky_event_complete_event += on_lucky_event_complete_listener;
        SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
    }

    private static void remove_listeners() {
        BuildingHouse.on_house_tap_event -= on_house_tap_listener;
        KingdomManager.on_lineage_changed_event -= on_lineage_changed_listener;
        LuckyEventManager.on_lucky_event_accepted_event -= on_lucky_event_accepted_listener;
        LuckyEventManager.on_lucky_event_complete_event -= on_lucky_event_complete_listener;
        SessionManager.OnApplicationResumeEvent -= on_application_resume_listener;
    }

    // PRIVATE METHODS.
    private static void calculate_income_per_second(bool is_idle) {
        // When idle, both rates shrink by the decay factor and the streak totals are cleared. That
        // zero counter is what later lets the streak complete.
        if (is_idle) {
            IncomePerSecond *= s_tap_idle_decay;
            IncomePerSecondNoAdvisors *= s_tap_idle_decay;

            s_tap_counter = s_tap_income = s_tap_income_no_advisors = 0;
        } else if (s_tap_counter == 1) {
            IncomePerSecond = s_tap_income;
            IncomePerSecondNoAdvisors = s_tap_income_no_advisors;
            s_tap_income_peak = Math.Max(s_tap_income_peak, IncomePerSecond);
        } else {
            // The divisor is the time from the first tap to the latest tap of the streak.
            double seconds_elapsed = s_tap_time_last - s_tap_time_first;

            // Under one second the previous rates are kept. For example, 300 over 1.5 s gives 200
            // per second.
            if (seconds_elapsed >= 1) { // Avoid spike from delay between session start and first tap.
                IncomePerSecond = s_tap_income / seconds_elapsed;
                IncomePerSecondNoAdvisors = s_tap_income_no_advisors / seconds_elapsed;
                s_tap_income_peak = Math.Max(s_tap_income_peak, IncomePerSecond);
            }
        }

        // Rates below 0.01% of building income are set to 0, which ends the decay tail. At
        // 1,000,000 building income per second the cut-off is 100.
        if (IncomePerSecond < BuildingManager.IncomePerSecond * 0.0001) {
            IncomePerSecond = 0;
        }

        if (IncomePerSecondNoAdvisors < BuildingManager.IncomePerSecondNoAdvisors * 0.0001) {
            IncomePerSecondNoAdvisors = 0;
        }

        // The streak counts as complete only after an idle pass has zeroed the counter and a
        // positive peak was recorded. It is reported once, then cleared.
        if (s_tap_income_peak <= 0 || s_tap_counter > 0) {
            return;
        }

        if (on_tap_streak_complete_event != null) {
            on_tap_streak_complete_event(s_tap_income_peak);
        }

        s_tap_income_peak = 0;
    }

    private static void set_tap_idle() {
        // With suppression on, the idle flag is forced off and the countdown restarts, so no idle
        // event fires.
        if (IsSupressed) {
            IsTapIdling = false;
            set_tap_idle_timer();

            return;
        }
            
        IsTapIdling = true;

        if (on_tap_idle_event != null) {
            on_tap_idle_event();
        }
    }

    private static void set_tap_idle_timer() {
        // The duration is chosen from whichever lucky event is current at the moment of the call.
        s_tap_idle_timer = TAP_IDLE_DURATION;

        if (LuckyEventManager.CurrentLuckyEventType == LuckyEventType.TapIncome || LuckyEventManager.CurrentLuckyEventType == LuckyEventType.TapCrit) {
            s_tap_idle_timer = TAP_IDLE_DURATION_LUCKY_EVENT;
        }
    }
        
    private static IEnumerator income_per_second_coroutine() {
        // With 0.1 / 0.2, this gives about 0.6065 per idle tick.
        s_tap_idle_decay = Math.Exp(-INCOME_PER_SECOND_REFRESH_RATE_IDLE / INCOME_PER_SECOND_DECAY_IDLE); // Amount to reduce ips from last active refresh.

        // The two wait objects are created once and reused on every loop.
        YieldInstruction wait_for_active = new WaitForSeconds(INCOME_PER_SECOND_REFRESH_RATE_ACTIVE);
        YieldInstruction wait_for_idle = new WaitForSeconds(INCOME_PER_SECOND_REFRESH_RATE_IDLE);

        while (true) {
            // A tick is idle if more than 0.33 s has passed since the last soft-currency tap. The
            // same test chooses the next wait and the timer step.
            bool is_idle = (Main.CurrentTime - s_tap_time_last) > INCOME_PER_SECOND_REFRESH_RATE_ACTIVE;
            float delay = is_idle ? INCOME_PER_SECOND_REFRESH_RATE_IDLE : INCOME_PER_SECOND_REFRESH_RATE_ACTIVE;

            // While every total and rate is at most 1, nothing is recalculated, so the rates stay
            // as they are.
            if (s_tap_income > 1 || IncomePerSecond > 1 || s_tap_income_no_advisors > 1 || IncomePerSecondNoAdvisors > 1) {
                calculate_income_per_second(is_idle);
            }

            // The timer is reduced by the nominal wait for this tick, not by the measured frame
            // time.
            s_tap_idle_timer -= delay;

            // set_tap_idle re-arms the timer only when suppressed. Once the timer expires, this
            // raises on_tap_idle_event on every tick until a house tap resets it.
            if (s_tap_idle_timer <= 0) {
                set_tap_idle();
            }

            yield return is_idle ? wait_for_idle : wait_for_active;
        }
    }

    private static void on_application_resume_listener(bool is_new_session_on_return) {
        // Only a resume that starts a new session clears the session tap count.
        if (is_new_session_on_return) {
            NumHouseTapsThisSession = 0;
        }
    }

    private static void on_house_tap_listener(BuildingHouse.TapInfo tap_info) {
        // A null tap changes nothing, not even the idle state.
        if (tap_info == null) {
            return;
        }

        // Only soft-currency taps feed the income rate. Other taps still count for the session and
        // reset the idle timer.
        if (PlayerResourceManager.is_currency_soft(tap_info.PlayerResourceType)) {
            s_tap_time_last = Main.CurrentTime;
            s_tap_counter++;

            // The first tap of a streak also marks when the streak started.
            if (s_tap_counter == 1) {
                s_tap_time_first = s_tap_time_last;
            }

            s_tap_income += tap_info.Amount;

            if (!tap_info.IsAffectedByAdvisors) {
                s_tap_income_no_advisors += tap_info.Amount;
            }
        }

        // Every non-null tap clears the idle flag and restarts the countdown.
        NumHouseTapsThisSession++;
        IsTapIdling = false;
        set_tap_idle_timer();
    }

    private static void on_lineage_changed_listener(LineageType previous_lineage_type, LineageType new_lineage_type) {
        // Switching lineage drops the streak and both rates without firing the streak event.
        s_tap_income_peak = s_tap_counter = s_tap_income_no_advisors = s_tap_income = IncomePerSecond = IncomePerSecondNoAdvisors = 0;
    }

    private static void on_lucky_event_accepted_listener(LuckyEvent lucky_event) {
        if (lucky_event == null) {
            return;
        }

        // Accepting a tap lucky event raises the idle state at once, unless suppressed.
        if (lucky_event.LuckyEventType == LuckyEventType.TapIncome || lucky_event.LuckyEventType == LuckyEventType.TapCrit) {
            set_tap_idle();
        }
    }

    private static void on_lucky_event_complete_listener(LuckyEventTimedEffect luck_event_effect) {
        if (luck_event_effect == null) {
            return;
        }

        // Re-arms the countdown. The duration depends on LuckyEventManager.CurrentLuckyEventType
        // at the moment of this call.
        if (luck_event_effect.LuckyEventType == LuckyEventType.TapIncome || luck_event_effect.LuckyEventType == LuckyEventType.TapCrit) {
            set_tap_idle_timer();
        }
    }

    // UNIT TESTS.
    private static bool unit_test_CriticalTapCrateKeyChance() {
        // The test expects a state below the 50-tap gate, or with a gate closed, at first.
        Unit.test(CriticalTapCrateKeyChance == 0);
        PlayerResourceManager.add_amount(PlayerResourceType.CrateKey, 1, PlayerResourceSource.UnitTest);
        Unit.test(CriticalTapCrateKeyChance == 1);
        Unit.test(HasHadForcedCrateKey);
        Unit.test(CriticalTapCrateKeyChance > 0);
        Unit.test(CriticalTapCrateKeyChance < 1);
        Unit.test(CriticalTapCrateKeyChance == MonoBehaviourSingleton<TapManager>.Data.m_critical_tap_crate_key_chance);

        return true;
    }

    private static bool unit_test_CriticalTapFestivalChance() {
        Unit.test(CriticalTapFestivalChance == 0);

        return true;
    }

    private static bool unit_test_CriticalTapGoldEmpireChance() {
        Unit.test(CriticalTapGoldEmpireChance == 0);
        PlayerResourceManager.add_amount(PlayerResourceType.CurrencyGoldEmpire, 1, PlayerResourceSource.UnitTest);
        Unit.test(CriticalTapGoldEmpireChance == 1);
        Unit.test(HasHadForcedCurrencyGoldEmpire);
        Unit.test(CriticalTapGoldEmpireChance > 0);
        Unit.test(CriticalTapGoldEmpireChance < 1);
        Unit.test(CriticalTapGoldEmpireChance == MonoBehaviourSingleton<TapManager>.Data.m_critical_tap_gold_empire_chance);

        return true;
    }

    private static bool unit_test_CriticalTapPremiumChance() {
        Unit.test(CriticalTapPremiumChance > 0);
        Unit.test(CriticalTapPremiumChance < 1);
        // This test reads the chance several times in a row, and each read can change the saved
        // forced flag.
        Unit.test(CriticalTapPremiumChance == 1); // Accounts for forced status.
        Unit.test(HasHadForcedCurrencyPremium);
        Unit.test(CriticalTapPremiumChance > 0);
        Unit.test(CriticalTapPremiumChance < 1);
        Unit.test(CriticalTapPremiumChance == MonoBehaviourSingleton<TapManager>.Data.m_critical_tap_premium_chance);

        return true;
    }

    private static bool unit_test_HasHadForcedCurrencyGoldEmpire() {
        Unit.test(!HasHadForcedCurrencyGoldEmpire);
        HasHadForcedCurrencyGoldEmpire = true;
        Unit.test(HasHadForcedCurrencyGoldEmpire);

        return true;
    }

    private static bool unit_test_HasHadForcedCurrencyPremium() {
        Unit.test(!HasHadForcedCurrencyPremium);
        HasHadForcedCurrencyPremium = true;
        Unit.test(HasHadForcedCurrencyPremium);

        return true;
    }
        
    private static bool unit_test_HasHadForcedCrateKey() {
        Unit.test(!HasHadForcedCrateKey);
        HasHadForcedCrateKey = true;
        Unit.test(HasHadForcedCrateKey);

        return true;
    }

    private static bool unit_test_MidasTapCoefficient() {
        Unit.test(MidasTapCoefficient == get_midas_tap_coefficient(MidasTierCurrent));

        return true;
    }

    private static bool unit_test_MidasTapCoefficientNext() {
        Unit.test(MidasTapCoefficientNext == get_midas_tap_coefficient(MidasTierNext));

        return true;
    }

    private static bool unit_test_MidasTierCurrent() {
        Unit.test(MidasTierCurrent == get_midas_tier_current(KingdomManager.ActiveLineage));

        return true;
    }

    private static bool unit_test_MidasTierMax() {
        Unit.test(MidasTierMax == MIDAS_TIERS.Count - 1);

        return true;
    }

    private static bool unit_test_MidasTierNext() {
        Unit.test(MidasTierNext == Mathf.Min(MidasTierCurrent + 1, MidasTierMax));

        return true;
    }

    private static bool unit_test_NumTapsForcedCrateKey() {
        Unit.test(NumTapsForcedCrateKey == 0);
        NumTapsForcedCrateKey = 5;
        Unit.test(NumTapsForcedCrateKey == 5);

        return true;
    }

    private static bool unit_test_NumTapsForcedCurrencyGoldEmpire() {
        Unit.test(NumTapsForcedCurrencyGoldEmpire == 0);
        NumTapsForcedCurrencyGoldEmpire = 3;
        Unit.test(NumTapsForcedCurrencyGoldEmpire == 3);

        return true;
    }

    private static bool unit_test_NumTapsForcedCurrencyPremium() {
        Unit.test(NumTapsForcedCurrencyPremium == 0);
        NumTapsForcedCurrencyPremium = 4;
        Unit.test(NumTapsForcedCurrencyPremium == 4);

        return true;
    }

    private static bool unit_test_TapIncomeCoefficient() {
        Unit.test(TapIncomeCoefficient == TAP_INCOME_COEFFICIENT_BASE * MidasTapCoefficient);

        return true;
    }

    private static bool unit_test_setup() {
        setup();

        double critical_tap_chance = CriticalTapChance;
        double critical_tap_income_coefficient = CriticalTapIncomeCoefficient;

        Unit.test(critical_tap_chance == MonoBehaviourSingleton<TapManager>.Data.m_critical_tap_chance);
        Unit.test(critical_tap_income_coefficient == MonoBehaviourSingleton<TapManager>.Data.m_critical_tap_income_coefficient);

        for (int i = 0; i < EnumList.LINEAGE_TYPE.Length; i++) {
            LineageType lineage_type = EnumList.LINEAGE_TYPE[i];

            Unit.test(!string.IsNullOrEmpty(s_save_keys_midas_tier[lineage_type]));
        }

        Unit.test(!HasHadForcedCrateKey);
        Unit.test(!HasHadForcedCurrencyGoldEmpire);
        Unit.test(!HasHadForcedCurrencyPremium);
        Unit.test(s_tap_idle_timer > 0);
        Unit.test(s_coroutine_idle != null);

        return true;
    }

    private static bool unit_test_get_midas_tap_coefficient() {
        Unit.test(get_midas_tap_coefficient(-1) == 1);

        for (int i = 0; i <= MidasTierMax; i++) {
            Unit.test(get_midas_tap_coefficient(i) > 1);
        }

        return true;
    }

    private static bool unit_test_get_midas_tap_price() {
        Unit.test(get_midas_tap_price(-1) == 0);

        for (int i = 0; i <= MidasTierMax; i++) {
            Unit.test(get_midas_tap_price(i) > 0);
        }

        return true;
    }

    private static bool unit_test_get_midas_tier_current() {
        for (int i = 0; i < EnumList.LINEAGE_TYPE.Length; i++) {
            LineageType lineage_type = EnumList.LINEAGE_TYPE[i];

            Unit.test(get_midas_tier_current(lineage_type) == -1);

            SaveSystem.set_int(s_save_keys_midas_tier[lineage_type], 3);

            Unit.test(get_midas_tier_current(lineage_type) == 3);
        }

        return true;
    }

    private static bool unit_test_get_midas_tier_next() {
        for (int i = 0; i < EnumList.LINEAGE_TYPE.Length; i++) {
            LineageType lineage_type = EnumList.LINEAGE_TYPE[i];

            Unit.test(get_midas_tier_next(lineage_type) == 0);
            Unit.test(get_midas_tier_next(lineage_type) <= MidasTierMax);

            SaveSystem.set_int(s_save_keys_midas_tier[lineage_type], 3);
          
            Unit.test(get_midas_tier_next(lineage_type) == 4);
        }

        return true;
    }

    private static bool unit_test_increment_midas_tier() {
        for (int i = 0; i < EnumList.LINEAGE_TYPE.Length; i++) {
            LineageType lineage_type = EnumList.LINEAGE_TYPE[i];
            int old = get_midas_tier_current(lineage_type);

            increment_midas_tier(lineage_type);

            Unit.test(get_midas_tier_current(lineage_type) != old);
        }

        Unit.test(IsTapIdling);

        return true;
    }

    private static bool unit_test_reset_forced_crate_key() {
        HasHadForcedCrateKey = true;
        NumTapsForcedCrateKey = 0;

        reset_forced_crate_key();

        Unit.test(!HasHadForcedCrateKey);
        Unit.test(NumTapsForcedCrateKey == Statistics.get_num_taps_house(KingdomManager.ActiveLineage) + 500);

        return true;
    }

    private static bool unit_test_reset_forced_currency_gold_empire() {
        HasHadForcedCurrencyGoldEmpire = true;
        NumTapsForcedCurrencyGoldEmpire = 0;

        reset_forced_currency_gold_empire();

        Unit.test(!HasHadForcedCurrencyGoldEmpire);
        Unit.test(NumTapsForcedCurrencyGoldEmpire == Statistics.get_num_taps_house(KingdomManager.ActiveLineage) + 500);

        return true;
    }

    private static bool unit_test_reset_forced_currency_premium() {
        HasHadForcedCurrencyPremium = true;
        NumTapsForcedCurrencyPremium = 0;

        reset_forced_currency_premium();

        Unit.test(!HasHadForcedCurrencyPremium);
        Unit.test(NumTapsForcedCurrencyPremium == Statistics.get_num_taps_house(KingdomManager.ActiveLineage) + NUM_TAPS_FORCED_CURRENCY_PREMIUM);

        return true;
    }

    private static bool unit_test_calculate_income_per_second() {
        // With counter and times at 0, the else branch finds elapsed 0 < 1 and keeps the rates at
        // 0. The peak of 10 then completes the streak and is cleared.
        s_tap_income = 1000;
        s_tap_income_no_advisors = 100;
        s_tap_income_peak = 10;
        calculate_income_per_second(false);
        Unit.test(IncomePerSecond == 0);
        Unit.test(IncomePerSecondNoAdvisors == 0);
        Unit.test(s_tap_income_peak == 0); // Counter == 0.

        s_tap_income = 1000;
        s_tap_income_no_advisors = 100;
        s_tap_income_peak = 10;
        // Now elapsed is 1 - 0 = 1, so the rates become 1000 / 1 and 100 / 1.
        s_tap_time_last = 1;
        calculate_income_per_second(false);
        Unit.test(IncomePerSecond == 1000);
        Unit.test(IncomePerSecondNoAdvisors == 100);
        Unit.test(s_tap_income_peak == 0); // Complete.

        double a = 1;
        s_tap_income_no_advisors = a;
        s_tap_income = a;
        s_tap_counter = a;
        // The idle pass multiplies both rates by s_tap_idle_decay and zeros the counter.
        calculate_income_per_second(true);
        Unit.test(IncomePerSecond < 1000);
        Unit.test(IncomePerSecondNoAdvisors < 100);
        Unit.test(s_tap_counter == 0);

        return true;
    }

    private static bool unit_test_set_tap_idle() {
        set_tap_idle();

        Unit.test(IsTapIdling);

        s_tap_idle_timer = 0;
        IsSupressed = true;

        set_tap_idle();

        Unit.test(!IsTapIdling);
        Unit.test(s_tap_idle_timer > 0);

        return true;
    }

    private static bool unit_test_set_tap_idle_timer() {
        s_tap_idle_timer = 0;
        set_tap_idle_timer();
        Unit.test(s_tap_idle_timer == TAP_IDLE_DURATION);

        return true;
    }

    private static bool unit_test_income_per_second_coroutine() {
        return true;
    }

    private static bool unit_test_on_application_resume_listener() {
        NumHouseTapsThisSession = 1;
        on_application_resume_listener(false);
        Unit.test(NumHouseTapsThisSession == 1);
        on_application_resume_listener(true);
        Unit.test(NumHouseTapsThisSession == 0);

        return true;
    }

    private static bool unit_test_on_house_tap_listener() {
        NumHouseTapsThisSession = 0;
        IsTapIdling = true;
        on_house_tap_listener(null);
        Unit.test(NumHouseTapsThisSession == 0);
        Unit.test(IsTapIdling);

        // CrateKey is not a soft currency, so only the session count and the idle flag change.
        BuildingHouse.TapInfo tap_info = new BuildingHouse.TapInfo(null) {
            PlayerResourceType = PlayerResourceType.CrateKey,
            Amount = 1,
            IsAffectedByAdvisors = true,
            IsCritical = true
        };

        on_house_tap_listener(tap_info);
        Unit.test(!IsTapIdling);
        Unit.test(NumHouseTapsThisSession != 0);
        Unit.test(s_tap_time_last == 0);
        Unit.test(s_tap_counter == 0);
        Unit.test(s_tap_income == 0);
        Unit.test(s_tap_income_no_advisors == 0);

        // A soft-currency tap affected by advisors adds 1 to s_tap_income and nothing to the
        // no-advisor total.
        tap_info.PlayerResourceType = PlayerResourceType.CurrencySoftA;
        on_house_tap_listener(tap_info);
        Unit.test(!IsTapIdling);
        Unit.test(NumHouseTapsThisSession > 0);
        Unit.test(s_tap_time_last > 0);
        Unit.test(s_tap_counter > 0);
        Unit.test(s_tap_income == 1);
        Unit.test(s_tap_income_no_advisors == 0);

        return true;
    }

    private static bool unit_test_on_lineage_changed_listener() {
        double a = 1;
        s_tap_time_last = a;
        s_tap_income_peak = a;
        s_tap_counter = a;
        s_tap_income_no_advisors = a;
        s_tap_income = a;
        IncomePerSecond = IncomePerSecondNoAdvisors = a;

        on_lineage_changed_listener(LineageType.Invalid, LineageType.Invalid);

        Unit.test(IncomePerSecond == 0);
        Unit.test(IncomePerSecondNoAdvisors == 0);
        Unit.test(s_tap_income == 0);
        Unit.test(s_tap_income_no_advisors == 0);
        Unit.test(s_tap_counter == 0);
        Unit.test(s_tap_income_peak == 0);

        return true;
    }

    private static bool unit_test_on_lucky_event_accepted_listener() {
        IsTapIdling = true;
        on_lucky_event_accepted_listener(null);
        Unit.test(IsTapIdling);

        return true;
    }

    private static bool unit_test_on_lucky_event_complete_listener() {
        s_tap_idle_timer = 0;
        on_lucky_event_complete_listener(null);
        Unit.test(s_tap_idle_timer == 0);

        return true;
    }

    // The following methods will be invoked via reflection.
    private static void unit_test_add_listener() {
        // Removing before adding keeps a single subscription if this runs more than once.
        UnitTestManager.on_unit_test_start_event -= on_unit_test_start_listener;
        UnitTestManager.on_unit_test_start_event += on_unit_test_start_listener;
    }

    private static void on_unit_test_start_listener() {
        // Stops the income coroutine so it cannot change these statics while tests run. setup
        // starts it again.
        MonoBehaviourSingleton<TapManager>.stop_all_coroutines();

        double b = 0;
        s_tap_time_last = b;
        s_tap_income_peak = b;
        s_tap_counter = b;
        s_tap_income_no_advisors = b;
        s_tap_income = b;
        IncomePerSecond = IncomePerSecondNoAdvisors = b;
        NumHouseTapsThisSession = 0;
        IsSupressed = IsTapIdling = false;
    }
}
