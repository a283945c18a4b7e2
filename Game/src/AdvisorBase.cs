/*
 * Pairs an advisor's serialized definition with per-player state that setup loads from save keys:
 * total, gacha and shop counts, seconds spent active and unlock time. increment_count writes
 * counts back and raises the count-changed event, on_activate and on_deactivate time each stay in
 * a lineage slot, cache_weight sets the gacha draw weight and compare orders advisors. Levels come
 * from AdvisorManager, given the unlock type and a count, so setup must run before any level or
 * count is read.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AdvisorBase : DefinitionBase, IWeightedObject
{
	// SAVE KEYS.
	private const string SAVE_KEY_COUNT             = "AdvisorBase::{0}::Count";
	private const string SAVE_KEY_COUNT_GACHA       = "AdvisorBase::{0}::CountGacha";
	private const string SAVE_KEY_COUNT_SHOP        = "AdvisorBase::{0}::CountShop";
	private const string SAVE_KEY_SECONDS_ACTIVATED = "AdvisorBase::{0}::SecondsActivated";
	private const string SAVE_KEY_TIME_UNLOCKED     = "AdvisorBase::{0}::TimeUnlocked";

	// EVENTS.
	public static event Action<AdvisorBase, bool, bool, AdvisorSource> on_advisor_count_changed_event;

	// DATA.
	[SerializeField] private string            m_unique_id     = null;
	[SerializeField] private string            m_display_name  = null;
	[SerializeField] private AdvisorRarity     m_rarity        = AdvisorRarity.OneStar;
	[SerializeField] private LineageType       m_lineage_type  = LineageType.Invalid;
	[SerializeField] private FestivalType      m_festival_type = FestivalType.Invalid;
	[SerializeField] private AdvisorUnlockType m_unlock_type   = AdvisorUnlockType.Invalid;
	[SerializeField] private ResourceID        m_portrait_id   = null;
	[SerializeField] private int               m_weight        = 0;
	[SerializeField] private bool              m_is_debug_only = false;
	[SerializeField] private List<PerkAdvisor> m_perks         = new List<PerkAdvisor>();

	/// <summary>
	/// Set on activation and read only on deactivation; it is not saved, and setup clears
	/// ActiveLineage, so a stay open at shutdown adds nothing.
	/// </summary>
	private double m_time_activated = 0;

	#region Properties
	public override string UniqueID    { get { return m_unique_id; } }
	public override string DisplayName { get { return m_display_name; } }
	/// <summary>
	/// Sort weight follows rarity; the empty setter drops any assigned value.
	/// </summary>
	public override int SortWeight
	{
		get { return (int)m_rarity; }
		set {}
	}

	public string            DisplayNameSimplified { get { return get_display_name_simplified(DisplayName); } }
	public AdvisorRarity     Rarity                { get { return m_rarity; } }
	public LineageType       LineageType           { get { return m_lineage_type; } }
	public FestivalType      FestivalType          { get { return m_festival_type; } }
	public AdvisorUnlockType UnlockType            { get { return m_unlock_type; } }
	/// <summary>
	/// Falls back to the rarity's default portrait when none is set or its path is empty.
	/// </summary>
	public ResourceID        PortraitID            { get { return m_portrait_id != null && !string.IsNullOrEmpty(m_portrait_id.Path) ? m_portrait_id : AdvisorManager.get_default_portrait(m_rarity); } }
	public List<PerkAdvisor> Perks                 { get { return m_perks; } }
	public bool              IsDebugOnly           { get { return m_is_debug_only; } }
	/// <summary>
	/// A festival advisor also counts as gacha when its unlock type equals the one AdvisorManager
	/// gives for its festival with true passed.
	/// </summary>
	public bool              IsGacha               { get { return m_unlock_type == AdvisorUnlockType.Gacha || (m_festival_type != FestivalType.Invalid && m_unlock_type == AdvisorManager.get_unlock_type(m_festival_type, true)); } }
	public bool              IsTutorial            { get { return m_unlock_type == AdvisorUnlockType.Tutorial; } }
	/// <summary>
	/// 0 until cache_weight runs, and 0 afterwards for any advisor the gacha cannot draw; otherwise
	/// the serialized m_weight.
	/// </summary>
	public int               Weight                { get; private set; }

	public LineageType ActiveLineage     { get; private set; }
	/// <summary>
	/// Auto-properties hold 0 until setup loads the saved counts.
	/// </summary>
	public int         CurrentCount      { get; private set; }
	public int         CurrentCountGacha { get; private set; }
	public int         CurrentCountShop  { get; private set; }
	public double      SecondsActivated  { get; private set; }
	/// <summary>
	/// Null, rather than 0, when the unlock time key was never written, so a missing time is not
	/// read as time 0.
	/// </summary>
	public double?     TimeUnlocked      { get; private set; }

	public bool  IsUnlocked              { get { return CurrentCount > 0; } }
	public bool  IsMaxLevel              { get { return Level >= AdvisorManager.AdvisorMaxLevel; } }
	public int   Level                   { get { return AdvisorManager.get_level(m_unlock_type, CurrentCount); } }
	/// <summary>
	/// Gacha and shop counts go through the same level curve as the total, showing the level each
	/// source alone would reach.
	/// </summary>
	public int   LevelGacha              { get { return AdvisorManager.get_level(m_unlock_type, CurrentCountGacha); } }
	public int   LevelShop               { get { return AdvisorManager.get_level(m_unlock_type, CurrentCountShop); } }
	public int   LevelRequirementCurrent { get { return AdvisorManager.get_level_requirement(Level); } }
	public int   LevelRequirementNext    { get { return AdvisorManager.get_level_requirement(Level + 1); } }
	public float LevelProgress
	{
		get
		{
			// Share of the way from this level's requirement to the next; a maxed advisor is full.
			int range = LevelRequirementNext - LevelRequirementCurrent;
			// With requirements of 10 for this level and 25 for the next and 16 owned, range is 15
			// and progress is (16 − 10) / 15 = 0.4; a range of 0 or less returns 1 rather than
			// divide by it.
			return (IsMaxLevel || range <= 0) ? 1f : Mathf.Clamp01((float)(CurrentCount - LevelRequirementCurrent) / range);
		}
	}
	#endregion

	#region Static Methods
	/// <summary>
	/// Orders by rarity first when asked, then advisors with the perk, then by the sort type (owned
	/// before not owned, or lower rarity first), then by sort weight and id. Nulls go last.
	/// </summary>
	public static int compare(AdvisorBase x, AdvisorBase y, AdvisorSortType sort_type, PerkType perk_type = PerkType.Invalid, bool is_rarity_first = false)
	{
		if (x == null || y == null)
		{
			// A null ranks after any advisor: null against an advisor gives 1 − 0 = 1, the reverse
			// −1, and two nulls 0.
			return (x == null ? 1 : 0) - (y == null ? 1 : 0);
		}
		int result = is_rarity_first ? x.Rarity.CompareTo(y.Rarity) : 0;
		if (result == 0 && perk_type != PerkType.Invalid)
		{
			// The arguments are swapped because false sorts before true; swapping puts advisors
			// with the perk first.
			result = y.has_perk_type(perk_type).CompareTo(x.has_perk_type(perk_type));
		}
		if (result == 0)
		{
			switch (sort_type)
			{
			// Swapped the same way, so owned advisors come before unowned ones.
			case AdvisorSortType.Owned:  result = y.IsUnlocked.CompareTo(x.IsUnlocked); break;
			case AdvisorSortType.Rarity: result = x.Rarity.CompareTo(y.Rarity);         break;
			}
		}
		if (result == 0)
		{
			result = x.SortWeight.CompareTo(y.SortWeight);
		}
		// The ordinal id comparison settles every remaining tie, so advisors with distinct ids
		// never compare equal and the order repeats from one sort to the next.
		return result != 0 ? result : string.CompareOrdinal(x.UniqueID, y.UniqueID);
	}

	/// <summary>
	/// The name with only its letters and digits, so that names match whatever their spacing and
	/// punctuation.
	/// </summary>
	public static string get_display_name_simplified(string display_name)
	{
		if (string.IsNullOrEmpty(display_name))
		{
			return string.Empty;
		}
		System.Text.StringBuilder builder = new System.Text.StringBuilder(display_name.Length);
		for (int i = 0; i < display_name.Length; ++i)
		{
			// Letters and digits of any script are kept and case is preserved: "Ace of Coins!"
			// becomes "AceofCoins".
			if (char.IsLetterOrDigit(display_name[i]))
			{
				builder.Append(display_name[i]);
			}
		}
		return builder.ToString();
	}
	#endregion

	#region Methods
	public void setup()
	{
		ActiveLineage     = LineageType.Invalid;
		// Each save key is its pattern with the unique id formatted in.
		CurrentCount      = SaveSystem.get_int(string.Format(SAVE_KEY_COUNT, m_unique_id));
		CurrentCountGacha = SaveSystem.get_int(string.Format(SAVE_KEY_COUNT_GACHA, m_unique_id));
		CurrentCountShop  = SaveSystem.get_int(string.Format(SAVE_KEY_COUNT_SHOP, m_unique_id));
		SecondsActivated  = SaveSystem.get_double(string.Format(SAVE_KEY_SECONDS_ACTIVATED, m_unique_id));
		string key_time_unlocked = string.Format(SAVE_KEY_TIME_UNLOCKED, m_unique_id);
		TimeUnlocked      = SaveSystem.has_key(key_time_unlocked) ? SaveSystem.get_double(key_time_unlocked) : (double?)null;
	}

	/// <summary>
	/// The gacha draws this advisor only while it can be had there: a gacha advisor of an unlocked
	/// lineage (or a global one), of the running festival if it is a festival advisor, not maxed.
	/// </summary>
	public void cache_weight()
	{
		bool is_available = IsGacha && !IsMaxLevel;
		is_available &= m_lineage_type == LineageType.Invalid || KingdomManager.is_lineage_unlocked(m_lineage_type);
		is_available &= m_festival_type == FestivalType.Invalid || (FestivalManager.FeatureState == FeatureState.Active && FestivalManager.ActiveFestival == m_festival_type);
		// Only this method sets Weight, so it must be called again after a lineage unlock, a
		// festival change or reaching max level, or the old weight stays.
		Weight = is_available ? m_weight : 0;
	}

	public bool has_perk_type(PerkType perk_type)
	{
		return m_perks.Exists(x => x.PerkType == perk_type);
	}

	/// <summary>
	/// The advisor's perks of that type that apply to the kingdom, franchise and tier, summed for an
	/// additive perk type and multiplied otherwise.
	/// </summary>
	public double get_total_value(PerkType perk_type, LineageType lineage_type, KingdomType kingdom_type, BuildingDefinitionFranchise franchise_definition, TierType tier_type)
	{
		bool   is_additive = PerkBase.is_additive(perk_type);
		// Additive types start at 0 and add, the others start at 1 and multiply: perks of 1.5 and
		// 2.0 give 3.5 or 3.0, and with no applicable perk the result is 0 or 1.
		double value       = is_additive ? 0 : 1;
		for (int i = 0; i < m_perks.Count; ++i)
		{
			PerkAdvisor perk = m_perks[i];
			if (perk.PerkType != perk_type || !perk.is_applicable(kingdom_type, franchise_definition, tier_type))
			{
				continue;
			}
			value = is_additive ? value + perk.Value : value * perk.Value;
		}
		return value;
	}

	public void increment_count(int count, AdvisorSource source)
	{
		// A zero or negative count does nothing and raises no event, so counts never fall.
		if (count <= 0)
		{
			return;
		}
		// Captured before the count changes, so the event can tell a first unlock and a level
		// change from a plain increment.
		bool is_new_unlock = !IsUnlocked;
		int  old_level     = Level;

		CurrentCount += count;
		SaveSystem.set_int(string.Format(SAVE_KEY_COUNT, m_unique_id), CurrentCount);
		// Every source adds to the total; gacha sources also add to the gacha count and pack or
		// shop to the shop count, while any other source changes the total only, so the two
		// sub-counts can sum to less than CurrentCount.
		switch (source)
		{
		case AdvisorSource.GachaBronze:
		case AdvisorSource.GachaSilver:
		case AdvisorSource.GachaGold:
			CurrentCountGacha += count;
			SaveSystem.set_int(string.Format(SAVE_KEY_COUNT_GACHA, m_unique_id), CurrentCountGacha);
			break;
		case AdvisorSource.Pack:
		case AdvisorSource.Shop:
			CurrentCountShop += count;
			SaveSystem.set_int(string.Format(SAVE_KEY_COUNT_SHOP, m_unique_id), CurrentCountShop);
			break;
		}
		if (is_new_unlock)
		{
			// Only the first unlock stamps the time; later increments leave it unchanged.
			TimeUnlocked = Main.CurrentTime;
			SaveSystem.set_double(string.Format(SAVE_KEY_TIME_UNLOCKED, m_unique_id), Main.CurrentTime);
		}

		if (on_advisor_count_changed_event != null)
		{
			// Raised after all save writes, so listeners read the updated counts and level.
			on_advisor_count_changed_event(this, Level != old_level, is_new_unlock, source);
		}
	}

	public void on_activate(LineageType lineage_type)
	{
		ActiveLineage    = lineage_type;
		// Activating again without a deactivation restarts the timer, and the earlier stay's
		// seconds are never added.
		m_time_activated = Main.CurrentTime;
	}

	/// <summary>
	/// A tracked deactivation adds the time spent in the slot to SecondsActivated.
	/// </summary>
	public void on_deactivate(bool is_tracked)
	{
		// An untracked deactivation, or one with no active lineage, still clears ActiveLineage
		// below but adds no time.
		if (is_tracked && ActiveLineage != LineageType.Invalid)
		{
			// Math.Max stops a clock that went backward from taking time away: activating at 100
			// and deactivating at 90 adds 0.
			SecondsActivated += Math.Max(0, Main.CurrentTime - m_time_activated);
			SaveSystem.set_double(string.Format(SAVE_KEY_SECONDS_ACTIVATED, m_unique_id), SecondsActivated);
		}
		ActiveLineage = LineageType.Invalid;
	}
	#endregion
}
