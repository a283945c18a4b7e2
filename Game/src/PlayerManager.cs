/*
 * Keeps the player's identity, a generated ID and a chosen name, and runs prestige. Prestige turns
 * soft currency earned since the last prestige into prestige currency and, with a reset, clears
 * buildings and this lineage's perks and resets soft currency. get_potential_currency_prestige and
 * get_required_currency_soft_for_prestige run the same formula in opposite directions. A static
 * dictionary caches one income coefficient per lineage; load fills it during setup, and advisor
 * activation, advisor level-ups and perk changes rebuild it. get_prestige_income_bonus reads that
 * cache, so setup must come first.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;

public class PlayerManager : MonoBehaviourSingletonVersioned<PlayerManager>
{
    /// <summary>
    /// Seconds the prestige coroutine waits before and after a reset exchange; an int passed to
    /// WaitForSeconds.
    /// </summary>
    [SerializeField]    private int m_prestige_event_delay;
    /// <summary>
    /// Share of the prestige currency already owned that is subtracted from what a new prestige
    /// earns. At 1, the formula must exceed the whole current balance to earn anything.
    /// </summary>
    [SerializeField]    private double m_prestige_earned_reduction_coefficient = 1;

    /// <summary>
    /// Filled lazily, one entry per lineage. Once set, a lineage keeps the ABVariables price read
    /// at that moment.
    /// </summary>
    private static Dictionary<LineageType, PlayerResourceDelta> m_prestige_premium_currency_cost = new Dictionary<LineageType, PlayerResourceDelta>();
    /// <summary>
    /// One prestige token; while the player owns one, it is the price of a premium prestige instead
    /// of premium currency.
    /// </summary>
    private static PlayerResourceDelta m_prestige_without_reset = new PlayerResourceDelta(PlayerResourceType.TokenPrestige, 1f);
    /// <summary>
    /// Filled by update_prestige_income_coefficients. Reading a lineage that has no entry throws
    /// KeyNotFoundException from the dictionary indexer.
    /// </summary>
    private static Dictionary<LineageType, double> m_prestige_income_coefficients = new Dictionary<LineageType, double>();

    private const string SAVE_KEY_USER_ID = "PlayerManager::UserID";
    private const string SAVE_KEY_USER_NAME = "PlayerManager::UserName";
    private const string USER_NAME_DEFAULT = "Player";
    private const int USER_NAME_LENGTH_MAX = 16;

    // Properties...

    public static bool IsPrestigeOccurring { get; private set; }

    public override int SystemVersion
    {
        get { return 1; }
    }

    protected override string SystemSaveKey
    {
        get { return "Player"; }
    }

    public static int Level
    {
        get { return Statistics.CombinedMaxFranchiseTier + 1; } // zero-indexing on the tiers
    }

    public static string UserID
    {
        get
        {
            // A new GUID is created and saved the first time the ID is read, so later reads return
            // the same value as long as the save keeps it.
            if (!SaveSystem.has_key(SAVE_KEY_USER_ID, SaveKeyType.Other))
            {
                SaveSystem.set_string(SAVE_KEY_USER_ID, Guid.NewGuid().ToString());
            }
            return SaveSystem.get_string(SAVE_KEY_USER_ID, string.Empty);
        }
    }

    public static string UserName
    {
        get { return SaveSystem.get_string(SAVE_KEY_USER_NAME, USER_NAME_DEFAULT); }
    }

    public static PlayerResourceDelta PremiumPrestigePrice
    {
        get 
        {
            // An owned token takes priority over the premium currency price in every lineage.
            if (PlayerResourceManager.has_amount(m_prestige_without_reset))
            {
                return m_prestige_without_reset;
            }

            var lineage = KingdomManager.ActiveLineage;
            if (!m_prestige_premium_currency_cost.ContainsKey(lineage))
            {
                m_prestige_premium_currency_cost[lineage] = new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, ABVariables.SHOP_PRESTIGE_COST.Value);
            }
            return m_prestige_premium_currency_cost[lineage];
        }
    }

    // Events...

    public static event Action<bool> on_player_prestige_start_event;
    /// <summary>
    /// Carries the reset flag and the change in prestige currency that the exchange produced.
    /// </summary>
    public static event Action<bool, PlayerResourceDelta> on_player_prestige_complete_event;
    /// <summary>
    /// Raised for a lineage only when its coefficient is first set or changes.
    /// </summary>
    public static event Action<LineageType> on_prestige_income_coefficient_changed_event;
    public static event Action on_player_level_changed_event;

    // Public functions...

    public static void setup()
    {
        add_listeners();
        // load is virtual, so this calls the override below, which records the version and fills
        // the income coefficients.
        Data.load();
    }

    public static double calculate_soft_currency_amount_start_after_prestige()
    {
        var lineage = KingdomManager.ActiveLineage;
        var prestige_amount = PlayerResourceManager.get_amount(KingdomManager.CURRENCY_PRESTIGE[lineage]);
        var soft_currency_amount_start = PlayerResourceManager.get_amount_start(KingdomManager.CURRENCY_SOFT[lineage]);
        // Start amount times (1 + prestige × coefficient). For example, start 100, prestige 5 and
        // coefficient 0.1 give 100 + 100 × 5 × 0.1 = 150.
        return soft_currency_amount_start + soft_currency_amount_start * prestige_amount * ABVariables.PRESTIGE_CURRENCY_SOFT_COEFFICIENT[(int)lineage].Value;
    }

    public static void exchange_currencies_for_prestige(bool reset)
    {
        var currency_prestige_type = KingdomManager.ActiveCurrencyPrestige;
        // Computed before the add, because the formula subtracts a share of the current prestige
        // balance.
        var prestige_amount = get_potential_currency_prestige();
        PlayerResourceManager.add_amount(currency_prestige_type, prestige_amount, PlayerResourceSource.Prestige);

        // Without reset, soft currency is left alone. With reset it is set, not added, to the
        // boosted start amount, and that boost reads the prestige balance that already includes
        // this exchange.
        if (reset)
        {
            var soft_currency_amount = calculate_soft_currency_amount_start_after_prestige();
            var currency_soft_type = KingdomManager.CURRENCY_SOFT[KingdomManager.ActiveLineage];
            PlayerResourceManager.set_amount(currency_soft_type, soft_currency_amount, PlayerResourceSource.Prestige);
        }
    }

    public static double get_min_currency_prestige(LineageType lineage_type = LineageType.Invalid)
    {
        // Invalid, the default, stands for the active lineage.
        if (lineage_type == LineageType.Invalid)
        {
            lineage_type = KingdomManager.ActiveLineage;
        }
        return ABVariables.MENU_MINIMUM_PRESTIGE_AMOUNT[(int)lineage_type].Value;
    }

    public static double get_potential_currency_prestige(LineageType lineage_type = LineageType.Invalid)
    {
        if (lineage_type == LineageType.Invalid)
        {
            lineage_type = KingdomManager.ActiveLineage;
        }

        // Formula: coefficient × (earned / 10^exponent)^(1/root) − owned × reduction. For example,
        // earned 1e6, exponent 3, root 2 and coefficient 1 give (1e3)^0.5 ≈ 31.6; with 10 owned
        // and reduction 1, 21.6 remains before bonuses.
        double amount_since_prestige = PlayerResourceManager.get_amount_since_prestige(KingdomManager.CURRENCY_SOFT[lineage_type]);

        double exponent = Math.Pow(10, ABVariables.PRESTIGE_EARNED_EXPONENT[(int)lineage_type].Value);
        double root = 1 / ABVariables.PRESTIGE_EARNED_ROOT[(int)lineage_type].Value;
        double prestige_amount = ABVariables.PRESTIGE_EARNED_COEFFICIENT[(int)lineage_type].Value * Math.Pow(amount_since_prestige / exponent, root);
        double prestige_current = PlayerResourceManager.get_amount(KingdomManager.CURRENCY_PRESTIGE[lineage_type]);
        prestige_amount -= (prestige_current * Data.m_prestige_earned_reduction_coefficient);

        // Once the owned share cancels the formula nothing is earned, and no bonus is applied to a
        // negative amount.
        if (prestige_amount <= 0)
        {
            return 0;
        }

        // The perk total is 0 when no perk is active, and the check skips a multiply by zero. A
        // nonzero perk total multiplies the amount directly.
        double prestige_potency_bonus_perk = PerkManager.get_total_value(PerkType.PrestigePotency, lineage_type);
        if (prestige_potency_bonus_perk > double.Epsilon)
        {
            prestige_amount *= prestige_potency_bonus_perk;
        }
        double prestige_potency_bonus_advisor = AdvisorManager.get_total_value(PerkType.PrestigePotency, lineage_type);
        if (prestige_potency_bonus_advisor > double.Epsilon)
        {
            prestige_amount *= prestige_potency_bonus_advisor + 1; // + 1 because we want additive behavior on top of the original value        
        }
        // VIP adds its coefficient as a share of the amount so far, which is the same as
        // multiplying by 1 + coefficient.
        prestige_amount += prestige_amount * VIPManager.CoefficientCurrencyPrestige;

        // Near double's limit of about 1.8e308, the result is whatever brings the owned balance to
        // exactly 1e308.
        if (prestige_amount >= 1e308)
        {
            return 1e308 - prestige_current;
        }

        // Floored to whole units; Min keeps the result at or below 1e308.
        return Math.Min(Math.Floor(prestige_amount), 1e308);
    }

    public static double get_prestige_income_bonus(LineageType lineage_type)
    {
        var prestige_currency_type = KingdomManager.CURRENCY_PRESTIGE[lineage_type];
        // The owned amount is rounded up before the coefficient is applied.
        double prestige_amount = Math.Ceiling(PlayerResourceManager.get_amount(prestige_currency_type));
        return get_prestige_income_bonus(lineage_type, prestige_amount);
    }

    public static double get_prestige_income_bonus(LineageType lineage_type, double prestige_currency_amount)
    {
        // Linear in the prestige amount and capped at 1e306. For example, coefficient 0.02 with 50
        // prestige gives a bonus of 1.
        return Math.Min(m_prestige_income_coefficients[lineage_type] * prestige_currency_amount, 1e306);
    }

    /// <summary>
    /// Runs the earned formula backwards. It divides out VIP and the two potency bonuses, adds back
    /// the owned share, divides by the coefficient, raises to the root and scales by 10^exponent.
    /// It then subtracts soft currency already earned. With the numbers above and no bonuses, 21.6
    /// wanted becomes 31.6, then about 1000, then 1e6, minus what has been earned so far.
    /// </summary>
    public static double get_required_currency_soft_for_prestige(LineageType lineage_type, double desired_prestige)
    {
        var desired_amount = desired_prestige / (1 + VIPManager.CoefficientCurrencyPrestige);
        var prestige_potency_bonus_perk = AdvisorManager.get_total_value(PerkType.PrestigePotency, lineage_type);
        if (prestige_potency_bonus_perk > double.Epsilon)
        {
            desired_amount /= prestige_potency_bonus_perk + 1;
        }
        var prestige_potency_bonus_advisor = PerkManager.get_total_value(PerkType.PrestigePotency, lineage_type);
        if (prestige_potency_bonus_advisor > double.Epsilon)
        {
            desired_amount /= prestige_potency_bonus_advisor;
        }
        var prestige_current = PlayerResourceManager.get_amount(KingdomManager.CURRENCY_PRESTIGE[lineage_type]);

        desired_amount += prestige_current * Data.m_prestige_earned_reduction_coefficient;
        desired_amount /= ABVariables.PRESTIGE_EARNED_COEFFICIENT[(int)lineage_type].Value;
        desired_amount = Math.Pow(desired_amount, ABVariables.PRESTIGE_EARNED_ROOT[(int)lineage_type].Value);
        desired_amount *= Math.Pow(10, ABVariables.PRESTIGE_EARNED_EXPONENT[(int)lineage_type].Value);
        desired_amount -= PlayerResourceManager.get_amount_since_prestige(KingdomManager.CURRENCY_SOFT[lineage_type]);

        // A negative result means enough has been earned already, so it is clamped to 0.
        return Math.Max(desired_amount, 0);
    }

    public override void load()
    {
        // The base call records the save version first; the coefficients are then rebuilt on every
        // load.
        base.load();
        update_prestige_income_coefficients();
    }

    public static bool is_prestige_available(LineageType lineage_type)
    {
        // After a lineage's first prestige, the minimum amount no longer applies.
        return (Statistics.get_num_prestiges(lineage_type) > 0) || (get_potential_currency_prestige(lineage_type) >= get_min_currency_prestige(lineage_type));
    }

    public static bool is_prestige_premature(LineageType lineage_type = LineageType.Invalid, double coefficient = 1d)
    {
        if (lineage_type == LineageType.Invalid)
        {
            lineage_type = KingdomManager.ActiveLineage;
        }
        double prestige_amount = PlayerResourceManager.get_amount(KingdomManager.CURRENCY_PRESTIGE[lineage_type]);
        // Premature when the potential is below owned × suggested ratio × coefficient. For
        // example, with 100 owned, ratio 0.5 and coefficient 1, anything under 50 counts as
        // premature.
        return get_potential_currency_prestige(lineage_type) < prestige_amount * ABVariables.MENU_SUGGESTED_PRESTIGE_AMOUNT.Value * coefficient;
    }

    /// <summary>
    /// Letters, digits and '_' (what the name input lets through), and the '#' of the suggested
    /// guest name ("Player#1234").
    /// </summary>
    public static bool is_valid_user_name(string user_name)
    {
        // Null, empty or longer than 16 characters fails before the per-character scan.
        if (string.IsNullOrEmpty(user_name) || user_name.Length > USER_NAME_LENGTH_MAX)
        {
            return false;
        }
        for (int i = 0; i < user_name.Length; ++i)
        {
            // char.IsLetterOrDigit accepts Unicode letters and digits, not only ASCII ones.
            if (!char.IsLetterOrDigit(user_name[i]) && user_name[i] != '_' && user_name[i] != '#')
            {
                return false;
            }
        }
        return true;
    }

    public static void perform_prestige(bool reset)
    {
        // Returns before the prestige finishes; without an instance, start_coroutine starts
        // nothing.
        start_coroutine(perform_prestige_coroutine(reset));
    }

    public static void set_user_name(string user_name)
    {
        // Stored as given; nothing here calls is_valid_user_name.
        SaveSystem.set_string(SAVE_KEY_USER_NAME, user_name);
    }

    // Private functions...

    private static void add_listeners()
    {
        // Each subscription uses +=, so every call to setup adds another one and each listener
        // then runs once per call.
        AdvisorManager.on_advisor_activated_event += on_advisor_activated_listener;
        AdvisorBase.on_advisor_count_changed_event += on_advisor_count_changed_listener;
        PerkPrestige.on_perk_activated_event += on_perk_activated_listener;
        PerkPrestige.on_perk_deactivated_event += on_perk_deactivated_listener;
    }

    private static void update_prestige_income_coefficients()
    {
        // Only lineages listed in LineageDefinitions get an entry in the cache.
        for (int i = 0; i < KingdomManager.LineageDefinitions.Count; ++i)
        {
            var lineage_type = KingdomManager.LineageDefinitions[i].LineageType;
            var cumulative_advisor_value = AdvisorManager.get_total_value(PerkType.CurrencyPrestigePotency, lineage_type);
            var cumulative_perk_value = PerkManager.get_total_value(PerkType.CurrencyPrestigePotency, lineage_type);

            // The ABVariables base plus the advisor and perk totals. PerkManager's total is 0 when
            // no matching perk is active.
            var value = ABVariables.PRESTIGE_INCOME_COEFFICIENT[(int)lineage_type].Value + cumulative_advisor_value + cumulative_perk_value;

            // Unchanged values are skipped, so listeners hear only about a first fill or a real
            // change.
            if (m_prestige_income_coefficients.ContainsKey(lineage_type) && (m_prestige_income_coefficients[lineage_type] == value))
            {
                continue;
            }

            m_prestige_income_coefficients[lineage_type] = value;
            if (on_prestige_income_coefficient_changed_event != null)
            {
                on_prestige_income_coefficient_changed_event(lineage_type);
            }
        }
    }

    private static IEnumerator perform_prestige_coroutine(bool reset)
    {
        if (on_player_prestige_start_event != null)
        {
            on_player_prestige_start_event(reset);
        }

        // Start listeners run before the flag is set, so they still see IsPrestigeOccurring as
        // false.
        IsPrestigeOccurring = true;

        if (reset)
        {
            // With reset, the view scrolls back and the delay passes before any currency changes.
            UIManager.scroll_to_beginning();
            yield return new WaitForSeconds(Data.m_prestige_event_delay);
        }

        var currency_prestige_type = KingdomManager.ActiveCurrencyPrestige;
        // The balance before the exchange lets the delta report what this prestige added.
        double currency_prestige_previous = PlayerResourceManager.get_amount(currency_prestige_type);

        exchange_currencies_for_prestige(reset);

        var currency_prestige_delta = new PlayerResourceDelta(currency_prestige_type, PlayerResourceManager.get_amount(currency_prestige_type) - currency_prestige_previous);

        if (reset)
        {
            SoundManager.play_sound(SoundType.EventActivateBizbots);
            // Buildings and perks are removed only after the exchange. The exchange reads the
            // PrestigePotency perk total, so deactivating perks first would lose that bonus.
            BuildingManager.clear_buildings();

            PerkManager.deactivate_all_perks(currency_prestige_type);

            yield return new WaitForSeconds(Data.m_prestige_event_delay);
        }

        // One more frame always passes before the flag clears, with or without reset.
        yield return null;

        IsPrestigeOccurring = false;

        if (on_player_prestige_complete_event != null)
        {
            // Complete listeners see IsPrestigeOccurring already false.
            on_player_prestige_complete_event(reset, currency_prestige_delta);
        }
    }

    // Event listeners...

    private static void on_advisor_activated_listener(LineageType lineage_type, int slot, AdvisorBase new_advisor, AdvisorBase old_advisor)
    {
        update_prestige_income_coefficients();
    }

    private static void on_advisor_count_changed_listener(AdvisorBase advisor, bool is_new_level, bool is_new_unlock, AdvisorSource source)
    {
        // Only a new level triggers a rebuild; other count changes leave the cache as it is.
        if (is_new_level)
        {
            update_prestige_income_coefficients();
        }
    }

    private static void on_perk_activated_listener(PerkPrestige perk)
    {
        update_prestige_income_coefficients();
    }

    private static void on_perk_deactivated_listener(PerkPrestige perk)
    {
        update_prestige_income_coefficients();
    }

}
