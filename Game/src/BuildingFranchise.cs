/*
 * A franchise building that adds gold empire gilding to the base building. Its gilded level and
 * active palette are saved per franchise under keys built from the definition's unique ID. Income
 * per second starts from the level-based income and is multiplied by the lineage multiplier,
 * prestige, gilding, perks and, when asked, the advisor and timed factors, then capped at
 * Main.MAX_VALUE. Gilding spends gold empire currency one level at a time and raises an event for
 * the new level and another for any tier change; the palette setter raises its event only when the
 * value changes.
 */
using System;

/// <summary>
/// A franchise of a kingdom, with its gold empire state: gilded level and palette.
/// </summary>
public class BuildingFranchise : BuildingBase
{
	private const string SAVE_KEY_GILDED_LEVEL = "BuildingFranchise::{0}::GildedLevel";
	private const string SAVE_KEY_ACTIVE_PALETTE = "BuildingFranchise::{0}::ActivePalette";

	public static event Action<BuildingFranchise, double, int> on_franchise_gilded_level_event;
	public static event Action<BuildingFranchise, TierType> on_franchise_gilded_tier_event;
	public static event Action<BuildingFranchise, PaletteType, PaletteType> on_franchise_palette_changed_event;

	public BuildingFranchise(BuildingDefinitionFranchise definition) : base(definition)
	{
	}

	#region Properties

	public new BuildingDefinitionFranchise Definition { get { return (BuildingDefinitionFranchise)base.Definition; } }
	public FranchiseType FranchiseType { get { return Definition.FranchiseType; } }

	public int GildedLevel
	{
		get { return SaveSystem.get_int(string.Format(SAVE_KEY_GILDED_LEVEL, Definition.UniqueID), 0); }
		private set { SaveSystem.set_int(string.Format(SAVE_KEY_GILDED_LEVEL, Definition.UniqueID), value); }
	}

	public bool IsMaxedGilded
	{
		get
		{
			var tiers = Definition.TiersGoldEmpire;
			// With no tiers defined, gilding counts as maxed; otherwise the last tier's level is
			// the cap.
			return tiers == null || tiers.Length == 0 || GildedLevel >= tiers[tiers.Length - 1].Level;
		}
	}

	public PaletteType ActivePalette
	{
		get { return SaveSystem.get_enum(string.Format(SAVE_KEY_ACTIVE_PALETTE, Definition.UniqueID), PaletteType.Default); }
		set
		{
			// The previous value is read before saving, so the event fires only on a real change
			// and reports both values.
			var palette_previous = ActivePalette;
			SaveSystem.set_enum(string.Format(SAVE_KEY_ACTIVE_PALETTE, Definition.UniqueID), value);
			if (palette_previous != value && on_franchise_palette_changed_event != null)
			{
				on_franchise_palette_changed_event(this, palette_previous, value);
			}
		}
	}

	public TierType GildedTier { get { return Definition.get_gilded_tier(GildedLevel); } }

	#endregion

	#region Methods

	/// <summary>
	/// The income per second: the building's income times the lineage's income multiplier, prestige
	/// bonus, perks, gilding and, as asked, the advisors and the timed boosts.
	/// </summary>
	public double get_income_per_second(bool is_affected_by_advisors, bool is_affected_by_timed_bonus)
	{
		if (!IsPurchased)
		{
			return 0d;
		}

		LineageType lineage_type = LineageType;
		double income = Income;
		// An amount below 1, including none held, leaves income unchanged rather than shrinking it
		// or zeroing it.
		income *= Math.Max(1d, PlayerResourceManager.get_amount(KingdomManager.INCOME_MULTIPLIER[lineage_type]));
		income *= 1d + PlayerManager.get_prestige_income_bonus(lineage_type);
		// Each gilded level adds one IncomeCoefficient share: at level 4 with a coefficient of
		// 0.5, income is multiplied by 3.
		income *= 1d + GildedLevel * GoldEmpireManager.IncomeCoefficient;

		double perk = PerkManager.get_total_value(PerkType.Income, lineage_type);
		// A perk total of 0 means no perk applies, so it is skipped rather than zeroing income.
		if (perk > 0d)
		{
			income *= perk;
		}
		if (is_affected_by_advisors)
		{
			income *= AdvisorManager.get_total_value(PerkType.Income, lineage_type, KingdomType, Definition, GildedTier);
		}
		if (is_affected_by_timed_bonus)
		{
			income *= BuildingManager.get_timed_coefficient(lineage_type);
		}
		return Math.Min(income, Main.MAX_VALUE);
	}

	/// <summary>
	/// Gilds one more level for gold empire currency, raising the gilded level event and, when a new
	/// tier is reached, the tier event.
	/// </summary>
	public bool upgrade_gilded()
	{
		if (!IsPurchased || IsMaxedGilded)
		{
			return false;
		}

		double cost = Definition.get_gilded_upgrade_cost(GildedLevel + 1);
		if (!PlayerResourceManager.remove_amount(PlayerResourceType.CurrencyGoldEmpire, cost, PlayerResourceSource.GoldEmpire))
		{
			return false;
		}

		// The tier is read before the increment so that crossing a tier threshold can be detected
		// afterwards.
		TierType tier_previous = GildedTier;
		GildedLevel++;

		if (on_franchise_gilded_level_event != null)
		{
			on_franchise_gilded_level_event(this, cost, GildedLevel);
		}
		if (GildedTier != tier_previous && on_franchise_gilded_tier_event != null)
		{
			on_franchise_gilded_tier_event(this, GildedTier);
		}
		return true;
	}

	#endregion
}
