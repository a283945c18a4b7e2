/*
 * Fills the statistics screen for the active lineage: current kingdom income and franchise count,
 * prestige currency and bonus, lifetime totals and records, and advisor facts. Every value is read
 * from the managers and Statistics on each refresh, and on_show_start triggers one. Three linear
 * scans over AdvisorManager.Advisors pick the newest, most used and least used unlocked advisors.
 */
using UnityEngine;

/// <summary>
/// Screen stats.
/// </summary>
public class ScreenStats : ScreenBase
{
	#region Serialized

	[SerializeField] private UILabel m_label_income_per_second;
	[SerializeField] private UILabel m_label_num_franchises_current;
	
	[SerializeField] private UILabel m_label_currency_prestige;
	[SerializeField] private UILabel m_label_currency_prestige_value;
	[SerializeField] private UILabel m_label_currency_prestige_bonus;
	[SerializeField] private UILabel m_label_currency_prestige_bonus_value;
	
	[SerializeField] private UILabel m_label_income_earned;
	[SerializeField] private UILabel m_label_num_franchises_purchased;
	[SerializeField] private UILabel m_label_income_per_second_max;
	[SerializeField] private UILabel m_label_franchise_level_max;
	[SerializeField] private UILabel m_label_kingdom_max;
	[SerializeField] private UILabel m_label_income_per_second_kingdom;
	
	[SerializeField] private UILabel m_label_num_houses_purchased;
	[SerializeField] private UILabel m_label_num_advisors;
	[SerializeField] private UILabel m_label_advisor_most_recent;
	[SerializeField] private UILabel m_label_advisor_favorite;
	[SerializeField] private UILabel m_label_advisor_least_favorite;
	
	#endregion
	
	#region Init
	
	/// <summary>
	/// Dismisses this screen before opening achievements.
	/// </summary>
	public void on_achievements_click()
	{
		dismiss();
		ScreenManager.show<ScreenAchievements>(UIShowSource.ScreenStatsButtonAchievements);
	}

	#endregion

	#region Overrides

	public override void refresh()
	{
		base.refresh();
		LineageType lineage = KingdomManager.ActiveLineage;
		PlayerResourceType currency_soft = KingdomManager.CURRENCY_SOFT[lineage];
		PlayerResourceType currency_prestige = KingdomManager.CURRENCY_PRESTIGE[lineage];
		
		//KINGDOM INFORMATION
		UIHelper.set_value(m_label_income_per_second, currency_soft, BuildingManager.IncomePerSecond, 0, 2);
		UIHelper.set_value(m_label_num_franchises_current, BuildingManager.get_purchased_count(lineage, BuildingType.Franchise));
		
		//PRESTIGE
		UIHelper.set_loc(m_label_currency_prestige, "PHRASE_CURRENT_PRESTIGE_CURRENCY", StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL[currency_prestige]);
		UIHelper.set_value(m_label_currency_prestige_value, currency_prestige, PlayerResourceManager.get_amount(currency_prestige), 0, 2);
		UIHelper.set_loc(m_label_currency_prestige_bonus, "PHRASE_CURRENT_PRESTIGE_CURRENCY_BONUS", StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL[currency_prestige]);
		UIHelper.set_percent(m_label_currency_prestige_bonus_value, PlayerManager.get_prestige_income_bonus(lineage), 0);
		
		//LIFETIME STATS
		UIHelper.set_value(m_label_income_earned, currency_soft, Statistics.get_num_acquired(currency_soft), 0, 2);
		UIHelper.set_value(m_label_num_franchises_purchased, Statistics.get_num_purchases(lineage, BuildingType.Franchise));
		UIHelper.set_value(m_label_income_per_second_max, currency_soft, BuildingManager.MaxIncomePerSecond, 0, 2);
		FranchiseType franchise_type = Statistics.get_max_level_franchise_type(lineage);
		// Invalid means no franchise has been recorded, so the label shows the localized "none".
		if(franchise_type == FranchiseType.Invalid)
		{
			UIHelper.set_loc(m_label_franchise_level_max, "LABEL_NONE");
		}
		else
		{
			UIHelper.set_value(m_label_franchise_level_max, string.Format("{0}; {1}", Statistics.get_max_level_franchise(lineage), StringDefinitions.DISPLAY_NAMES_FRANCHISE[franchise_type]));
		}
		
		UIHelper.set_value(m_label_kingdom_max, StringDefinitions.DISPLAY_NAMES_KINGDOM[KingdomManager.get_max_kingdom_unlocked(lineage)]);
		// Shows the current income per second of the kingdom recorded as the lineage's highest
		// earner, next to that kingdom's name.
		KingdomType kingdom_type = Statistics.get_max_income_per_second_kingdom_type(lineage);
		double income_per_second = BuildingManager.get_income_per_second(kingdom_type);
		string text_kingdom_income = StringDefinitions.build_string(currency_soft, income_per_second, 0, 2);
		UIHelper.set_value(m_label_income_per_second_kingdom, string.Format("{0}; {1}", text_kingdom_income, StringDefinitions.DISPLAY_NAMES_KINGDOM[kingdom_type]));
		
		UIHelper.set_value(m_label_num_houses_purchased, Statistics.get_num_purchases(lineage, BuildingType.House));
		UIHelper.set_value(m_label_num_advisors, AdvisorManager.NumAdvisorsUnlocked);
		AdvisorBase advisor = get_newest_advisor();
		UIHelper.set_value(m_label_advisor_most_recent, advisor != null ?  advisor.DisplayName : Localization.Get("LABEL_NONE"));

		AdvisorBase favorite = get_favorite_advisor();
		UIHelper.set_value(m_label_advisor_favorite, favorite != null ? favorite.DisplayName : Localization.Get("LABEL_NONE"));
		AdvisorBase least_favorite = get_least_favorite_advisor();
		// The least favorite shows as "none" when it is the same advisor as the favorite, for
		// example when only one advisor is unlocked.
		UIHelper.set_value(m_label_advisor_least_favorite, least_favorite != null && least_favorite != favorite ? least_favorite.DisplayName : Localization.Get("LABEL_NONE"));
	}
	
	protected override void on_show_start()
	{
		base.on_show_start();
		refresh();
	}
	
	#endregion
	
	#region Data
	
	/// <summary>
	/// Picks the unlocked advisor with the most SecondsActivated. On a tie the earlier advisor in
	/// the list is kept, because the comparison is strict.
	/// </summary>
	private AdvisorBase get_favorite_advisor()
	{
		AdvisorBase favorite = null;
		System.Collections.Generic.List<AdvisorBase> advisors = AdvisorManager.Advisors;
		for(int i = 0, count = advisors.Count; i < count; i++)
		{
			AdvisorBase advisor = advisors[i];
			if(advisor.IsUnlocked == false)
			{
				continue;
			}
			else if(favorite == null)
			{
				favorite = advisor;
			}
			else if(advisor.SecondsActivated > favorite.SecondsActivated)
			{
				favorite = advisor;
			}
		}
		
		return favorite;
	}
	
	/// <summary>
	/// Picks the unlocked advisor with the fewest SecondsActivated, and breaks ties by earlier
	/// TimeUnlocked. With A at 30 s unlocked at 5 and B at 30 s unlocked at 2, B is chosen.
	/// </summary>
	private AdvisorBase get_least_favorite_advisor()
	{
		AdvisorBase lease_favorite = null;
		System.Collections.Generic.List<AdvisorBase> advisors = AdvisorManager.Advisors;
		for(int i = 0, count = advisors.Count; i < count; i++)
		{
			AdvisorBase advisor = advisors[i];
			if(advisor.IsUnlocked == false)
			{
				continue;
			}
			else if(lease_favorite == null)
			{
				lease_favorite = advisor;
			}
			else if(advisor.SecondsActivated < lease_favorite.SecondsActivated)
			{
				lease_favorite = advisor;
			}
			else if(advisor.SecondsActivated == lease_favorite.SecondsActivated && advisor.TimeUnlocked < lease_favorite.TimeUnlocked)
			{
				lease_favorite = advisor;
			}
		}
		
		return lease_favorite;
	}
	
	/// <summary>
	/// Picks the unlocked advisor with the latest TimeUnlocked. On a tie the earlier advisor in the
	/// list is kept.
	/// </summary>
	private AdvisorBase get_newest_advisor()
	{
		AdvisorBase newest = null;
		System.Collections.Generic.List<AdvisorBase> advisors = AdvisorManager.Advisors;
		for(int i = 0, count = advisors.Count; i < count; i++)
		{
			AdvisorBase advisor = advisors[i];
			if(advisor.IsUnlocked == false)
			{
				continue;
			}
			else if(newest == null)
			{
				newest = advisor;
			}
			else if(advisor.TimeUnlocked > newest.TimeUnlocked)
			{
				newest = advisor;
			}
		}
		
		return newest;
	}
	
	#endregion
}
