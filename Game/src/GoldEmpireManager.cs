/*
 * Gates the Gold Empire feature behind a saved unlock flag and hands out one advisor per kingdom,
 * recording each claim under a per-kingdom save key. IsAvailable and DescriptionUnavailable both
 * run check_unlock_requirements, which latches the flag once any unlock condition is met.
 * Serialized settings on Data feed the static IncomeCoefficient and the soft-currency threshold.
 * claim_advisor finds the advisor through get_advisor, bumps its count, saves the claim and raises
 * on_gold_empire_advisor_claimed_event. setup must run before IncomeCoefficient is read, or it
 * stays at its default of 0.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class GoldEmpireManager : MonoBehaviourSingleton<GoldEmpireManager>
{
    private const string SAVE_KEY_AVAILABLE = "GoldEmpireManager::Available";
    /// <summary>
    /// Maps a tier to the palette used to draw it; TierType.None falls back to the default palette.
    /// </summary>
    public static Dictionary<TierType, PaletteType> PALETTE_TYPE =
        new Dictionary<TierType, PaletteType>()
    {
        { TierType.Invalid, PaletteType.Invalid },
        { TierType.Gold, PaletteType.Gold },
        { TierType.Platinum, PaletteType.Platinum },
        { TierType.None, PaletteType.Default },
    };

    /// <summary>
    /// One save key per kingdom for the "advisor claimed" flag; has_claimed_advisor and
    /// claim_advisor index this table directly by kingdom.
    /// </summary>
    private static Dictionary<KingdomType, string> SAVE_KEY_ADVISOR_CLAIMED =
        new Dictionary<KingdomType, string>()
    {
        { KingdomType.DustValley, "GoldEmpireManager::AdvisorClaimedKingdomA" },
        { KingdomType.MotoCity, "GoldEmpireManager::AdvisorClaimedKingdomB" },
        { KingdomType.CapitalistHill, "GoldEmpireManager::AdvisorClaimedKingdomC" },
        { KingdomType.MoneyWood, "GoldEmpireManager::AdvisorClaimedKingdomD" },
        { KingdomType.Tapan, "GoldEmpireManager::AdvisorClaimedKingdomE" },
        { KingdomType.TycoonIsland, "GoldEmpireManager::AdvisorClaimedKingdomF" },
        { KingdomType.SkyForceOne, "GoldEmpireManager::AdvisorClaimedKingdomG" },
        { KingdomType.Moonwaukee, "GoldEmpireManager::AdvisorClaimedKingdomH" },
        { KingdomType.Marstropolis, "GoldEmpireManager::AdvisorClaimedKingdomI" },
        { KingdomType.PortEuropa, "GoldEmpireManager::AdvisorClaimedKingdomJ" },
        { KingdomType.SpaceVegas, "GoldEmpireManager::AdvisorClaimedKingdomK" },
        { KingdomType.HomeworldZeta, "GoldEmpireManager::AdvisorClaimedKingdomL" },
        { KingdomType.RioDeBonobo, "GoldEmpireManager::AdvisorClaimedKingdomCA" },
        { KingdomType.Bananarock, "GoldEmpireManager::AdvisorClaimedKingdomCB" },
        { KingdomType.Apelantis, "GoldEmpireManager::AdvisorClaimedKingdomCC" },
        { KingdomType.Bananalot, "GoldEmpireManager::AdvisorClaimedKingdomCD" },
        { KingdomType.Gorillondon, "GoldEmpireManager::AdvisorClaimedKingdomCE" },
        { KingdomType.Chimpopolis, "GoldEmpireManager::AdvisorClaimedKingdomCF" },
    };

    /// <summary>
    /// Raised after the claim has been saved, with the kingdom and the advisor whose count was
    /// raised.
    /// </summary>
    public static event Action<KingdomType, AdvisorBase> on_gold_empire_advisor_claimed_event;

    public static double IncomeCoefficient { get; private set; }
    /// <summary>
    /// Reading this can write save data, because check_unlock_requirements may set the flag; once
    /// set it is never cleared here.
    /// </summary>
    public static bool IsAvailable
    {
        get
        {
            check_unlock_requirements();
            return SaveSystem.get_bool(SAVE_KEY_AVAILABLE);
        }
    }

    public static double CurrencySoftRequirement
    {
        get
        {
            // -1 marks "not computed yet". The value is cached only when the first AB price parses
            // and the divisor is positive; otherwise it stays -1 and is recomputed on the next
            // read. Example: "1,000,000" parses to 1000000 (thousands separators allowed) and a
            // divisor of 4 gives 250000.
            if (s_currency_soft_requirement < 0d
                && double.TryParse(ABVariables.GOLD_EMPIRE_PRODUCT_SOFT_PRICE_BASE[0].Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out double cost)
                && Data.m_unlock_currency_soft_divisor > 0d)
                s_currency_soft_requirement = cost / Data.m_unlock_currency_soft_divisor;

            return s_currency_soft_requirement;
        }
    }

    public static string DescriptionUnavailable
    {
        get
        {
            // Passing true makes the check refresh s_description_unlock; IsAvailable passes false
            // and leaves the text alone.
            check_unlock_requirements(true);
            return s_description_unlock;
        }
    }

    [SerializeField] private double m_income_coefficient;
    [SerializeField] private double m_unlock_currency_soft_divisor = 1d;
    [SerializeField] private List<GoldEmpireLineageDefinition> m_advisor_definitions;

    private static double s_currency_soft_requirement = -1d;
    private static string s_description_unlock = string.Empty;

    /// <summary>
    /// Copies the serialized coefficient into the static property and pads the claim-key table with
    /// "NULL" through GameHelperTycoon.pad_missing_enums.
    /// </summary>
    public static void setup()
    {
        IncomeCoefficient = Data.m_income_coefficient;

        GameHelperTycoon.pad_missing_enums(SAVE_KEY_ADVISOR_CLAIMED, "NULL");
    }

    /// <summary>
    /// Invalid, ComingSoon and transition kingdoms have no advisor and are ignored. Each call adds
    /// the count and raises the event, whether or not the kingdom was claimed before.
    /// </summary>
    public static void claim_advisor(KingdomType kingdom_type)
    {
        if (kingdom_type == KingdomType.Invalid
            || kingdom_type == KingdomType.ComingSoon
            || KingdomManager.is_transition(kingdom_type))
            return;

        AdvisorBase advisor = get_advisor(kingdom_type);
        if (advisor == null)
            return;

        // Adds AdvisorManager.AdvisorCountForMaxLevel in one step, tagged with the GoldEmpire
        // source.
        advisor.increment_count(AdvisorManager.AdvisorCountForMaxLevel, AdvisorSource.GoldEmpire);
        SaveSystem.set_bool(SAVE_KEY_ADVISOR_CLAIMED[kingdom_type], true);

        on_gold_empire_advisor_claimed_event?.Invoke(kingdom_type, advisor);
    }

    /// <summary>
    /// Resolves the kingdom's lineage, then asks the first definition with that lineage for the
    /// kingdom's advisor; returns null when no definition matches or for the excluded kingdom
    /// types.
    /// </summary>
    public static AdvisorBase get_advisor(KingdomType kingdom_type)
    {
        if (kingdom_type == KingdomType.Invalid
            || kingdom_type == KingdomType.ComingSoon
            || KingdomManager.is_transition(kingdom_type))
            return null;

        var lineage_type = KingdomManager.get_lineage_type(kingdom_type);
        var definitions = Data.m_advisor_definitions;

        for (int i = 0; i < definitions.Count; i++)
        {
            var definition = definitions[i];
            if (definition.LineageType == lineage_type)
                return definition.get_advisor(kingdom_type);
        }

        return null;
    }

    /// <summary>
    /// The same kingdom filter as claim_advisor, so excluded kingdoms always report false without
    /// touching save data.
    /// </summary>
    public static bool has_claimed_advisor(KingdomType kingdom_type)
    {
        if (kingdom_type == KingdomType.Invalid
            || kingdom_type == KingdomType.ComingSoon
            || KingdomManager.is_transition(kingdom_type))
            return false;

        return SaveSystem.get_bool(SAVE_KEY_ADVISOR_CLAIMED[kingdom_type]);
    }

    public override void editor_validate()
    {
        m_advisor_definitions.ForEach(x => x.editor_validate());
    }

    /// <summary>
    /// The checks run in order and stop at the first decision: an already-set flag returns at once
    /// and keeps the old description; any Gold Empire currency ever acquired unlocks; soft currency
    /// below the threshold stays locked with a currency message; otherwise the AB-chosen franchise
    /// decides.
    /// </summary>
    private static void check_unlock_requirements(bool update_description = false)
    {
        if (SaveSystem.get_bool(SAVE_KEY_AVAILABLE))
            return;

        if (Statistics.get_num_acquired(PlayerResourceType.CurrencyGoldEmpire) > 0)
        {
            SaveSystem.set_bool(SAVE_KEY_AVAILABLE, true);
            if (update_description)
                s_description_unlock = string.Empty;
            return;
        }

        // This counts soft currency acquired over time, not the current balance, so spending does
        // not undo progress.
        double balance = Statistics.get_num_acquired(PlayerResourceType.CurrencySoftA);
        // If the threshold is still -1 because parsing failed, no non-negative total is below it,
        // so the check moves on to the franchise test.
        if (balance < CurrencySoftRequirement)
        {
            if (update_description)
            {
                s_description_unlock = Localization.Format(
                    "DESCRIPTION_LOCKED_CURRENCY_SOFT",
                    StringDefinitions.build_string(
                        PlayerResourceType.CurrencySoftA,
                        CurrencySoftRequirement,
                        0, 2, true));
            }
            return;
        }

        int franchise_type = ABVariables.GOLD_EMPIRE_UNLOCK_FRANCHISE.Value;

        var franchise = BuildingManager.get_franchise((FranchiseType)franchise_type);
        // An unknown franchise ends the check without setting the flag or changing the
        // description.
        if (franchise == null)
            return;

        // Unlocks if the franchise has a level, was ever bought, or a kingdom beyond the
        // franchise's own kingdom (by enum order) is unlocked.
        if (franchise.Level > 0
            || Statistics.get_num_purchases(franchise.FranchiseType) > 0
            || (int)KingdomManager.get_max_kingdom_unlocked() > (int)franchise.KingdomType)
        {
            SaveSystem.set_bool(SAVE_KEY_AVAILABLE, true);
            if (update_description)
                s_description_unlock = string.Empty;
            return;
        }

        if (update_description)
        {
            // The franchise's lineage picks the message; the index shown is 1-based, so the first
            // franchise in its lineage reads as 1.
            s_description_unlock = Localization.Format(
                StringDefinitions.KEYS_DESCRIPTION_LOCKED_FRANCHISE[franchise.LineageType],
                franchise.Definition.IndexInLineage + 1);
        }
    }

    protected override void Awake()
    {
        base.Awake();
    }

    #region UnitTest
    /// <summary>
    /// Expects a fresh save where the feature starts locked, then confirms that setting the flag
    /// alone is enough.
    /// </summary>
    static bool unit_test_IsAvailable()
    {
        Unit.test(!IsAvailable);

        SaveSystem.set_bool(SAVE_KEY_AVAILABLE, true);
        Unit.test(IsAvailable);

        return true;
    }

    static bool unit_test_CurrencySoftRequirement()
    {
        Unit.test(!ABVariables.GOLD_EMPIRE_PRODUCT_SOFT_PRICE_BASE.is_null_or_empty());
        Unit.test(double.Parse(ABVariables.GOLD_EMPIRE_PRODUCT_SOFT_PRICE_BASE[0].Value) > 0d);
        Unit.test(Data.m_unlock_currency_soft_divisor > 0d);

        // Exact equality holds because the getter and this line perform the same division on the
        // same parsed value.
        Unit.test(CurrencySoftRequirement ==
            double.Parse(ABVariables.GOLD_EMPIRE_PRODUCT_SOFT_PRICE_BASE[0].Value, CultureInfo.InvariantCulture) / Data.m_unlock_currency_soft_divisor);

        return true;
    }

    static bool unit_test_DescriptionUnavailable()
    {
        Unit.test(!string.IsNullOrEmpty(DescriptionUnavailable));

        return true;
    }

    static bool unit_test_setup()
    {
        setup();

        Unit.test(IncomeCoefficient > 0d);

        return true;
    }

    /// <summary>
    /// Starts at index 1, skipping the first kingdom entry; excluded kingdoms are still passed to
    /// claim_advisor but their flag is not asserted.
    /// </summary>
    static bool unit_test_claim_advisor()
    {
        claim_advisor(KingdomType.Invalid);
        Unit.test(!SaveSystem.get_bool(SAVE_KEY_ADVISOR_CLAIMED[KingdomType.Invalid]));

        for (int i = 1; i < EnumList.KINGDOM_TYPE.Length; i++)
        {
            var kingdom_type = EnumList.KINGDOM_TYPE[i];

            claim_advisor(kingdom_type);
            if (kingdom_type == KingdomType.Invalid
                || kingdom_type == KingdomType.ComingSoon
                || KingdomManager.is_transition(kingdom_type))
                continue;

            Unit.test(SaveSystem.get_bool(SAVE_KEY_ADVISOR_CLAIMED[kingdom_type]));
        }

        return true;
    }

    /// <summary>
    /// A null advisor is allowed only for transition or ComingSoon kingdoms; every other kingdom
    /// must resolve to a definition.
    /// </summary>
    static bool unit_test_get_advisor()
    {
        Unit.test(get_advisor(KingdomType.Invalid) == null);

        for (int i = 1; i < EnumList.KINGDOM_TYPE.Length; i++)
        {
            var kingdom_type = EnumList.KINGDOM_TYPE[i];

            var advisor = get_advisor(kingdom_type);
            if (advisor == null)
                Unit.test(KingdomManager.is_transition(kingdom_type) || kingdom_type == KingdomType.ComingSoon);
        }

        return true;
    }

    /// <summary>
    /// Skips the first and last kingdom entries and expects no claims yet, so it must run before
    /// unit_test_claim_advisor or on a fresh save.
    /// </summary>
    static bool unit_test_has_claimed_advisor()
    {
        for (int i = 1; i < EnumList.KINGDOM_TYPE.Length - 1; i++)
        {
            var kingdom_type = EnumList.KINGDOM_TYPE[i];

            Unit.test(!has_claimed_advisor(kingdom_type));

            if (kingdom_type == KingdomType.Invalid
                || kingdom_type == KingdomType.ComingSoon
                || KingdomManager.is_transition(kingdom_type))
                continue;

            SaveSystem.set_bool(SAVE_KEY_ADVISOR_CLAIMED[kingdom_type], true);
            Unit.test(has_claimed_advisor(kingdom_type));
        }

        return true;
    }

    /// <summary>
    /// Walks the unlock path: locked with a description, unlocked by Gold Empire currency, and
    /// still unlocked after the flag is reset because the acquisition total remains.
    /// </summary>
    static bool unit_test_check_unlock_requirements()
    {
        check_unlock_requirements(true);
        Unit.test(!string.IsNullOrEmpty(s_description_unlock));

        PlayerResourceManager.add_amount(PlayerResourceType.CurrencyGoldEmpire, 1d, PlayerResourceSource.UnitTest);
        check_unlock_requirements();
        Unit.test(SaveSystem.get_bool(SAVE_KEY_AVAILABLE));

        SaveSystem.set_bool(SAVE_KEY_AVAILABLE, false);
        PlayerResourceManager.remove_all(PlayerResourceType.CurrencyGoldEmpire, PlayerResourceSource.UnitTest);
        check_unlock_requirements();
        Unit.test(SaveSystem.get_bool(SAVE_KEY_AVAILABLE));

        int franchise_type = ABVariables.GOLD_EMPIRE_UNLOCK_FRANCHISE.Value;

        var franchise = BuildingManager.get_franchise((FranchiseType)franchise_type);
        Unit.test(!(franchise == null));

        check_unlock_requirements();
        Unit.test(SaveSystem.get_bool(SAVE_KEY_AVAILABLE));

        return true;
    }

    /// <summary>
    /// Removing before adding keeps the handler registered at most once if this runs again.
    /// </summary>
    static void unit_test_add_listener()
    {
        UnitTestManager.on_unit_test_start_event -= on_unit_test_start_listener;
        UnitTestManager.on_unit_test_start_event += on_unit_test_start_listener;
    }

    private static void on_unit_test_start_listener()
    {
        stop_all_coroutines();
    }
    #endregion
}
