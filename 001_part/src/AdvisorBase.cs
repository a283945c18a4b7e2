using System;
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

	#region Properties
	public override string UniqueID    { get { return m_unique_id; } }
	public override string DisplayName { get { return m_display_name; } }
	public override int SortWeight
	{
		get { return m_weight; }
		set {}
	}

	public string            DisplayNameSimplified { get { return get_display_name_simplified(DisplayName); } }
	public AdvisorRarity     Rarity                { get { return m_rarity; } }
	public LineageType       LineageType           { get { return m_lineage_type; } }
	public FestivalType      FestivalType          { get { return m_festival_type; } }
	public AdvisorUnlockType UnlockType            { get { return m_unlock_type; } }
	public ResourceID        PortraitID            { get { return m_portrait_id; } }
	public bool              IsDebugOnly           { get { return m_is_debug_only; } }
	public bool              IsGacha               { get { return m_unlock_type == AdvisorUnlockType.Gacha || (m_festival_type != FestivalType.Invalid && m_unlock_type == AdvisorManager.get_unlock_type(m_festival_type, true)); } }
	public bool              IsTutorial            { get { return m_unlock_type == AdvisorUnlockType.Tutorial; } }
	public int               Weight                { get; private set; }

	public LineageType ActiveLineage     { get; private set; }
	public int         CurrentCount      { get; private set; }
	public int         CurrentCountGacha { get; private set; }
	public int         CurrentCountShop  { get; private set; }
	public double      SecondsActivated  { get; private set; }
	public double?     TimeUnlocked      { get; private set; }

	public bool  IsUnlocked              { get { return CurrentCount > 0; } }
	public bool  IsMaxLevel              { get { return Level >= AdvisorManager.AdvisorMaxLevel; } }
	public int   Level                   { get { return AdvisorManager.get_level(m_unlock_type, CurrentCount); } }
	public int   LevelGacha              { get { return AdvisorManager.get_level(m_unlock_type, CurrentCountGacha); } }
	public int   LevelShop               { get { return AdvisorManager.get_level(m_unlock_type, CurrentCountShop); } }
	public int   LevelRequirementCurrent { get { return AdvisorManager.get_level_requirement(Level); } }
	public int   LevelRequirementNext    { get { return AdvisorManager.get_level_requirement(Level + 1); } }
	public float LevelProgress           { get { throw new NotImplementedException(); } }
	#endregion

	#region Static Methods
	public static int compare(AdvisorBase x, AdvisorBase y, AdvisorSortType sort_type, PerkType perk_type = PerkType.Invalid, bool is_rarity_first = false)
	{
		throw new NotImplementedException();
	}

	public static string get_display_name_simplified(string display_name)
	{
		throw new NotImplementedException();
	}
	#endregion

	#region Methods
	public void setup()
	{
		throw new NotImplementedException();
	}

	public void cache_weight()
	{
		throw new NotImplementedException();
	}

	public bool has_perk_type(PerkType perk_type)
	{
		throw new NotImplementedException();
	}

	public double get_total_value(PerkType perk_type, LineageType lineage_type, KingdomType kingdom_type, BuildingDefinitionFranchise franchise_definition, TierType tier_type)
	{
		throw new NotImplementedException();
	}

	public void increment_count(int count, AdvisorSource source)
	{
		throw new NotImplementedException();
	}

	public void on_activate(LineageType lineage_type)
	{
		throw new NotImplementedException();
	}

	public void on_deactivate(bool is_tracked)
	{
		throw new NotImplementedException();
	}
	#endregion
}
