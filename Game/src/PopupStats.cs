using UnityEngine;

/// <summary>
/// PopupStats show the user how their game is doing not important for their progression.
/// </summary>
public class PopupStats : PopupBase
{
  #region References
  /// <summary>
  /// Reference to the label that show the current income per second.
  /// </summary>
  [SerializeField]
  private UILabel m_label_income_per_second;

  /// <summary>
  /// Reference to the label that shows the number of franchises this user currently owns.
  /// </summary>
  [SerializeField]
  private UILabel m_label_num_franchises_current;
  
  /// <summary>
  /// References the label that displays the header for currency prestige.
  /// </summary>
  [SerializeField]
  private UILabel m_label_currency_prestige;
  
  /// <summary>
  /// References the label that displays the value for currency prestige.
  /// </summary>
  [SerializeField]
  private UILabel m_label_currency_prestige_value;
  
  /// <summary>
  /// References the label that displays the header for the currency prestige bonus.
  /// </summary>
  [SerializeField]
  private UILabel m_label_currency_prestige_bonus;
  
  /// <summary>
  /// References the label that displays the value for the currency bonus.
  /// </summary>
  [SerializeField]
  private UILabel m_label_currency_prestige_bonus_value;

  /// <summary>
  /// References the label that displays the total amount of profit acquired during the lifetime of the account.
  /// </summary>
  [SerializeField]
  private UILabel m_label_income_earned;

  /// <summary>
  /// References the label that displays the total number of franchises purchased during the lifetime of the account.
  /// </summary>
  [SerializeField]
  private UILabel m_label_num_franchises_purchased;

  /// <summary>
  /// References the label that displays the highest income per second rate that was ever achieved.
  /// </summary>
  [SerializeField]
  private UILabel m_label_income_per_second_max;

  /// <summary>
  /// References the label that displays the kingdom franchise that has reached the furthest.
  /// </summary>
  [SerializeField]
  private UILabel m_label_franchise_level_max;

  /// <summary>
  /// References the label that displays the kingdom that has reached the furthest.
  /// </summary>
  [SerializeField]
  private UILabel m_label_kingdom_max;

  /// <summary>
  /// References the label that displays the highest income per second rate that was ever achieved within a kingdom.
  /// </summary>
  [SerializeField]
  private UILabel m_label_income_per_second_kingdom;

  /// <summary>
  /// References the label that displays the total number of houses purchased during the lifetime of the account.
  /// </summary>
  [SerializeField]
  private UILabel m_label_num_houses_purchased;

  /// <summary>
  /// References the label that defines the total number of advisors unlocked.
  /// </summary>
  [SerializeField]
  private UILabel m_label_num_advisors;

  /// <summary>
  /// References the label that defines the name of the most recently unlocked advisor.
  /// </summary>
  [SerializeField]
  private UILabel m_label_advisor_most_recent;

  /// <summary>
  /// References the label that defines the name of the advisor that gets the most playtime.
  /// </summary>
  [SerializeField]
  private UILabel m_label_advisor_favorite;

  /// <summary>
  /// References the label that defines the name of the advisor that gets the least playtime.
  /// </summary>
  [SerializeField]
  private UILabel m_label_advisor_least_favorite;
  #endregion

  #region Methods
  /// <summary>
  /// Raises the achievements click event.
  /// Brings up the achievements popup.
  /// </summary>
  public void on_achievements_click()
  {
    //close this popup.
    this.dismiss();
    //open up the achievements popup.
    MonoBehaviourSingleton<PopupManager>.Instance.get<PopupAchievements>().show();
  }
  
  /// <summary>
  /// Raises the show start event.
  /// </summary>
  protected override void on_show_start()
  {
    base.on_show_start();

    this.refresh();
  }

  /// <summary>
  /// refreshes this popup.
  /// </summary>
  private void refresh()
  {
    // The current income, prestige and bonus figures are for the active lineage only.
    LineageType lineage_type = MonoBehaviourSingleton<KingdomManager>.Instance.ActiveLineage;
    PlayerResourceType resource_type = KingdomManager.CURRENCY_SOFT[lineage_type];
    PlayerResourceType currency_prestige = KingdomManager.CURRENCY_PRESTIGE[lineage_type];
    m_label_income_per_second.text = StringDefinitions.build_string(resource_type, MonoBehaviourSingleton<BuildingManager>.Instance.IncomePerSecond);

    m_label_num_franchises_current.text = MonoBehaviourSingleton<BuildingManager>.Instance.get_purchased_count(BuildingType.Franchise, lineage_type).ToString();
    
    m_label_currency_prestige.text = Localization.Format("PHRASE_CURRENT_PRESTIGE_CURRENCY", StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL[currency_prestige]);
    m_label_currency_prestige_value.text = StringDefinitions.build_string(currency_prestige, MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(currency_prestige));
    
    m_label_currency_prestige_bonus.text = Localization.Format("PHRASE_CURRENT_PRESTIGE_CURRENCY_BONUS", StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL[currency_prestige]);
    m_label_currency_prestige_bonus_value.text = StringDefinitions.build_percent(MonoBehaviourSingleton<Player>.Instance.get_prestige_income_bonus(lineage_type));

    m_label_income_earned.text = StringDefinitions.build_string(resource_type, Statistics.get_num_acquired(resource_type));

    m_label_num_franchises_purchased.text = Statistics.get_num_purchases(BuildingType.Franchise).ToString();

    m_label_income_per_second_max.text = StringDefinitions.build_string(resource_type, MonoBehaviourSingleton<BuildingManager>.Instance.MaxIncomePerSecond);

    FranchiseType max_level_franchise_type = Statistics.MaxLevelFranchiseType;
    // Invalid means no franchise has been leveled yet.
    if (max_level_franchise_type == FranchiseType.Invalid)
    {
      m_label_franchise_level_max.text = Localization.Get("LABEL_NONE");
    }
    else
    {
      m_label_franchise_level_max.text = string.Format("{0}; {1}", Statistics.MaxLevelFranchiseLevel, StringDefinitions.DISPLAY_NAMES_FRANCHISE[max_level_franchise_type]);
    }

    m_label_kingdom_max.text = StringDefinitions.DISPLAY_NAMES_KINGDOM[MonoBehaviourSingleton<KingdomManager>.Instance.MaxKingdomUnlocked];

    KingdomType max_income_kingdom_type = Statistics.get_max_income_per_second_kingdom_type(lineage_type);
    double max_income_kingdom = MonoBehaviourSingleton<KingdomManager>.Instance.get_income_per_second(max_income_kingdom_type);
    string max_income_kingdom_string = StringDefinitions.build_string(resource_type, max_income_kingdom);
    m_label_income_per_second_kingdom.text = string.Format("{0}; {1}", max_income_kingdom_string, StringDefinitions.DISPLAY_NAMES_KINGDOM[max_income_kingdom_type]);

    m_label_num_houses_purchased.text = Statistics.get_num_purchases(BuildingType.House).ToString();

    m_label_num_advisors.text = MonoBehaviourSingleton<AdvisorManager>.Instance.NumAdvisorsUnlocked.ToString();
    // Only unlocked advisors are considered. A null result means none are unlocked.
    AdvisorBase most_recent_advisor = ListHelper.max_element(MonoBehaviourSingleton<AdvisorManager>.Instance.Advisors, x => x.TimeUnlocked.Value, y => y.IsUnlocked);
    m_label_advisor_most_recent.text = (most_recent_advisor != null) ? most_recent_advisor.DisplayName : Localization.Get("LABEL_NONE");
    AdvisorBase favorite_advisor = ListHelper.max_element(MonoBehaviourSingleton<AdvisorManager>.Instance.Advisors, x => x.SecondsActivated, y => y.IsUnlocked);
    m_label_advisor_favorite.text = (favorite_advisor != null) ? favorite_advisor.DisplayName : Localization.Get("LABEL_NONE");
    AdvisorBase least_favorite_advisor = this.get_least_favorite_advisor();
    // When the least favorite advisor is the favorite one (for example, only one is unlocked), the
    // label shows none instead of repeating the name.
    m_label_advisor_least_favorite.text = (least_favorite_advisor != null && least_favorite_advisor != favorite_advisor) ? least_favorite_advisor.DisplayName : Localization.Get("LABEL_NONE");
  }

  /// <summary>
  /// Retrieves the advisor that has been activated the least amount of time.
  /// If there is a tie then the first unlocked one is found first.
  /// </summary>
  private AdvisorBase get_least_favorite_advisor()
  {
    AdvisorBase target = null;
    for (int i = 0; i < MonoBehaviourSingleton<AdvisorManager>.Instance.Advisors.Count; ++i)
    {
      AdvisorBase advisor = MonoBehaviourSingleton<AdvisorManager>.Instance.Advisors[i];
      // Locked advisors are skipped, so the result is null when none are unlocked.
      if (!advisor.IsUnlocked) continue;

      if (target == null)
      {
        target = advisor;
      }
      else if (advisor.SecondsActivated < target.SecondsActivated)
      {
        target = advisor;
      }
      else if (advisor.SecondsActivated == target.SecondsActivated && advisor.TimeUnlocked < target.TimeUnlocked)
      {
        target = advisor;
      }
    }
    return target;
  }
  #endregion
}
