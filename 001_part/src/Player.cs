using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using System;

public class Player : MonoBehaviourSingletonVersioned<Player>
{
    [SerializeField]    private int m_prestige_event_delay;
    [SerializeField]    private double m_prestige_earned_reduction_coefficient = 1;

    private Dictionary<LineageType, PlayerResourceChangeData> m_prestige_premium_currency_cost = new Dictionary<LineageType, PlayerResourceChangeData>();
    private PlayerResourceChangeData m_prestige_without_reset = new PlayerResourceChangeData(PlayerResourceType.PrestigeWithoutReset, 1f);
    private Dictionary<LineageType, double> m_prestige_income_coefficients = new Dictionary<LineageType, double>();

    // Properties...

    public bool IsPrestigeOccuring { get; private set; }

    public override int SystemVersion
    {
        get { return 1; }
    }

    protected override string SystemSaveKey
    {
        get { return "Player"; }
    }

    public int Level
    {
        get { return Statistics.CombinedMaxFranchiseTier + 1; } // zero-indexing on the tiers
    }

    public bool IsPrestigeAvailable
    {
        get 
        {
            return (Statistics.NumPrestiges > 0) || (get_potential_currency_prestige() >= get_min_currency_prestige());
        }
    }

    public PlayerResourceChangeData PrestigePremiumCurrencyCost
    {
        get 
        {
            if (MonoBehaviourSingleton<PlayerResourceManager>.Instance.has_amount(m_prestige_without_reset))
            {
                return m_prestige_without_reset;
            }

            var lineage = MonoBehaviourSingleton<KingdomManager>.Instance.ActiveLineage;
            if (!m_prestige_premium_currency_cost.ContainsKey(lineage))
            {
                m_prestige_premium_currency_cost[lineage] = new PlayerResourceChangeData(PlayerResourceType.CurrencyPremium, ABVariables.SHOP_PRESTIGE_COST.Value);
            }
            return m_prestige_premium_currency_cost[lineage];
        }
    }

    // Events...

    public static event Action<bool> on_player_prestige_start_event;
    public static event Action<bool, PlayerResourceChangeData> on_player_prestige_complete_event;
    public static event Action<LineageType> on_prestige_income_coefficient_changed_event;

    // Public functions...

    public void setup()
    {
        add_listeners();
        load();
    }

    public double calculate_soft_currency_amount_start_after_prestige()
    {
        var lineage = MonoBehaviourSingleton<KingdomManager>.Instance.ActiveLineage;
        var prestige_amount = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(KingdomManager.CURRENCY_PRESTIGE[lineage]);
        var soft_currency_amount_start = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount_start(KingdomManager.CURRENCY_SOFT[lineage]);
        return soft_currency_amount_start + soft_currency_amount_start * prestige_amount * ABVariables.PRESTIGE_CURRENCY_SOFT_COEFFICIENT[(int)lineage].Value;
    }

    public void exchange_currencies_for_prestige(bool reset)
    {
        var currency_prestige_type = MonoBehaviourSingleton<KingdomManager>.Instance.ActiveCurrencyPrestige;
        var prestige_amount = get_potential_currency_prestige();
        MonoBehaviourSingleton<PlayerResourceManager>.Instance.add_amount(currency_prestige_type, prestige_amount, PlayerResourceSource.Prestige);

        if (reset)
        {
            var soft_currency_amount = calculate_soft_currency_amount_start_after_prestige();
            var currency_soft_type = KingdomManager.CURRENCY_SOFT[MonoBehaviourSingleton<KingdomManager>.Instance.ActiveLineage];
            MonoBehaviourSingleton<PlayerResourceManager>.Instance.set_amount(currency_soft_type, soft_currency_amount, PlayerResourceSource.Prestige);
        }
    }

    public double get_min_currency_prestige(LineageType lineage_type = LineageType.Invalid)
    {
        if (lineage_type == LineageType.Invalid)
        {
            lineage_type = MonoBehaviourSingleton<KingdomManager>.Instance.ActiveLineage;
        }
        return ABVariables.MENU_MINIMUM_PRESTIGE_AMOUNT[(int)lineage_type].Value;
    }

    public double get_potential_currency_prestige(LineageType lineage_type = LineageType.Invalid)
    {
        if (lineage_type == LineageType.Invalid)
        {
            lineage_type = MonoBehaviourSingleton<KingdomManager>.Instance.ActiveLineage;
        }

        double amount_since_prestige = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount_since_prestige(KingdomManager.CURRENCY_SOFT[lineage_type]);

        double exponent = Math.Pow(10, ABVariables.PRESTIGE_EARNED_EXPONENT[(int)lineage_type].Value);
        double root = 1 / ABVariables.PRESTIGE_EARNED_ROOT[(int)lineage_type].Value;
        double prestige_amount = ABVariables.PRESTIGE_EARNED_COEFFICIENT[(int)lineage_type].Value * Math.Pow(amount_since_prestige / exponent, root);
        double prestige_current = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(KingdomManager.CURRENCY_PRESTIGE[lineage_type]);
        prestige_amount -= (prestige_current * m_prestige_earned_reduction_coefficient);

        if (prestige_amount <= 0)
        {
            return 0;
        }

        double prestige_potency_bonus_perk = MonoBehaviourSingleton<PerkManager>.Instance.get_total_value(PerkType.PrestigePotency, lineage_type);
        if (prestige_potency_bonus_perk > double.Epsilon)
        {
            prestige_amount *= prestige_potency_bonus_perk;
        }
        double prestige_potency_bonus_advisor = MonoBehaviourSingleton<AdvisorManager>.Instance.get_total_value(PerkType.PrestigePotency, lineage_type);
        if (prestige_potency_bonus_advisor > double.Epsilon)
        {
            prestige_amount *= prestige_potency_bonus_advisor + 1; // + 1 because we want additive behavior on top of the original value        
        }
        prestige_amount += prestige_amount * MonoBehaviourSingleton<VIPManager>.Instance.CoefficientCurrencyPrestige;

        if (prestige_amount >= 1e308)
        {
            return 1e308 - prestige_current;
        }

        return Math.Min(Math.Floor(prestige_amount), 1e308);
    }

    public double get_prestige_income_bonus(LineageType lineage_type)
    {
        var prestige_currency_type = KingdomManager.CURRENCY_PRESTIGE[lineage_type];
        double prestige_amount = Math.Ceiling(MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(prestige_currency_type));
        return get_prestige_income_bonus(lineage_type, prestige_amount);
    }

    public double get_prestige_income_bonus(LineageType lineage_type, double prestige_currency_amount)
    {
        return Math.Min(m_prestige_income_coefficients[lineage_type] * prestige_currency_amount, 1e306);
    }

    public double get_required_currency_soft_for_prestige(double desired_prestige, LineageType lineage_type)
    {
        var desired_amount = desired_prestige;
        var prestige_potency_bonus_perk = MonoBehaviourSingleton<AdvisorManager>.Instance.get_total_value(PerkType.PrestigePotency, lineage_type);
        if (prestige_potency_bonus_perk > double.Epsilon)
        {
            desired_amount /= prestige_potency_bonus_perk + 1;
        }
        var prestige_potency_bonus_advisor = MonoBehaviourSingleton<PerkManager>.Instance.get_total_value(PerkType.PrestigePotency, lineage_type);
        if (prestige_potency_bonus_advisor > double.Epsilon)
        {
            desired_amount /= prestige_potency_bonus_advisor;
        }
        var prestige_current = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(KingdomManager.CURRENCY_PRESTIGE[lineage_type]);

        desired_amount += prestige_current * m_prestige_earned_reduction_coefficient;
        desired_amount /= ABVariables.PRESTIGE_EARNED_COEFFICIENT[(int)lineage_type].Value;
        desired_amount = Math.Pow(desired_amount, ABVariables.PRESTIGE_EARNED_ROOT[(int)lineage_type].Value);
        desired_amount *= Math.Pow(10, ABVariables.PRESTIGE_EARNED_EXPONENT[(int)lineage_type].Value);
        desired_amount -= MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount_since_prestige(KingdomManager.CURRENCY_SOFT[lineage_type]);

        return Math.Max(desired_amount, 0);
    }

    public override void load()
    {
        base.load();
        update_prestige_income_coefficients();
    }

    public void perform_prestige(bool reset)
    {
        StartCoroutine(perform_prestige_coroutine(reset));
    }

    // Private functions...

    private void add_listeners()
    {
        AdvisorManager.on_advisor_activated_event += on_advisor_activated_listener;
        AdvisorBase.on_advisor_count_changed_event += on_advisor_count_changed_listener;
        PerkPrestige.on_perk_activated_event += on_perk_activated_listener;
        PerkPrestige.on_perk_deactivated_event += on_perk_deactivated_listener;
    }

    private void update_prestige_income_coefficients()
    {
        for (int i = 0; i < MonoBehaviourSingleton<KingdomManager>.Instance.LineageDefinitions.Count; ++i)
        {
            var lineage_type = MonoBehaviourSingleton<KingdomManager>.Instance.LineageDefinitions[i].LineageType;
            var cumulative_advisor_value = MonoBehaviourSingleton<AdvisorManager>.Instance.get_total_value(PerkType.CurrencyPrestigePotency, lineage_type);
            var cumulative_perk_value = MonoBehaviourSingleton<PerkManager>.Instance.get_total_value(PerkType.CurrencyPrestigePotency, lineage_type);

            var value = ABVariables.PRESTIGE_INCOME_COEFFICIENT[(int)lineage_type].Value + cumulative_advisor_value + cumulative_perk_value;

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

    private IEnumerator perform_prestige_coroutine(bool reset)
    {
        if (on_player_prestige_start_event != null)
        {
            on_player_prestige_start_event(reset);
        }

        IsPrestigeOccuring = true;

        if (reset)
        {
            yield return StartCoroutine(MonoBehaviourSingleton<UIManager>.Instance.scroll_to_beginning(m_prestige_event_delay));
        }

        var currency_prestige_type = MonoBehaviourSingleton<KingdomManager>.Instance.ActiveCurrencyPrestige;
        double currency_prestige_previous = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(currency_prestige_type);

        exchange_currencies_for_prestige(reset);

        var currency_prestige_delta = new PlayerResourceChangeData(currency_prestige_type, MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(currency_prestige_type) - currency_prestige_previous);

        if (reset)
        {
            MonoBehaviourSingleton<SoundManager>.Instance.play_sound(SoundType.EventActivateBizbots);
            MonoBehaviourSingleton<BuildingManager>.Instance.clear_buildings();

            MonoBehaviourSingleton<PerkManager>.Instance.deactivate_all_perks(currency_prestige_type);

            yield return new WaitForSeconds(m_prestige_event_delay);
        }

        yield return null;

        IsPrestigeOccuring = false;

        if (on_player_prestige_complete_event != null)
        {
            on_player_prestige_complete_event(reset, currency_prestige_delta);
        }
    }

    // Event listeners...

    private void on_advisor_activated_listener(LineageType lineage_type, int slot, AdvisorBase new_advisor, AdvisorBase old_advisor)
    {
        update_prestige_income_coefficients();
    }

    private void on_advisor_count_changed_listener(AdvisorBase advisor, bool is_new_level, AdvisorSource source)
    {
        if (is_new_level)
        {
            update_prestige_income_coefficients();
        }
    }

    private void on_perk_activated_listener(PerkPrestige perk, PerkPrestige.ActivateSource source)
    {
        update_prestige_income_coefficients();
    }

    private void on_perk_deactivated_listener(PerkPrestige perk)
    {
        update_prestige_income_coefficients();
    }

    // Messages...

    void Awake()
    {
        MonoBehaviourSingleton<Player>.Instance = this;
    }
}
