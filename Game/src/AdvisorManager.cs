using System.Collections.Generic;
using UnityEngine;

// Centralized updating of all advisor bonuses.
public class AdvisorManager : MonoBehaviourSingleton<AdvisorManager>
{
	// CONSTANTS.
	public const int PRESET_COUNT        = 6;
	public const int PRESET_REQUIREMENT  = 30;
	public const int SLOT_COUNT          = 3;

	// SAVE KEYS.
	private const string SAVE_KEY_PRESET_BASE = "AdvisorManager::Preset{0}_{1}_{2}";

	// CLASS VARIABLES.
	public static event System.Action<LineageType, int, AdvisorBase, AdvisorBase> on_advisor_activated_event;
    public static event System.Action on_advisor_passive_bonus_changed_event;
	public static event System.Action<LineageType> on_advisor_preset_activated_event;

	public static AdvisorGacha Gacha { get; private set; }

	public static int AdvisorCountForMaxLevel { get; private set; }
	public static int AdvisorMaxLevel         { get; private set; }

	public static bool HasHadDuplicate { get; private set; }
	public static int  NumAdvisorsUnlocked { get; private set; }
	
	public static List<AdvisorBase> Advisors { get { return s_advisors; } }
	
	public static bool IsPresetsUnlocked  { get { return NumAdvisorsUnlocked >= PRESET_REQUIREMENT || KingdomManager.is_lineage_unlocked(LineageType.Space); } }
	
	private static readonly Dictionary<LineageType, List<PlayerResourceDelta>> PRESET_PRICES = new Dictionary<LineageType, List<PlayerResourceDelta>>()
	{
		{ LineageType.Earth, new List<PlayerResourceDelta>()
		                     {
		                         new PlayerResourceDelta(PlayerResourceType.CurrencyPremium,   0),
		                         new PlayerResourceDelta(PlayerResourceType.CurrencyPremium,   0),
		                         new PlayerResourceDelta(PlayerResourceType.CurrencyPremium,  50),
		                         new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, 100),
		                         new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, 150),
		                         new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, 200),
		                     } },
		{ LineageType.Space, new List<PlayerResourceDelta>()
		                     {
		                         new PlayerResourceDelta(PlayerResourceType.CurrencyPremium,   0),
		                         new PlayerResourceDelta(PlayerResourceType.CurrencyPremium,   0),
		                         new PlayerResourceDelta(PlayerResourceType.CurrencyPremium,  50),
		                         new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, 100),
		                         new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, 150),
		                         new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, 200),
		                     } },
		{ LineageType.Jungle, new List<PlayerResourceDelta>()
		                     {
		                         new PlayerResourceDelta(PlayerResourceType.CurrencyPremium,   0),
		                         new PlayerResourceDelta(PlayerResourceType.CurrencyPremium,   0),
		                         new PlayerResourceDelta(PlayerResourceType.CurrencyPremium,  50),
		                         new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, 100),
		                         new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, 150),
		                         new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, 200),
		                     } },
	};
	private static readonly Dictionary<LineageType, List<string>> SAVE_KEY_ACTIVE_ADVISORS = new Dictionary<LineageType, List<string>>()
	{
		{ LineageType.Earth, new List<string>() { "AdvisorManager::ActiveAdvisorA0", "AdvisorManager::ActiveAdvisorA1", "AdvisorManager::ActiveAdvisorA2" } },
		{ LineageType.Space, new List<string>() { "AdvisorManager::ActiveAdvisorB0", "AdvisorManager::ActiveAdvisorB1", "AdvisorManager::ActiveAdvisorB2" } },
		{ LineageType.Jungle, new List<string>() { "AdvisorManager::ActiveAdvisorC0", "AdvisorManager::ActiveAdvisorC1", "AdvisorManager::ActiveAdvisorC2" } },
	};
	private static readonly Dictionary<LineageType,                  string > SAVE_KEY_PRESET_INDEX = new Dictionary<LineageType, string> 
	{
		{ LineageType.Earth, "AdvisorManager::PresetIndexEarth" },
		{ LineageType.Space, "AdvisorManager::PresetIndexSpace" },
		{ LineageType.Jungle, "AdvisorManager::PresetIndexJungle" },
	};
	private static readonly Dictionary<LineageType,                  string > SAVE_KEY_PRESET_LEVEL = new Dictionary<LineageType, string> 
	{
		{ LineageType.Earth, "AdvisorManager::PresetLevelEarth" },
		{ LineageType.Space, "AdvisorManager::PresetLevelSpace" },
		{ LineageType.Jungle, "AdvisorManager::PresetLevelJungle" },
	};
	private static readonly Dictionary<LineageType, List<List<string>>> SAVE_KEY_PRESETS         = new Dictionary<LineageType, List<List<string>>>
	{
		{ LineageType.Earth,  new List<List<string>>(PRESET_COUNT) },
		{ LineageType.Space,  new List<List<string>>(PRESET_COUNT) },
		{ LineageType.Jungle, new List<List<string>>(PRESET_COUNT) },
	};

	// ADVISORS.
	private static Dictionary<LineageType, AdvisorBase[]>       s_active_advisors            = new Dictionary<LineageType, AdvisorBase[]>(3);
	private static Dictionary<LineageType, List<AdvisorBase>>   s_lineage_advisors           = new Dictionary<LineageType, List<AdvisorBase>>(3);	// Advisors for each lineage.
	private static Dictionary<LineageType, List<AdvisorBase>>   s_lineage_and_global_advisors= new Dictionary<LineageType, List<AdvisorBase>>(3);	// Advisors for each lineage that include the global advisors.

	// DATA.
	[SerializeField] private List<double>                     m_level_passive_bonus  = null;	// Per level passive bonus.
	[SerializeField] private List<int>                        m_level_requirements   = null;	// Progression requirements to the next level.
	[SerializeField] private List<AdvisorDefinitionLineage>   m_advisor_definitions  = null;
	[SerializeField] private List<ResourceID>                 m_default_portraits    = null;

	// INDEXING.
	private static Dictionary<LineageType, double>     s_passive_income_bonus = new Dictionary<LineageType, double>(2);
	private static Dictionary<string, AdvisorBase>     s_advisor_map          = null;
	private static List<AdvisorBase>                   s_advisors             = null;
	
	public static void setup()
	{
		// Setup preset data keys.
		foreach(KeyValuePair<LineageType, List<List<string>>> lineage_data_pair in SAVE_KEY_PRESETS)
		{
			for(int i=0;i<PRESET_COUNT;++i)
			{
				List<string> presets = new List<string>(SLOT_COUNT);
				for(int j=0;j<SLOT_COUNT;++j)
				{
					string key = string.Format(SAVE_KEY_PRESET_BASE, EnumCache.LINEAGE_TYPE[lineage_data_pair.Key], i, j);
					presets.Add(key);
				}
				lineage_data_pair.Value.Add(presets);
			}
		}

		// Setup advisors.
		List<int> requirements = MonoBehaviourSingleton<AdvisorManager>.Data.m_level_requirements;
		// Each entry in the requirements list is a level, and index 0 stands for "not owned", so
		// the top level is Count-1.
		AdvisorMaxLevel = requirements.Count - 1;
		AdvisorCountForMaxLevel = 0;
		for(int i=0;i<requirements.Count;++i)
		{
			// This is the sum of every requirement entry. If the entries are already cumulative,
			// this total is larger than the last threshold.
			AdvisorCountForMaxLevel += requirements[i];
		}
		for(int i=0,imax=s_advisors.Count;i<imax;++i)
		{
			s_advisors[i].setup();
		}

		// Remove debug only advisors if we're doing a release build.
		if(DebugManager.IsReleaseBuild)
		{
			// Debug-only advisors the player already owns are kept, so their saved state is still
			// valid. All three lists are filtered in the same way so that they stay consistent.
			s_advisors.RemoveAll(x => (x.IsDebugOnly && !x.IsUnlocked));
			foreach(KeyValuePair<LineageType, List<AdvisorBase>> pair in s_lineage_advisors)
			{
				pair.Value.RemoveAll(x => (x.IsDebugOnly && !x.IsUnlocked));
			}
			foreach (KeyValuePair<LineageType, List<AdvisorBase>> pair in s_lineage_and_global_advisors)
			{
				pair.Value.RemoveAll(x => (x.IsDebugOnly && !x.IsUnlocked));
			}
		}

		// Setup advisor map.
		int advisor_count = s_advisors.Count;
		// The map is built after the release-build filtering, so get_advisor cannot return a
		// removed debug advisor. A duplicate UniqueID overwrites the earlier entry.
		s_advisor_map = new Dictionary<string, AdvisorBase>(advisor_count);
		for(int i=0;i<advisor_count;++i)
		{
			AdvisorBase advisor = s_advisors[i];
			s_advisor_map[advisor.UniqueID] = advisor;
		}

		// Setup bonus related variables.
		for(int i=0,imax=EnumList.LINEAGE_TYPE.Length;i<imax;++i)
		{
			LineageType type = EnumList.LINEAGE_TYPE[i];
			// s_active_advisors must exist for every lineage, including Invalid, before
			// load_active_advisors runs, because that method and is_active index into it directly.
			s_active_advisors[type] = new AdvisorBase[SLOT_COUNT];
			s_passive_income_bonus[type] = 0;
		}
		
		// Setup active advisors.
		load_active_advisors();
		
		// Track stats.
		for(int i=0,imax=EnumList.LINEAGE_TYPE.Length;i<imax;++i)
		{
			LineageType		 type    = EnumList.LINEAGE_TYPE[i];
			List<AdvisorBase> list    = get_advisors(type, false);
			int              count   = 0;
			for(int j=0,jmax=list.Count;j<jmax;++j)
			{
				AdvisorBase advisor = list[j];
				if(advisor.IsUnlocked)
				{
					++count;
				}
			}
			Statistics.patch_num_advisors(type, count);
		}

		// Setup misc.
		Gacha = new AdvisorGacha();
		HasHadDuplicate        = has_had_duplicate();
		NumAdvisorsUnlocked    = get_num_advisors_unlocked();
		// This must run after load_active_advisors, because the bonus depends on the active
		// advisors' perks.
		update_passive_income_bonus();
	}

	/// <summary>
	/// Retrieves the advisor unlock type depending on whether
	/// it's a gacha unlock or a stamp part.
	/// </summary>
	/// <returns>The unlock type.</returns>
	/// <param name="festival_type">Festival type.</param>
	/// <param name="is_gacha">If set to <c>true</c> is gacha.</param>
	public static AdvisorUnlockType get_unlock_type(FestivalType festival_type, bool is_gacha)
	{
		switch(festival_type)
		{
		case FestivalType.CapitalistHill: return is_gacha ? AdvisorUnlockType.FestivalCapitalistHillGacha:AdvisorUnlockType.FestivalCapitalistHill;
		case FestivalType.Christmas:      return is_gacha ? AdvisorUnlockType.FestivalChristmasGacha:      AdvisorUnlockType.FestivalChristmas;
		case FestivalType.Easter:         return is_gacha ? AdvisorUnlockType.FestivalEasterGacha:         AdvisorUnlockType.FestivalEaster;
		case FestivalType.FathersDay:     return is_gacha ? AdvisorUnlockType.FestivalFathersDayGacha:     AdvisorUnlockType.FestivalFathersDay;
		case FestivalType.Halloween:      return is_gacha ? AdvisorUnlockType.FestivalHalloweenGacha:      AdvisorUnlockType.FestivalHalloween;
		case FestivalType.MotoCity:       return is_gacha ? AdvisorUnlockType.FestivalMotoCityGacha:      AdvisorUnlockType.FestivalMotoCity;
		case FestivalType.Spring:         return is_gacha ? AdvisorUnlockType.FestivalSpringGacha:         AdvisorUnlockType.FestivalSpring;
		case FestivalType.StPatricks:     return is_gacha ? AdvisorUnlockType.FestivalStPatricksGacha:     AdvisorUnlockType.FestivalStPatricks;
		case FestivalType.Summer:         return is_gacha ? AdvisorUnlockType.FestivalSummerGacha:        AdvisorUnlockType.FestivalSummer;
		case FestivalType.SuperBowl:      return is_gacha ? AdvisorUnlockType.FestivalSuperBowlGacha:      AdvisorUnlockType.FestivalSuperBowl;
		case FestivalType.Thanksgiving:   return is_gacha ? AdvisorUnlockType.FestivalThanksgivingGacha:   AdvisorUnlockType.FestivalThanksgiving;
		case FestivalType.Valentines:     return is_gacha ? AdvisorUnlockType.FestivalValentinesGacha:     AdvisorUnlockType.FestivalValentines;
		}
		return AdvisorUnlockType.Invalid;
	}

	/// <summary>
	/// Gets the default portrait.
	/// </summary>
	/// <returns>The default portrait.</returns>
	/// <param name="rarity">Rarity.</param>
	public static ResourceID get_default_portrait(AdvisorRarity rarity)
	{
		return MonoBehaviourSingleton<AdvisorManager>.Data.m_default_portraits.value_or_default((int)rarity);
	}

	/// <summary>
	/// Gets the level bonus.
	/// </summary>
	/// <returns>The level bonus.</returns>
	/// <param name="level">Level.</param>
	public static double get_level_bonus(int level)
	{
		List<double> requirements = MonoBehaviourSingleton<AdvisorManager>.Data.m_level_passive_bonus;
		if(requirements.is_index_valid(level))
		{
			return requirements[level];
		}
		return 0;
	}
	
	/// <summary>
	/// Gets the level requirement.
	/// </summary>
	/// <returns>The level requirement.</returns>
	/// <param name="level">Level.</param>
	public static int get_level_requirement(int level)
	{
		List<int> requirements = MonoBehaviourSingleton<AdvisorManager>.Data.m_level_requirements;
		if(requirements.is_index_valid(level))
		{
			return requirements[level];
		}
		return 0;
	}
	
	/// <summary>
	/// Gets the level based on the progress count.
	/// </summary>
	/// <returns>The level.</returns>
	/// <param name="advisor_unlock_type">Advisor unlock type.</param>
	/// <param name="count">Count.</param>
	public static int get_level(AdvisorUnlockType advisor_unlock_type, int count)
	{
		if(count == 0)
		{
			return 0;
		}
		if(count == 1)
		{
			return 1;
		}
		int level = 0;
		List<int> requirements = MonoBehaviourSingleton<AdvisorManager>.Data.m_level_requirements;
		for(int i=1,imax=requirements.Count;i<imax;++i)
		{
			// The requirements are cumulative thresholds and must be ascending. The loop stops at
			// the first threshold not reached. For example, with thresholds [0,1,3,6] a count of 4
			// gives level 2. Counts 0 and 1 return early, so index 0 is never compared.
			if(count >= requirements[i])
			{
				level = i;
			}
			else
			{
				break; // Don't need a continue.
			}
		}
		return level;
	}
	
	/// <summary>
	/// Get all advisors.
	/// </summary>
	/// <returns>The advisors.</returns>
	/// <param name="lineage_type">Lineage type.</param>
	/// <param name="include_global">If set to <c>true</c> include global.</param>
	public static List<AdvisorBase> get_advisors(LineageType lineage_type, bool include_global)
	{
		if(lineage_type == LineageType.Invalid)
		{
			// Invalid maps to the global advisors list, and include_global has no effect for it.
			return s_lineage_advisors[LineageType.Invalid];
		}
		return (include_global) ? s_lineage_and_global_advisors[lineage_type] : s_lineage_advisors[lineage_type];
	}
	
	/// <summary>
	/// Gets the advisors that are not being used for a particular perk.
	/// </summary>
	/// <returns>The inactive advisors.</returns>
	/// <param name="lineage_type">Lineage type.</param>
	/// <param name="perk_type">Perk type.</param>
	/// <param name="include_global">If set to <c>true</c> inclue global.</param>
	public static List<AdvisorBase> get_inactive_advisors(LineageType lineage_type, PerkType perk_type, bool include_global)
	{
		List<AdvisorBase> inactive_advisors = new List<AdvisorBase>(SLOT_COUNT);
		List<AdvisorBase> advisors = get_advisors(lineage_type, include_global);
		for(int i=0,imax=advisors.Count;i<imax;++i)
		{
			AdvisorBase advisor = advisors[i];
			if(advisor.has_perk_type(perk_type) && advisor.IsUnlocked && !is_active(advisor, lineage_type))
			{
				inactive_advisors.Add(advisor);
			}
		}
		return inactive_advisors;
	}
	
	/// <summary>
	/// Gets the first slot index where the advisor in the slot either
	/// doesn't or can't be used by a particular perk.
	/// </summary>
	/// <returns>The inactive index.</returns>
	/// <param name="lineage_type">Lineage type.</param>
	/// <param name="perk_type">Perk type.</param>
	public static int get_inactive_index(LineageType lineage_type, PerkType perk_type)
	{
		for(int i=0;i<s_active_advisors[lineage_type].Length;++i)
		{
			AdvisorBase advisor = s_active_advisors[lineage_type][i];
			if(advisor == null || !advisor.has_perk_type(perk_type))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Get an advisor.
	/// </summary>
	/// <returns>The advisor.</returns>
	/// <param name="unique_id">Unique identifier.</param>
	public static AdvisorBase get_advisor(string unique_id)
	{
		if(string.IsNullOrEmpty(unique_id))
		{
			return null;
		}
		AdvisorBase advisor = null;
		if(!s_advisor_map.TryGetValue(unique_id, out advisor))
		{
		}
		return advisor;
	}

	/// <summary>
	/// Gets the advisor in that slot.
	/// </summary>
	/// <returns>The active advisor.</returns>
	/// <param name="lineage_type">Lineage type.</param>
	/// <param name="slot">Slot.</param>
	public static AdvisorBase get_active_advisor(LineageType lineage_type, int slot)
	{
		if(lineage_type == LineageType.Invalid || !s_active_advisors[lineage_type].is_index_valid(slot))
		{
			return null;
		}
		return s_active_advisors[lineage_type][slot];
	}
	
	/// <summary>
	/// Gets the number of advisors this lineage is using.
	/// </summary>
	/// <returns>The number advisors.</returns>
	/// <param name="lineage_type">Lineage type.</param>
	public static int get_num_active_advisors(LineageType lineage_type)
	{
		if(lineage_type == LineageType.Invalid)
		{
			return 0;
		}
		int count = 0;
		for(int i=0,imax=s_active_advisors[lineage_type].Length;i<imax;++i)
		{
			count += (s_active_advisors[lineage_type][i] != null) ? 1:0;
		}
		return count;
	}
	
	/// <summary>
	/// Gets the number of advisors being used for a perk type.
	/// </summary>
	/// <returns>The number advisors.</returns>
	/// <param name="perk_type">Perk type.</param>
	public static int get_num_active_advisors(PerkType perk_type)
	{
		if(perk_type == PerkType.Invalid)
		{
			return 0;
		}
		int num_active_advisors = 0;
		foreach(KeyValuePair<LineageType, AdvisorBase[]> pair in s_active_advisors)
		{
			AdvisorBase[] advisors = pair.Value;
			for(int i=0;i<advisors.Length;++i)
			{
				if(advisors[i] != null && advisors[i].has_perk_type(perk_type))
				{
					++num_active_advisors;
				}
			}
		}
		return num_active_advisors;
	}
	
	/// <summary>
	/// Get the number advisors unlocked.
	/// </summary>
	/// <param name="lineage_type">Lineage type.</param>
	/// <param name="global_advisor">If set to <c>true</c> global advisor.</param>
	/// <param name="num_owned">Number owned.</param>
	/// <param name="num_total">Number total.</param>
	public static void get_num_advisors_unlocked(LineageType lineage_type, bool include_global, out int num_owned, out int num_total)
	{
		num_owned = 0;
		num_total = 0;
		if(lineage_type == LineageType.Invalid)
		{
			return;
		}
		List<AdvisorBase> advisors = get_advisors(lineage_type, include_global);
		num_total = advisors.Count;
		for(int i=0;i<num_total;++i)
		{
			num_owned += advisors[i].IsUnlocked ? 1:0;
		}
	}

	/// <summary>
	/// Gets the number advisors unlocked.
	/// </summary>
	/// <param name="festival_type">Festival type.</param>
	/// <param name="is_gacha">If set to <c>true</c> is gacha.</param>
	/// <param name="num_owned">Number owned.</param>
	/// <param name="num_total">Number total.</param>
	public static void get_num_advisors_unlocked(FestivalType festival_type, bool is_gacha, out int num_owned, out int num_total)
	{
		num_owned = 0;
		num_total = 0;
		get_num_advisors_unlocked(get_unlock_type(festival_type, is_gacha), out num_owned, out num_total);
	}
	
	/// <summary>
	/// Gets the number advisors unlocked.
	/// </summary>
	/// <param name="unlock_type">Unlock type.</param>
	/// <param name="num_owned">Number owned.</param>
	/// <param name="num_total">Number total.</param>
	public static void get_num_advisors_unlocked(AdvisorUnlockType unlock_type, out int num_owned, out int num_total)
	{
		num_owned = 0;
		num_total = 0;
		if(unlock_type == AdvisorUnlockType.Invalid)
		{
			return;
		}
		for(int i=0,imax=s_advisors.Count;i<imax;++i)
		{
			AdvisorBase advisor = s_advisors[i];
			if(advisor.UnlockType == unlock_type)
			{
				num_owned += advisor.IsUnlocked ? 1:0;
				++num_total;
			}
		}
	}
	
	/// <summary>
	/// Gets the percentage of advisors owned.
	/// </summary>
	/// <returns>The percent owned.</returns>
	/// <param name="lineage_type">Lineage type.</param>
	/// <param name="rarity_min">Rarity minimum.</param>
	/// <param name="rarity_max">Rarity max.</param>
	/// <param name="include_global">If set to <c>true</c> include global.</param>
	public static float get_percent_owned(LineageType lineage_type, AdvisorRarity rarity_min, AdvisorRarity rarity_max, bool include_global)
	{
		List<AdvisorBase> advisors = get_advisors(lineage_type, include_global);
		int num_owned  = 0;
		int num_total  = 0;
		for(int i=0,imax=advisors.Count;i<imax;++i)
		{
			AdvisorBase advisor = advisors[i];
			if(advisor.Rarity >= rarity_min && advisor.Rarity <= rarity_max)
			{
				num_owned += advisor.IsUnlocked ? 1:0;
				++num_total;
			}
		}
		return (num_total > 0) ? (float)num_owned/(float)num_total:0;
	}
	
	/// <summary>
	/// Gets the preset index.
	/// </summary>
	/// <returns>The preset index.</returns>
	/// <param name="lineage_type">Lineage type.</param>
	public static int get_preset_index(LineageType lineage_type)
	{
		if(lineage_type == LineageType.Invalid)
		{
			return -1;
		}
		return SaveSystem.get_int(SAVE_KEY_PRESET_INDEX[lineage_type]);
	}

	/// <summary>
	/// Gets the preset level.
	/// </summary>
	/// <returns>The preset level.</returns>
	/// <param name="lineage_type">Lineage type.</param>
	public static int get_preset_level(LineageType lineage_type)
	{
		if(lineage_type == LineageType.Invalid)
		{
			return -1;
		}
		return SaveSystem.get_int(SAVE_KEY_PRESET_LEVEL[lineage_type], IsPresetsUnlocked ? 1:0);
	}
	
	/// <summary>
	/// Gets the price for the preset.
	/// </summary>
	/// <returns>The preset price.</returns>
	/// <param name="lineage_type">Lineage type.</param>
	/// <param name="level">Level.</param>
	public static PlayerResourceDelta get_preset_price(LineageType lineage_type, int level)
	{
		PlayerResourceDelta default_price = PRESET_PRICES[LineageType.Earth][0];
		if(lineage_type == LineageType.Invalid)
		{
			return default_price;
		}
		
		List<PlayerResourceDelta> prices = null;
		if(!PRESET_PRICES.TryGetValue(lineage_type, out prices))
		{
			return default_price;
		}
		
		// A level outside 0 to 5 falls back to the first Earth price.
		return prices.value_or_default(level) ?? default_price;
	}

	/// <summary>
	/// Determines whether every advisor is maxed.
	/// </summary>
	/// <returns><c>true</c> if this instance is every advisor maxed; otherwise, <c>false</c>.</returns>
	/// <param name="player_resource_type">Player resource type.</param>
	public static bool is_every_advisor_maxed(PlayerResourceType player_resource_type)
	{
		switch(player_resource_type)
		{
		case PlayerResourceType.TokenGachaBronze:
		case PlayerResourceType.TokenGachaSilver:
			return is_every_advisor_maxed(AdvisorRarity.ThreeStar, AdvisorRarity.FiveStar);
		case PlayerResourceType.TokenGachaGold:
			return is_every_advisor_maxed(AdvisorRarity.ThreeStar, AdvisorRarity.FiveStar);
		}
		return false;
	}

	/// <summary>
	/// Determines whether every advisor is maxed.
	/// </summary>
	/// <returns><c>true</c> if this instance is every advisor maxed; otherwise, <c>false</c>.</returns>
	/// <param name="tier_type">Tier type.</param>
	public static bool is_every_advisor_maxed(TierType tier_type)
	{
		switch(tier_type)
		{
		case TierType.Bronze:
		case TierType.Silver:
			return is_every_advisor_maxed(AdvisorRarity.ThreeStar, AdvisorRarity.FiveStar);
		case TierType.Gold:
			return is_every_advisor_maxed(AdvisorRarity.ThreeStar, AdvisorRarity.FiveStar);
		}
		return false;
	}
	
	/// <summary>
	/// Determines whether every advisor is maxed.
	/// </summary>
	/// <returns><c>true</c> if this instance is every advisor maxed; otherwise, <c>false</c>.</returns>
	/// <param name="rarity_min">Rarity minimum.</param>
	/// <param name="rarity_max">Rarity max.</param>
	public static bool is_every_advisor_maxed(AdvisorRarity rarity_min, AdvisorRarity rarity_max)
	{
		for(int j=0,jmax=s_advisors.Count;j<jmax;++j)
		{
			AdvisorBase advisor = s_advisors[j];
			if(advisor.Rarity >= rarity_min && advisor.Rarity <= rarity_max && !advisor.IsMaxLevel)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Determines whether an advisor is active.
	/// </summary>
	/// <returns><c>true</c> if this instance is active the specified advisor; otherwise, <c>false</c>.</returns>
	/// <param name="advisor">Advisor.</param>
	public static bool is_active(AdvisorBase advisor)
	{
		if(advisor == null)
		{
			return false;
		}
		for(int i=0,imax=EnumList.LINEAGE_TYPE.Length;i<imax;++i)
		{
			LineageType    lineage_type    = EnumList.LINEAGE_TYPE[i];
			AdvisorBase[] advisors = s_active_advisors[lineage_type];
			for(int j=0,jmax=advisors.Length;j<jmax;++j)
			{
				if(advisor != advisors[j])
				{
					continue;
				}
				
				// Ensure the lineage is correct.
				if(advisor.ActiveLineage == lineage_type)
				{
					return true;
				}
				deactivate_advisor(advisor);
			}
		}
		return false;
	}

	/// <summary>
	/// Determines whether an advisor is active.
	/// </summary>
	/// <returns><c>true</c> if this instance is active the specified advisor lineage_type; otherwise, <c>false</c>.</returns>
	/// <param name="advisor">Advisor.</param>
	/// <param name="lineage_type">Lineage type.</param>
	public static bool is_active(AdvisorBase advisor, LineageType lineage_type)
	{
		if(advisor == null)
		{
			return false;
		}
		AdvisorBase[] advisors = s_active_advisors[lineage_type];
		for(int i=0;i<advisors.Length;++i)
		{
			if(advisor == advisors[i])
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Activates an advisor at a given lineage type and slot.
	/// </summary>
	/// <param name="lineage_type">Lineage type.</param>
	/// <param name="slot">Slot.</param>
	/// <param name="advisor">Advisor.</param>
	/// <param name="is_bulk_activation">If set to <c>true</c> is bulk activation.</param>
	public static void activate_advisor(LineageType lineage_type, int slot, AdvisorBase advisor, bool is_bulk_activation = false)
	{
		if(lineage_type == LineageType.Invalid)
		{
			return;
		}
		if(!s_active_advisors[lineage_type].is_index_valid(slot))
		{
			return;
		}
		if(advisor != null && !advisor.IsUnlocked)
		{
			return;
		}
		if(advisor != null && advisor.LineageType != LineageType.Invalid && advisor.LineageType != lineage_type)
		{
			return;
		}
		// is_active also clears an advisor found in a slot of a lineage other than its
		// ActiveLineage, so this check can change state. A null advisor passes it and empties the
		// slot.
		if(is_active(advisor))
		{
			return;
		}

		// Deactivate any advisor in the slot we want to use.
		AdvisorBase deactivated_advisor = s_active_advisors[lineage_type][slot];
		if(deactivated_advisor != null)
		{
			s_active_advisors[lineage_type][slot] = null;
			deactivated_advisor.on_deactivate(true);
		}

		// Activate.
		if(advisor != null)
		{
			advisor.on_activate(lineage_type);
		}
		
		// Save changes.
		s_active_advisors[lineage_type][slot] = advisor;
		string unique_id = (advisor != null) ? advisor.UniqueID : string.Empty;
		SaveSystem.set_string(SAVE_KEY_ACTIVE_ADVISORS[lineage_type][slot], unique_id);
		// The same id is also written into the current preset's slot, so a manual change is kept
		// in that preset. This relies on the preset index being in the range 0 to PRESET_COUNT-1,
		// which load_active_advisors makes sure of by setting it to 0 when no key exists.
		SaveSystem.set_string(SAVE_KEY_PRESETS[lineage_type][get_preset_index(lineage_type)][slot], unique_id);

		// Update data.
		if(is_bulk_activation)
		{
			// Bulk callers such as activate_preset and activate_all_possible refresh the passive
			// bonus once when they are done. activate_all_possible does neither, so its callers
			// must refresh the bonus themselves. No activation event is raised in bulk mode.
			return;
		}
		update_passive_income_bonus();
		if(on_advisor_activated_event != null)
		{
			on_advisor_activated_event(lineage_type, slot, advisor, deactivated_advisor);
		}
	}

	/// <summary>
	/// Activates all possible advisors in the empty slots for a lineage type.
	/// </summary>
	/// <param name="lineage_type">Lineage type.</param>
	public static void activate_all_possible(LineageType lineage_type)
	{
		List<AdvisorBase> advisors = get_advisors(lineage_type, true);
		int               imax     = advisors.Count;

		// Favor unlocked advisors that aren't active or in any preset.
		List<AdvisorBase> working_list = new List<AdvisorBase>(imax);
		// First pass: unlocked advisors that are in no slot and no preset of any lineage. These
		// are preferred so that other presets keep their advisors.
		for(int i=0;i<imax;)
		{
			AdvisorBase advisor = advisors[i++];
			if(advisor.IsUnlocked && !is_active(advisor) && !is_in_preset(advisor))
			{
				working_list.Add(advisor);
			}
		}
		
		// Backfill the list with the remaining inactive advisors.
		for(int i=0;working_list.Count < SLOT_COUNT && i<imax;)
		{
			AdvisorBase advisor = advisors[i++];
			if(advisor.IsUnlocked && !is_active(advisor) && !working_list.Contains(advisor))
			{
				working_list.Add(advisor);
			}
		}

		// Sort the advisors.
		working_list.sort(SortType.Weight, true);

		// Fill the slots from the end of the sorted list.
		for(int i=0;i<SLOT_COUNT && working_list.Count > 0;++i)
		{
			if(s_active_advisors[lineage_type][i] != null)
			{
				continue;
			}
			AdvisorBase advisor = working_list.pop();
			activate_advisor(lineage_type, i, advisor, true);
		}
	}

	/// <summary>
	/// Activates a preset at a given preset index.
	/// </summary>
	/// <param name="lineage_type">Lineage type.</param>
	/// <param name="preset_index">Preset index.</param>
	public static void activate_preset(LineageType lineage_type, int preset_index)
	{
		if(lineage_type == LineageType.Invalid || preset_index < 0 || preset_index >= PRESET_COUNT)
		{
			return;
		}

		// Player doesn't have that preset unlocked.
		if(preset_index > get_preset_level(lineage_type))
		{
			return;
		}

		// Same preset.
		int old_preset_index = get_preset_index(lineage_type);
		if(preset_index == old_preset_index)
		{
			return;
		}

		// Set the new preset.
		SaveSystem.set_int(SAVE_KEY_PRESET_INDEX[lineage_type], preset_index);

		// Deactivate everything.
		bool is_missing_advisors = false;
		for(int i=0;i<SLOT_COUNT;++i)
		{
			AdvisorBase advisor = get_active_advisor(lineage_type, i);
			deactivate_advisor(advisor);
		}
		
		// Now activate everything.
		for(int i=0;i<SLOT_COUNT;++i)
		{
			string 			key 	= SAVE_KEY_PRESETS[lineage_type][preset_index][i];
			AdvisorBase     advisor = get_advisor(SaveSystem.get_string(key, string.Empty));
			if(advisor != null)
			{
				activate_advisor(lineage_type, i, advisor, true);
			}
			else
			{
				activate_advisor(lineage_type, i, null, true);
				is_missing_advisors = true;
			}
		}

		// Activate missing advisors if we didn't find everything.
		if(is_missing_advisors)
		{
			// Any slot left empty, or any id that is no longer known, gets filled with inactive
			// unlocked advisors, and the result is written back into this preset.
			activate_all_possible(lineage_type);
		}
		
		// Update data.
		update_passive_income_bonus();
		if(on_advisor_preset_activated_event != null)
		{
			on_advisor_preset_activated_event(lineage_type);
		}
	}

	/// <summary>
	/// Deactivates an advisor.
	/// </summary>
	/// <param name="advisor">Advisor.</param>
	public static void deactivate_advisor(AdvisorBase advisor)
	{
		if(advisor == null)
		{
			return;
		}
		for(int i=0,imax=EnumList.LINEAGE_TYPE.Length;i<imax;++i)
		{
			LineageType    lineage_type    = EnumList.LINEAGE_TYPE[i];
			AdvisorBase[] advisors = s_active_advisors[lineage_type];
			for(int j=0,jmax=advisors.Length;j<jmax;++j)
			{
				if(advisor == advisors[j])
				{
					advisors[j] = null;
					advisor.on_deactivate(true);
					return;
				}
			}
		}
	}

	/// <summary>
	/// Gets a particular preset.
	/// </summary>
	/// <returns>The preset.</returns>
	/// <param name="lineage_type">Lineage type.</param>
	/// <param name="preset_index">Preset index.</param>
	public static List<AdvisorBase> get_preset(LineageType lineage_type, int preset_index)
	{
		List<AdvisorBase> presets = new List<AdvisorBase>(SLOT_COUNT);
		if(lineage_type == LineageType.Invalid)
		{
			return presets;
		}

		for(int i=0;i<SLOT_COUNT;++i)
		{
			string key = string.Format(SAVE_KEY_PRESET_BASE, EnumCache.LINEAGE_TYPE[lineage_type], preset_index, i);
			presets.Add(get_advisor(SaveSystem.get_string(key)));
		}
		return presets;
	}

	/// <summary>
	/// Gets all presets this advisor is in.
	/// </summary>
	/// <returns>The presets.</returns>
	/// <param name="advisor">Advisor.</param>
	public static List<PresetInfo> get_presets(AdvisorBase advisor)
	{
		List<PresetInfo> presets = new List<PresetInfo>(PRESET_COUNT);
		if(advisor == null)
		{
			return presets;
		}

		// Skip invalid lineage type.
		for(int i=1,imax=EnumList.LINEAGE_TYPE.Length;i<imax;++i)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[i];
			for(int j=0;j<PRESET_COUNT;++j)
			{
				for(int k=0;k<SLOT_COUNT;++k)
				{
					string key = SAVE_KEY_PRESETS[lineage_type][j][k];
					if(advisor == get_advisor(SaveSystem.get_string(key, string.Empty)))
					{
						presets.Add(new PresetInfo() { LineageType = lineage_type, Index = j, Slot = k });
					}
				}
			}
		}

		return presets;
	}
	
	/// <summary>
	/// Gets an advisor with in a particular preset.
	/// </summary>
	/// <returns>The preset advisor.</returns>
	/// <param name="lineage_type">Lineage type.</param>
	/// <param name="preset_index">Preset index.</param>
	/// <param name="slot_index">Slot index.</param>
	public static AdvisorBase get_preset_advisor(LineageType lineage_type, int preset_index, int slot_index)
	{
		List<AdvisorBase> advisors = get_preset(lineage_type, preset_index);
		if(advisors == null)
		{
			return null;
		}
		return advisors.value_or_default(slot_index);
	}
	
	/// <summary>
	/// Gets the advisor in that slot in the preset.
	/// </summary>
	/// <returns>The preset advisor.</returns>
	/// <param name="lineage_type">Lineage type.</param>
	/// <param name="slot_index">Slot index.</param>
	public static AdvisorBase get_preset_advisor(LineageType lineage_type, int slot_index)
	{
		List<AdvisorBase> advisors = get_preset(lineage_type, get_preset_index(lineage_type));
		if(advisors == null)
		{
			return null;
		}
		return advisors.value_or_default(slot_index);
	}
	
	/// <summary>
	/// Gets the total value.
	/// </summary>
	/// <returns>The total value.</returns>
	/// <param name="perk_type">Perk type.</param>
	/// <param name="lineage_type">Lineage type.</param>
	/// <param name="kingdom_type">Kingdom type.</param>
	/// <param name="franchise_definition">Franchise definition.</param>
	/// <param name="tier_type">The tier.</param>
	public static double get_total_value(PerkType perk_type, LineageType lineage_type, KingdomType kingdom_type = KingdomType.Invalid, BuildingDefinitionFranchise franchise_definition = null, TierType tier_type = TierType.Invalid)
	{
		if(perk_type == PerkType.Invalid)
		{
			return 0;
		}
		
		bool   is_additive    = PerkBase.is_additive(perk_type);
		// The identity value is 0 for additive perks and 1 for multiplicative ones. is_perk_active
		// depends on this, because it treats both 0 and 1 as "no effect".
		double value          = is_additive ? 0:1;
		// With a valid lineage only that one lineage is summed. For example, with the enum order
		// Invalid, Earth, Space, Jungle and lineage Earth (value 1), the loop covers index 2. That
		// only matches Earth if the enum values are one less than their list positions. With
		// Invalid, every entry after index 0 is summed.
		int    start_lineage  = (lineage_type != LineageType.Invalid) ? (int)lineage_type+1:1;
		int    end_offset     = (lineage_type != LineageType.Invalid) ?                  1:(EnumList.LINEAGE_TYPE.Length-1);
		int    lineage_count  = start_lineage + end_offset;
		for(int i=start_lineage;i<lineage_count;++i)
		{
			// The parameter is overwritten inside the loop. So the Income post-processing below
			// uses the last lineage visited, which for Invalid is the final list entry.
			lineage_type = EnumList.LINEAGE_TYPE[i];
			for(int j=0;j<s_active_advisors[lineage_type].Length;++j)
			{
				AdvisorBase advisor = s_active_advisors[lineage_type][j];
				if(advisor == null)
				{
					continue;
				}
				
				double new_value = s_active_advisors[lineage_type][j].get_total_value(perk_type, lineage_type, kingdom_type, franchise_definition, tier_type);
				if(is_additive)
				{
					value = value + new_value;
				}
				else
				{
					value = value * new_value;
				}
			}
		}
		
		// Post processing.
		if(perk_type == PerkType.Income)
		{
			// The income value is scaled by 1 + bonus. For example, a perk total of 1.2 with a
			// passive bonus of 0.5 gives 1.8.
			value *= (get_passive_income_bonus(lineage_type) + 1);
		}
		return value;
	}
	
	/// <summary>
	/// Gets the passive income bonus.
	/// </summary>
	/// <returns>The passive income bonus.</returns>
	/// <param name="lineage_type">Lineage type.</param>
	public static double get_passive_income_bonus(LineageType lineage_type)
	{
		if(lineage_type == LineageType.Invalid)
		{
			return 0;
		}
		return s_passive_income_bonus[lineage_type];
	}
	
	/// <summary>
	/// Determines whether any advisor is used for any perk types.
	/// </summary>
	/// <returns><c>true</c> if this instance is any perk active the specified perk_types lineage_type kingdom_type franchise_definition tier_type; otherwise, <c>false</c>.</returns>
	/// <param name="perk_types">Perk types.</param>
	/// <param name="lineage_type">Lineage type.</param>
	/// <param name="kingdom_type">Kingdom type.</param>
	/// <param name="franchise_definition">Franchise definition.</param>
	/// <param name="tier_type">The tier.</param>
	public static bool is_any_perk_active(PerkType[] perk_types, LineageType lineage_type, KingdomType kingdom_type = KingdomType.Invalid, BuildingDefinitionFranchise franchise_definition = null, TierType tier_type= TierType.Invalid)
	{
		if(perk_types.is_null_or_empty())
		{
			return false;
		}
		for(int i=0,imax=perk_types.Length;i<imax;++i)
		{
			if(is_perk_active(perk_types[i], lineage_type, kingdom_type, franchise_definition, tier_type))
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Determines whether this advisor is in any preset.
	/// </summary>
	/// <returns><c>true</c> if this instance is in preset the specified advisor; otherwise, <c>false</c>.</returns>
	/// <param name="advisor">Advisor.</param>
	public static bool is_in_preset(AdvisorBase advisor)
	{
		if(advisor == null)
		{
			return false;
		}

		// Index 0 of EnumList.LINEAGE_TYPE is skipped here and in load_active_advisors and
		// update_passive_income_bonus; get_presets says outright that this is the invalid lineage,
		// which has no preset keys.
		for(int i=1,imax=EnumList.LINEAGE_TYPE.Length;i<imax;++i)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[i];
			for(int j=0;j<PRESET_COUNT;++j)
			{
				for(int k=0;k<SLOT_COUNT;++k)
				{
					string key = SAVE_KEY_PRESETS[lineage_type][j][k];
					if(advisor == get_advisor(SaveSystem.get_string(key, string.Empty)))
					{
						return true;
					}
				}
			}
		}
		return false;
	}

	/// <summary>
	/// Determines whether a perk is active.
	/// </summary>
	/// <returns><c>true</c> if this instance is perk active the specified perk_type lineage_type kingdom_type franchise_definition tier_type; otherwise, <c>false</c>.</returns>
	/// <param name="perk_type">Perk type.</param>
	/// <param name="lineage_type">Lineage type.</param>
	/// <param name="kingdom_type">Kingdom type.</param>
	/// <param name="franchise_definition">Franchise definition.</param>
	/// <param name="tier_type">The tier.</param>
	public static bool is_perk_active(PerkType perk_type, LineageType lineage_type, KingdomType kingdom_type = KingdomType.Invalid, BuildingDefinitionFranchise franchise_definition = null, TierType tier_type= TierType.Invalid)
	{
		double perk_value    = get_total_value(perk_type, lineage_type, kingdom_type, franchise_definition, tier_type);
		// A total of 0 or 1 is read as inactive, since these are the additive and multiplicative
		// identities.
		return perk_value != 0 && perk_value != 1;
	}
	
	/// <summary>
	/// Unlocks a level for preset.
	/// </summary>
	/// <param name="lineage_type">Lineage type.</param>
	/// <param name="level">Level.</param>
	public static void unlock_preset(LineageType lineage_type, int level)
	{
		if(level >= PRESET_COUNT)
		{
			return;
		}
		if(!IsPresetsUnlocked) // Premium currency only, they need full progression to use them.
		{
			return;
		}
		int start_level = get_preset_level(lineage_type);
		// Each level is bought in order. If a payment fails, the level is not saved, but the loop
		// goes on to try higher levels at their own prices.
		for(int l=start_level+1;l<=level;++l)
		{
			PlayerResourceDelta player_resource_delta = get_preset_price(lineage_type, l);
			if(PlayerResourceManager.remove_amount(player_resource_delta, PlayerResourceSource.AdvisorPreset))
			{
				SaveSystem.set_int(SAVE_KEY_PRESET_LEVEL[lineage_type], l);
			}
		}
	}
	
#region DEBUG
	/// <summary>
	/// Debugs the activate.
	/// </summary>
	/// <param name="lineage_type">Lineage type.</param>
	/// <param name="advisor">Advisor.</param>
	[System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void debug_activate(LineageType lineage_type, AdvisorBase advisor)
	{
		if(advisor.LineageType != LineageType.Invalid && advisor.LineageType != lineage_type)
		{
			return;
		}

		if(!advisor.IsUnlocked)
		{
			advisor.increment_count(1, AdvisorSource.Debug);
		}
		if(System.Array.IndexOf(s_active_advisors[lineage_type], advisor) >= 0)
		{
			return;
		}
		int active_advisor_index = System.Array.IndexOf(s_active_advisors[lineage_type], null);
		if(active_advisor_index == -1)
		{
			// Random.Range with int arguments leaves out the upper bound, so slots 0 to
			// SLOT_COUNT-2 can be chosen here.
			active_advisor_index = Random.Range(0, SLOT_COUNT-1);
			deactivate_advisor(s_active_advisors[lineage_type][active_advisor_index]);
		}
		activate_advisor(lineage_type, active_advisor_index, advisor);
	}

	/// <summary>
	/// Debugs the level up all.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void debug_level_up_all()
	{
		for(int i=0;i<s_advisors.Count;++i)
		{
			if(!s_advisors[i].IsMaxLevel)
			{
				// At least one count is always added, so a level step of zero still makes
				// progress.
				int num_tiers_needed = Mathf.Max(1, s_advisors[i].LevelRequirementNext - s_advisors[i].LevelRequirementCurrent);
				s_advisors[i].increment_count(num_tiers_needed, AdvisorSource.Debug);
			}
		}
	}
	
	/// <summary>
	/// Debugs the unlcok all.
	/// </summary>
	[System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void debug_unlock_all()
	{
		for(int i=0;i<s_advisors.Count;++i)
		{
			if(!s_advisors[i].IsUnlocked)
			{
				s_advisors[i].increment_count(1, AdvisorSource.Debug);
			}
		}
	}

	/// <summary>
	/// Debugs the unlock random.
	/// </summary>
	/// <param name="lineage_type">Lineage type.</param>
	/// <param name="tier_type">Tier type.</param>
	/// <param name="num">Number.</param>
	[System.Diagnostics.Conditional("DEBUG"), System.Diagnostics.Conditional("UNITY_EDITOR")]
	public static void debug_unlock_random(LineageType lineage_type, TierType tier_type, int num)
	{
		for(int i=0;i<num;++i)
		{
			Gacha.award_advisor(tier_type);
		}
	}
#endregion

#region EDITOR FUNCTIONS.
	/// <summary>
	/// Editors the get advisor.
	/// </summary>
	/// <returns>The get advisor.</returns>
	/// <param name="unique_id">Unique identifier.</param>
	public static AdvisorBase editor_get_advisor(string unique_id)
	{
		GameObject manager_game_object = GameObject.Find("AdvisorManager");
		if(manager_game_object == null)
		{
			return null;
		}
		AdvisorManager advisor_manager = manager_game_object.GetComponent<AdvisorManager>();
		if(advisor_manager == null)
		{
			return null;
		}
		
		List<AdvisorDefinitionLineage> definitions = advisor_manager.m_advisor_definitions;
		for(int i=0,imax=definitions.Count;i<imax;++i)
		{
			AdvisorBase advisor = definitions[i].editor_get_advisor(unique_id);
			if(advisor != null)
			{
				return advisor;
			}
		}
		return null;
	}

	/// <summary>
	/// Editor sort the specified sort_type.
	/// </summary>
	/// <param name="sort_type">Sort type.</param>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public void editor_sort(SortType sort_type)
	{
		for(int i=0;i<m_advisor_definitions.Count;++i)
		{
			AdvisorDefinitionLineage definition = m_advisor_definitions[i];
			definition.Advisors.sort(sort_type, true);
		}
	}

	/// <summary>
	/// Editor sort rarity.
	/// </summary>
	[System.Diagnostics.Conditional("UNITY_EDITOR")]
	public void editor_sort_rarity()
	{
		for(int i=0;i<m_advisor_definitions.Count;++i)
		{
			AdvisorDefinitionLineage definition = m_advisor_definitions[i];
			definition.Advisors.Sort((x, y)=> { return AdvisorBase.compare(x, y, AdvisorSortType.Rarity, PerkType.Invalid, true); });
		}
	}

	/// <summary>
	/// Syncs with definition.
	/// </summary>
    public override void editor_validate()
	{
		GameHelperTycoon.set_asset_database_dirty();

		// Go through each lineage and copy global's over.
		for(int i=0;i<m_advisor_definitions.Count;++i)
		{
			for(int j=0;j<m_advisor_definitions.Count;++j)
			{
				if(m_advisor_definitions[i] != m_advisor_definitions[j])
				{
					// Advisors whose lineage matches definition i are copied in from the other
					// definitions. Because nothing checks for duplicates, running this twice adds
					// them twice.
					m_advisor_definitions[i].Advisors.AddRange(m_advisor_definitions[j].Advisors.FindAll(x => x.LineageType == m_advisor_definitions[i].LineageType));
				}
			}
		}

		// Remove bad entries.
		for(int i=0;i<m_advisor_definitions.Count;++i)
		{
			// The uniqueID "DELETE_ME" marks an entry to be dropped along with any entry in the
			// wrong lineage.
			m_advisor_definitions[i].Advisors.RemoveAll(x => x.LineageType != m_advisor_definitions[i].LineageType || x.UniqueID == "DELETE_ME");
		}
	}
#endregion

#region LISTENERS
	private static void add_listeners()
	{
		AdvisorBase.on_advisor_count_changed_event += on_advisor_count_changed_listener;
		KingdomManager.on_lineage_changed_event    += on_lineage_changed_listener;
	}

	/// <summary>
	/// Gets the number of advisors unlocked.
	/// </summary>
	/// <returns>The number advisors unlocked.</returns>
	private static int get_num_advisors_unlocked()
	{
		int num_advisors_unlocked = 0;
		for(int i=0,imax=s_advisors.Count;i<imax;++i)
		{
			if(s_advisors[i].IsUnlocked)
			{
				++num_advisors_unlocked;
			}
		}
		return num_advisors_unlocked;
	}

	/// <summary>
	/// Determines whether any advisor has ever had a duplicate.
	/// </summary>
	/// <returns>True if an advisor has had a duplicate; false otherwise.</returns>
	private static bool has_had_duplicate()
	{
		for(int i=0,imax=s_advisors.Count;i<imax;++i)
		{
			if(s_advisors[i].CurrentCount > 1)
			{
				return true;
			}
		}
		return false;
	}
	
	/// <summary>
	/// Loads the active advisors per lineage.
	/// </summary>
	private static void load_active_advisors()
	{
		for(int i=1,imax=EnumList.LINEAGE_TYPE.Length;i<imax;++i)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[i];

			// If there's no preset data, fill the first preset from the active advisors.
			int preset_level = SaveSystem.has_key(SAVE_KEY_PRESET_INDEX[lineage_type], SaveKeyType.Other) ? get_preset_index(lineage_type):-1;
			for(int j=0;j<SLOT_COUNT;++j)
			{
				AdvisorBase[] active_advisors = s_active_advisors[lineage_type];
				if(active_advisors[j] != null)
				{
					// Here on_deactivate is passed false, unlike the true used when a player
					// changes slots.
					active_advisors[j].on_deactivate(false);
				}

				// Verify this advisor.
				string advisor_id = SaveSystem.get_string(SAVE_KEY_ACTIVE_ADVISORS[lineage_type][j]);
				if(string.IsNullOrEmpty(advisor_id))
				{
					SaveSystem.set_string(SAVE_KEY_ACTIVE_ADVISORS[lineage_type][j], string.Empty);
					active_advisors[j] = null;
				}
				else
				{
					AdvisorBase advisor = s_advisors.Find(x => x.UniqueID == advisor_id);
					// An id is rejected if it is missing, if it belongs to another lineage, or if
					// the advisor is already active in a slot loaded earlier. The last check stops
					// one advisor from filling two slots.
					if(advisor == null || (advisor.LineageType != LineageType.Invalid && advisor.LineageType != lineage_type) || is_active(advisor))
					{
						SaveSystem.set_string(SAVE_KEY_ACTIVE_ADVISORS[lineage_type][j], string.Empty);
						active_advisors[j] = null;
					}
					else
					{
						active_advisors[j] = advisor;
						if(preset_level == -1)
						{
							SaveSystem.set_string(string.Format(SAVE_KEY_PRESET_BASE, EnumCache.LINEAGE_TYPE[lineage_type], 0, j), advisor.UniqueID);
						}
						advisor.on_activate(lineage_type);
					}
				}
			}
			
			// Initialize the preset index.
			if(preset_level == -1)
			{
				SaveSystem.set_int(SAVE_KEY_PRESET_INDEX[lineage_type], 0);
			}
		}
	}

	/// <summary>
	/// Updates the passive income bonus.
	/// </summary>
	private static void update_passive_income_bonus()
	{
		int    num_advisors_unlocked    = 0;
		double flat_passive_income_bonus = 0;
		for(int i=0,imax=s_advisors.Count;i<imax;++i)
		{
			AdvisorBase advisor = s_advisors[i];
			if(advisor.IsUnlocked)
			{
                flat_passive_income_bonus += get_level_bonus(advisor.Level);
				++num_advisors_unlocked;
			}
		}
		
		// Apply the flat and active advisor bonuses.
		for(int i=1,imax=EnumList.LINEAGE_TYPE.Length;i<imax;++i)
		{
			LineageType type = EnumList.LINEAGE_TYPE[i];
			// The per-lineage bonus is the flat level bonus summed over every unlocked advisor,
			// plus that lineage's AdvisorPassiveBonus perk total times the unlocked count. For
			// example, a flat sum of 0.3, a perk total of 0.01 and 20 unlocked gives 0.5. This
			// calls get_total_value, and its Income branch reads s_passive_income_bonus, so the
			// perk passed here must not be Income.
			s_passive_income_bonus[type] = flat_passive_income_bonus + get_total_value(PerkType.AdvisorPassiveBonus, type) * num_advisors_unlocked;
		}
		
		// Notify any listeners.
		if(on_advisor_passive_bonus_changed_event != null)
		{
			on_advisor_passive_bonus_changed_event();
		}
	}
#region Event Listeners
	/// <summary>
	/// Ons the advisor count changed listener.
	/// </summary>
	/// <param name="advisor">Advisor.</param>
	/// <param name="is_new_level">If set to <c>true</c> is new level.</param>
	/// <param name="is_new_unlock">If set to <c>true</c> is new unlock.</param>
	/// <param name="source">Source.</param>
	private static void on_advisor_count_changed_listener(AdvisorBase advisor, bool is_new_level, bool is_new_unlock, AdvisorSource source)
	{
		HasHadDuplicate     = has_had_duplicate();
		NumAdvisorsUnlocked = get_num_advisors_unlocked();
		update_passive_income_bonus();
		
		// Attempt to activate this.
		if(advisor.LineageType != LineageType.Invalid && advisor.LineageType != KingdomManager.ActiveLineage)
		{
			return;
		}
		
		// First available slot.
		int preset_index = System.Array.IndexOf(s_active_advisors[KingdomManager.ActiveLineage], null);
		// The variable holds a slot index, not a preset index. A newly counted advisor takes the
		// first empty slot of the active lineage. When every slot is full, nothing happens.
		if(preset_index >= 0)
		{
			activate_advisor(KingdomManager.ActiveLineage, preset_index, advisor);
		}
	}

	/// <summary>
	/// Ons the lineage changed listener.
	/// </summary>
	/// <param name="previous_lineage_type">Previous lineage type.</param>
	/// <param name="new_lineage_type">New lineage type.</param>
	private static void on_lineage_changed_listener(LineageType previous_lineage_type, LineageType new_lineage_type)
	{
		// The current index is passed here, and activate_preset returns early when the index is
		// the same, so nothing is reloaded.
		activate_preset(new_lineage_type, get_preset_index(new_lineage_type));
	}
#endregion

	/// <summary>
	/// Raises the awake event.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		add_listeners();
		
		// Fill the lineage to advisor map.
		int    advisor_count = 0;
		List<AdvisorBase> invalid_advisors = null;
		for(int i=0,imax=m_advisor_definitions.Count;i<imax;++i)
		{
			AdvisorDefinitionLineage definition = m_advisor_definitions[i];
			// Global definitions are stored under Invalid, and this happens before the
			// availability check, so they are never skipped.
			if(definition.LineageType == LineageType.Invalid)
			{
				invalid_advisors = definition.Advisors;
			}
			else if(!KingdomManager.is_lineage_available(definition.LineageType))
			{
				continue;
			}
			s_lineage_advisors[definition.LineageType] = definition.Advisors;
			advisor_count += definition.Advisors.Count;
		}
		
		// Fill the combination of lineage and global.
		s_advisors = new List<AdvisorBase>(advisor_count);
		foreach(KeyValuePair<LineageType, List<AdvisorBase>> pair in s_lineage_advisors)
		{
			s_advisors.AddRange(pair.Value);
			if(pair.Key != LineageType.Invalid)
			{
				s_lineage_and_global_advisors[pair.Key] = new List<AdvisorBase>(pair.Value);
				// Every lineage list copies its own advisors and then adds the globals.
				// invalid_advisors stays null when no Invalid definition exists.
				s_lineage_and_global_advisors[pair.Key].AddRange(invalid_advisors);
			}
		}

		// Make sure we have empty lists for lineages to avoid potential issues later.
		for(int i=0,imax=EnumList.LINEAGE_TYPE.Length;i<imax;++i)
		{
			LineageType lineage_type = EnumList.LINEAGE_TYPE[i];
			if(!s_lineage_advisors.ContainsKey(lineage_type))
			{
				s_lineage_advisors[lineage_type] = new List<AdvisorBase>();
			}
			if(!s_lineage_and_global_advisors.ContainsKey(lineage_type))
			{
				s_lineage_and_global_advisors[lineage_type] = new List<AdvisorBase>();
			}
		}
	}

	private static void unit_test_add_listener()
	{
		// Removing the handler before adding it stops it from being subscribed twice when this is
		// called again.
		UnitTestManager.on_unit_test_start_event -= on_unit_test_start_listener;
		UnitTestManager.on_unit_test_start_event += on_unit_test_start_listener;
	}
	
	private static void on_unit_test_start_listener()
	{
		MonoBehaviourSingleton<AdvisorManager>.stop_all_coroutines();

		// Reset variables.
		for(int i=0,imax=EnumList.LINEAGE_TYPE.Length;i<imax;++i)
		{
			LineageType type = EnumList.LINEAGE_TYPE[i];
			s_active_advisors[type] = new AdvisorBase[SLOT_COUNT];
			s_passive_income_bonus[type] = 0;
		}
		HasHadDuplicate     = false;
		NumAdvisorsUnlocked = 0;
	}
#endregion
}
