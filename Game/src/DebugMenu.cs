using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Facebook.Unity;

public class DebugMenu : MonoBehaviour
{
  private class FunctionMenu
  {
    public FunctionMenu(System.Action populate, float auto_refresh_interval = 0f, bool can_click_repeat = false)
    {
      this.Populate = populate;
      this.FunctionDictionary = new Dictionary<string, System.Action>();
      this.AutoRefreshInterval = auto_refresh_interval;
      this.CanClickRepeat = can_click_repeat;
      this.Name = populate.Method.Name;
    }

    public Dictionary<string, System.Action> FunctionDictionary { get; private set; }
    public System.Action Populate {   get;   private set; }
    public float AutoRefreshInterval {   get;   private set; }
    public string Name {   get;   private set; }
    public bool CanClickRepeat { get; private set; }

    public void insert_into_menu(string item_name)
    {
      insert_into_menu(item_name, no_op);
    }

    public void insert_into_menu(string item_name, System.Action action_to_execute)
    {
      if (action_to_execute == null)
      {
        // Do not show this option
        return;
      }

      // Separator lines must have unique names.
      if (item_name == SEPARATOR)
      {
        while (this.FunctionDictionary.ContainsKey(item_name))
        {
          // Keep adding a "-" to create a unique separator line.
          item_name += "-";
        }
      }

      if (FunctionDictionary.ContainsKey(item_name))
      {
#if TESTING
        Debug.LogError("Cannot override existing item (" + item_name + ") -- Please use new name!");
#endif
      }
      else
      {
        FunctionDictionary.Add(item_name, action_to_execute);
      }
    }

    private void no_op() {}
  }

  [SerializeField] GCPopupList m_popup_list;
  [SerializeField] UIPanel     m_panel;
  [SerializeField] UISprite    m_button_down;
  [SerializeField] UISprite    m_button_up;
  [SerializeField] GameObject  m_button_skip;
  [SerializeField] UIAnchor    m_anchor_primary;
  [SerializeField] UIAnchor    m_anchor_secondary;
  [SerializeField] UILabel     m_label_info;
  [SerializeField] float       m_repeater_click_rate;
  [SerializeField] float       m_repeater_delay;

  private Stack<FunctionMenu> m_menu_stack = new Stack<FunctionMenu>();
  private FunctionMenu        m_current_menu;
  private FPSCounter          m_fps_counter;
  private UISprite            m_background_info;
  private float               m_last_refresh_time;
  private int                 m_function_index;

  private List<Func<string>> m_info_functions = new List<Func<string>>();
  private bool               m_quit_on_add_time;

  // AB Variables
  #region
  private const string                                                           BACK_SELECTION = "...Go Back";
  private const string                                                           SAVE_KEY_ANCHOR = "DebugAnchor";
  private const string                                                           START_SALE = "Start {0} sale";
  private const string                                                           COLOR_ACTIVE = "[92CD00]";
  private const string                                                           COLOR_UNAVAILABLE = "[515151]";
  private const string                                                           SEPARATOR = "-----";
  private const float                                                            TIME_SCALE_MIN = 0.1f;
  private const float                                                            TIME_SCALE_MAX = 10f;
  private const int                                                              NUM_ITEMS = 22;
  private Dictionary<string, List<ABTestManager.ABVariableData>> m_ab_variables;
  #endregion

  public bool IsOpen { get { return this.m_popup_list.isOpen; } }

  public void setup()
  {
    this.m_popup_list.value = "Debug";
    EventDelegate.Set(this.m_popup_list.onChange, this.on_menu_item_selected);

    this.m_background_info = this.m_label_info.GetComponentInChildren<UISprite>();
    NGUITools.SetActive(this.m_label_info.gameObject, false);

    UIAnchor.Side anchor = SaveSystem.get_enum(SAVE_KEY_ANCHOR, this.m_anchor_primary.side);
    if (anchor == UIAnchor.Side.BottomRight)
    {
      this.m_anchor_primary.side = UIAnchor.Side.BottomRight;
      this.m_anchor_secondary.side = UIAnchor.Side.BottomLeft;

      // We want to flip the sign so that the debug window appears on the other side
      this.m_popup_list.transform.localPosition = new Vector3(-this.m_popup_list.transform.localPosition.x, this.m_popup_list.transform.localPosition.y, 0f);
    }

    this.reposition_info();
    this.refresh_buttons();

    PopupBase.on_popup_show_event += this.on_popup_show_listener;
    TutorialBase.on_tutorial_show_event += this.on_tutorial_show_listener;
    TutorialBase.on_tutorial_dismiss_event += this.on_tutorial_dismiss_listener;
    UICamera.onScreenResize += this.on_screen_resize_listener;
  }

  public void toggle_visibility()
  {
    if (this.m_panel.gameObject.activeSelf == true)
    {
      NGUITools.SetActive(this.m_panel.gameObject, false);
    }
    else
    {
      this.show_if_available();
    }
  }

  #region UI Input Callback

  public void on_debug_click()
  {
    if (this.m_popup_list.isOpen == true)
    {
      this.m_popup_list.Close();
      this.refresh_buttons();
    }
    else if (this.m_current_menu == null)
    {
      this.create_main_menu();
    }
    else
    {
      this.refresh_menu();
    }
  }

  public void on_skip_click()
  {
    this.refresh_buttons();
  }

  public void on_up_click()
  {
    if (this.m_button_up.gameObject.activeSelf == false)
    {
      return;
    }

    this.m_function_index = Math.Max(0, this.m_function_index - NUM_ITEMS);
    this.refresh_menu();
  }

  public void on_down_click()
  {
    if (this.m_button_down.gameObject.activeSelf == false)
    {
      return;
    }

    this.m_function_index = Math.Min(Mathf.Max(0, this.m_current_menu.FunctionDictionary.Keys.Count - NUM_ITEMS), this.m_function_index + NUM_ITEMS);
    this.refresh_menu();
  }

  public void on_menu_item_selected()
  {
    if (this.m_current_menu == null)
    {
      return;
    }

    System.Action action = null;
    if (this.m_current_menu.FunctionDictionary.TryGetValue(this.m_popup_list.value, out action) == true &&
        action != null)
    {
      SoundManager.play_sound(SoundType.ButtonAccept01);
      action();

      if (this.m_current_menu.CanClickRepeat == false)
      {
        this.refresh_menu();
      }
    }

    this.m_popup_list.value = null;
  }
  #endregion

  private void create_main_menu()
  {
    FunctionMenu main_menu = new FunctionMenu(this.create_main_menu);

    main_menu.insert_into_menu("AdManager...", this.on_ad_manager_menu);
    main_menu.insert_into_menu("Advisors...", this.on_advisors_menu);
    main_menu.insert_into_menu("Automation...", this.on_automation_menu);
    main_menu.insert_into_menu("Buildings...", this.on_buildings_menu);
    main_menu.insert_into_menu("Cloud Save...", this.on_cloud_save_menu);
    main_menu.insert_into_menu("Cross Promo...", this.on_cross_promo_menu);
    main_menu.insert_into_menu("Daily Gift...", this.on_daily_gift_menu);
    main_menu.insert_into_menu("Facebook...", this.on_facebook_menu);
    main_menu.insert_into_menu("Leanplum...", this.on_leanplum_menu);
    main_menu.insert_into_menu("Lucky Event...", this.on_lucky_event_menu);
    main_menu.insert_into_menu("Midas Tap...", this.on_midas_tap_menu);
    main_menu.insert_into_menu("Prestige...", this.on_prestige_menu);
    main_menu.insert_into_menu("Profit Boost...", this.on_profit_boost_menu);
    main_menu.insert_into_menu("Quests...", this.on_quests_menu);
    main_menu.insert_into_menu("Resources...", this.on_resource_menu);
    main_menu.insert_into_menu("Shop....", this.on_shop_menu);
    main_menu.insert_into_menu("Statistics...", this.on_statistics_menu);
    main_menu.insert_into_menu("System...", this.on_system_menu);
    main_menu.insert_into_menu("TapJoy...", this.on_tapjoy_menu);
    main_menu.insert_into_menu("Time...", this.on_time_menu);
    main_menu.insert_into_menu("UI...", this.on_ui_menu);
    main_menu.insert_into_menu("Unit Tests...", this.on_unit_test_menu);

    this.open_sub_menu(main_menu, true);
  }

  private void on_prestige_menu()
  {
    FunctionMenu prestige_menu = new FunctionMenu(this.on_prestige_menu);
    prestige_menu.insert_into_menu("Potential Bizbots: " + StringDefinitions.double_to_string(PlayerManager.get_potential_currency_prestige(), 5, false));
    prestige_menu.insert_into_menu("Prestige (Reset)", () =>
        {
          this.close_popup_list();
          PlayerManager.perform_prestige(true);
        });
    prestige_menu.insert_into_menu("Prestige (Rebuild)", () =>
        {
          this.close_popup_list();
          PlayerManager.perform_prestige(false);
        });

    this.open_sub_menu(prestige_menu);
  }

  private void on_resource_menu()
  {
    FunctionMenu resource_menu = new FunctionMenu(this.on_resource_menu);

    resource_menu.insert_into_menu("Gems...", () =>{ this.on_resource_sub_menu(PlayerResourceType.CurrencyPremium); });
    resource_menu.insert_into_menu("Bizbots...", () =>{ this.on_resource_sub_menu(PlayerResourceType.CurrencyPrestigeA); });
    resource_menu.insert_into_menu("Astrobots...", () =>{ this.on_resource_sub_menu(PlayerResourceType.CurrencyPrestigeB); });
    resource_menu.insert_into_menu("Cash...", () =>{ this.on_resource_sub_menu(PlayerResourceType.CurrencySoftA); });
    resource_menu.insert_into_menu("Space Credits...", () =>{ this.on_resource_sub_menu(PlayerResourceType.CurrencySoftB); });
    resource_menu.insert_into_menu("Crate Keys...", () =>{ this.on_resource_sub_menu(PlayerResourceType.CrateKey); });
    resource_menu.insert_into_menu("Earth Income Multiplier ...", () => { this.on_resource_sub_menu(PlayerResourceType.IncomeMultiplierA); });
    resource_menu.insert_into_menu("Space Income Multiplier ...", () => { this.on_resource_sub_menu(PlayerResourceType.IncomeMultiplierB); });
    resource_menu.insert_into_menu("Gacha 1-5...", () => { this.on_resource_sub_menu(PlayerResourceType.TokenGachaBronze); });
    resource_menu.insert_into_menu("Gacha Premium 1-5...", () => { this.on_resource_sub_menu(PlayerResourceType.TokenGachaSilver); });
    resource_menu.insert_into_menu("Gacha Premium 3-5...", () => { this.on_resource_sub_menu(PlayerResourceType.TokenGachaGold); });
    resource_menu.insert_into_menu("Prestige w/o Reset ...", () => { this.on_resource_sub_menu(PlayerResourceType.TokenPrestige); });
    resource_menu.insert_into_menu("Profit Boost Refill ...", () => { this.on_resource_sub_menu(PlayerResourceType.TokenProfitBoost); });
    resource_menu.insert_into_menu("Quest Completion ...", () => { this.on_resource_sub_menu(PlayerResourceType.TokenQuest); });
    resource_menu.insert_into_menu("Reset All", () => PlayerResourceManager.debug_reset_all());

    this.open_sub_menu(resource_menu);
  }

  private void on_resource_sub_menu(PlayerResourceType resource_type)
  {
    FunctionMenu resource_menu = new FunctionMenu(() => this.on_resource_sub_menu(resource_type));

    string name = StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL[resource_type];
    double amount = PlayerResourceManager.get_amount(resource_type);
    resource_menu.insert_into_menu(name);
    resource_menu.insert_into_menu(StringDefinitions.double_to_string(amount, 5, false));

    resource_menu.insert_into_menu("Add...", () => this.on_resource_add_menu(resource_type));
    resource_menu.insert_into_menu("Subtract...", () => this.on_resource_subtract_menu(resource_type));
    resource_menu.insert_into_menu("Multiply...", () => this.on_resource_multiply_menu(resource_type));
    resource_menu.insert_into_menu("[BB0000]Clear " + name, () => PlayerResourceManager.remove_all(resource_type, PlayerResourceSource.Debug));

    if (resource_type == PlayerResourceType.CurrencyPremium ||
        resource_type == PlayerResourceType.CrateKey)
    {
      double daily_free_amount = PlayerResourceManager.get_amount_daily_tap(resource_type);
      double daily_free_limit = resource_type == PlayerResourceType.CurrencyPremium ? ABVariables.CURRENCY_PREMIUM_DAILY_FREE_LIMIT.Value : ABVariables.SOCIAL_CRATE_KEY_DAILY_FREE_LIMIT.Value;
      resource_menu.insert_into_menu(string.Format("Daily Free: {0} / {1}", daily_free_amount, daily_free_limit));
      resource_menu.insert_into_menu("Reset Daily Limit", () => PlayerResourceManager.debug_reset_daily_currency_amounts());
    }

    this.open_sub_menu(resource_menu);
  }

  private void on_resource_add_menu(PlayerResourceType resource_type)
  {
    FunctionMenu resource_menu = new FunctionMenu(() => this.on_resource_add_menu(resource_type));
    string name = StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL[resource_type];

    resource_menu.insert_into_menu(name);
    resource_menu.insert_into_menu("+1", () => this.change_resource_amount(resource_type, 1d));

    resource_menu.insert_into_menu("+" + StringDefinitions.double_to_string(10d, 2, true), () => this.change_resource_amount(resource_type, 10d));
    resource_menu.insert_into_menu("+" + StringDefinitions.double_to_string(10000d, 2, true), () => this.change_resource_amount(resource_type, 10000d));
    resource_menu.insert_into_menu("+" + StringDefinitions.double_to_string(100000d, 2, true), () => this.change_resource_amount(resource_type, 100000d));
    resource_menu.insert_into_menu("+" + StringDefinitions.double_to_string(1e6d, 2, true), () => this.change_resource_amount(resource_type, 1e6d));
    resource_menu.insert_into_menu("+" + StringDefinitions.double_to_string(1e9d, 2, true), () => this.change_resource_amount(resource_type, 1e9d));
    resource_menu.insert_into_menu("+" + StringDefinitions.double_to_string(1e12d, 2, true), () => this.change_resource_amount(resource_type, 1e12d));
    resource_menu.insert_into_menu("+" + StringDefinitions.double_to_string(1e18d, 2, true), () => this.change_resource_amount(resource_type, 1e18d));
    resource_menu.insert_into_menu("+" + StringDefinitions.double_to_string(1e24d, 2, true), () => this.change_resource_amount(resource_type, 1e24d));
    resource_menu.insert_into_menu("+" + StringDefinitions.double_to_string(1e30d, 2, true), () => this.change_resource_amount(resource_type, 1e30d));
    resource_menu.insert_into_menu("+" + StringDefinitions.double_to_string(1e60d, 2, true), () => this.change_resource_amount(resource_type, 1e60d));
    resource_menu.insert_into_menu("+" + StringDefinitions.double_to_string(1e90d, 2, true), () => this.change_resource_amount(resource_type, 1e90d));
    resource_menu.insert_into_menu("+" + StringDefinitions.double_to_string(1e120d, 2, true), () => this.change_resource_amount(resource_type, 1e120d));
    resource_menu.insert_into_menu("Max", () => this.change_resource_amount(resource_type, double.MaxValue));

    this.open_sub_menu(resource_menu);
  }

  private void on_resource_subtract_menu(PlayerResourceType resource_type)
  {
    FunctionMenu resource_menu = new FunctionMenu(() => this.on_resource_subtract_menu(resource_type));
    string name = StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL[resource_type];

    resource_menu.insert_into_menu(name);
    resource_menu.insert_into_menu("-1", () => this.change_resource_amount(resource_type, -1d));

    resource_menu.insert_into_menu("-" + StringDefinitions.double_to_string(10d, 2, true), () => this.change_resource_amount(resource_type, -10d));
    resource_menu.insert_into_menu("-" + StringDefinitions.double_to_string(10000d, 2, true), () => this.change_resource_amount(resource_type, -10000d));
    resource_menu.insert_into_menu("-" + StringDefinitions.double_to_string(100000d, 2, true), () => this.change_resource_amount(resource_type, -100000d));
    resource_menu.insert_into_menu("-" + StringDefinitions.double_to_string(1e6d, 2, true), () => this.change_resource_amount(resource_type, -1e6d));
    resource_menu.insert_into_menu("-" + StringDefinitions.double_to_string(1e9d, 2, true), () => this.change_resource_amount(resource_type, -1e9d));
    resource_menu.insert_into_menu("-" + StringDefinitions.double_to_string(1e12d, 2, true), () => this.change_resource_amount(resource_type, -1e12d));
    resource_menu.insert_into_menu("-" + StringDefinitions.double_to_string(1e18d, 2, true), () => this.change_resource_amount(resource_type, -1e18d));
    resource_menu.insert_into_menu("-" + StringDefinitions.double_to_string(1e24d, 2, true), () => this.change_resource_amount(resource_type, -1e24d));
    resource_menu.insert_into_menu("-" + StringDefinitions.double_to_string(1e30d, 2, true), () => this.change_resource_amount(resource_type, -1e30d));
    resource_menu.insert_into_menu("-" + StringDefinitions.double_to_string(1e60d, 2, true), () => this.change_resource_amount(resource_type, -1e60d));
    resource_menu.insert_into_menu("-" + StringDefinitions.double_to_string(1e90d, 2, true), () => this.change_resource_amount(resource_type, -1e90d));
    resource_menu.insert_into_menu("-" + StringDefinitions.double_to_string(1e120d, 2, true), () => this.change_resource_amount(resource_type, -1e120d));

    this.open_sub_menu(resource_menu);
  }

  private void on_resource_multiply_menu(PlayerResourceType resource_type)
  {
    FunctionMenu resource_menu = new FunctionMenu(() => this.on_resource_multiply_menu(resource_type));
    string name = StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL[resource_type];

    double amount = PlayerResourceManager.get_amount(resource_type);
    resource_menu.insert_into_menu(name);
    resource_menu.insert_into_menu("x10", () => this.change_resource_amount(resource_type, amount * 9d));
    resource_menu.insert_into_menu("x100", () => this.change_resource_amount(resource_type, amount * 99d));
    resource_menu.insert_into_menu("x1000", () => this.change_resource_amount(resource_type, amount * 999d));
    this.open_sub_menu(resource_menu);
  }

  private void on_ui_menu()
  {
    FunctionMenu ui_menu = new FunctionMenu(this.on_ui_menu);

    // We allow the rate us function here so that it will work even if the server event fails
    ui_menu.insert_into_menu("Rate Us", () => this.show_popup<PopupRateUs>());
    ui_menu.insert_into_menu("Complete All Tutorials", () => TutorialManager.debug_toggle_all_tutorials(true));
    ui_menu.insert_into_menu("Reset All Tutorials", () => TutorialManager.debug_toggle_all_tutorials(false));
    ui_menu.insert_into_menu("Change Debug Anchor", this.change_anchor);
    ui_menu.insert_into_menu("Hide Widget", this.toggle_visibility);
    this.open_sub_menu(ui_menu);
  }

  private void show_popup<T>() where T : PopupBase
  {
    PopupBase popup = PopupManager.get<T>();
    if (popup != null)
    {
      popup.show();
      this.close_popup_list();
    }
  }

  private void on_advisors_menu()
  {
    FunctionMenu advisor_menu = new FunctionMenu(this.on_advisors_menu);
    advisor_menu.insert_into_menu("Unlocked: " + AdvisorManager.NumAdvisorsUnlocked);
    advisor_menu.insert_into_menu("Unlock All", () => AdvisorManager.debug_unlock_all());
    advisor_menu.insert_into_menu("Level Up All", () => AdvisorManager.debug_level_up_all());
    advisor_menu.insert_into_menu("Reroll Shop", () => {  });

    System.DateTime timer_expiration_time_local2 = Main.DEFAULT_DATE.AddSeconds(InternalInterstitialAdvisorProductAvailable.TimeCanShow).ToLocalTime();
    advisor_menu.insert_into_menu(string.Format("Auto Show: {0} {1}", timer_expiration_time_local2.ToShortDateString(), timer_expiration_time_local2.ToLongTimeString()));
    advisor_menu.insert_into_menu("Remaining: " + StringDefinitions.build_timer(InternalInterstitialAdvisorProductAvailable.SecondsUntilCanShow));
    advisor_menu.insert_into_menu("Ready in 5:00", () => {  });
    advisor_menu.insert_into_menu("Ready in 1:00", () => {  });
    advisor_menu.insert_into_menu("Ready now", () => {  });
    advisor_menu.insert_into_menu(SEPARATOR);
    advisor_menu.insert_into_menu("Force Next Gacha...", this.on_advisor_gacha_force_menu);

    if (AdvisorManager.Gacha.DebugAdvisor != null)
    {
      advisor_menu.insert_into_menu("Next Gacha: " + AdvisorManager.Gacha.DebugAdvisor.DisplayName);
      advisor_menu.insert_into_menu("Spin Now!", advisor_gacha_spin);
    }
    this.open_sub_menu(advisor_menu);
  }

  private void on_advisor_gacha_force_menu()
  {
    FunctionMenu gacha_force_menu = new FunctionMenu(this.on_advisor_gacha_force_menu);

    List<AdvisorBase> advisors = new List<AdvisorBase>(AdvisorManager.Advisors);
    advisors.Sort((AdvisorBase x, AdvisorBase y) => x.DisplayName.CompareTo(y.DisplayName));
    for (int i = 0; i < advisors.Count; i++)
    {
      AdvisorBase advisor = advisors[i];
      gacha_force_menu.insert_into_menu(string.Format("{0} ({1}) | LvL:{2} | {3}/{4}", advisor.DisplayName, advisor.UniqueID.Remove(0, advisor.UniqueID.LastIndexOf("_") + 1), advisor.Level, advisor.CurrentCount - advisor.LevelRequirementCurrent, advisor.LevelRequirementNext - advisor.LevelRequirementCurrent), () => this.go_back_a_menu());
    }

    this.open_sub_menu(gacha_force_menu);
  }

  private void on_automation_menu()
  {
    FunctionMenu automation = new FunctionMenu(this.on_automation_menu);

    if (MonoBehaviourSingleton<GameplayAutomation>.Instance.Active == true)
    {
      automation.insert_into_menu("[92CD00]Automate", GameplayAutomation.stop);
    }
    else
    {
      automation.insert_into_menu("Automate", () => { this.close_popup_list(); GameplayAutomation.start(); });
    }

    automation.insert_into_menu((MonoBehaviourSingleton<GameplayAutomation>.Instance.DismissUI == true ? COLOR_ACTIVE : string.Empty) + "Dismiss UI",
        () => { MonoBehaviourSingleton<GameplayAutomation>.Instance.DismissUI = !MonoBehaviourSingleton<GameplayAutomation>.Instance.DismissUI; });
    automation.insert_into_menu((MonoBehaviourSingleton<GameplayAutomation>.Instance.BuyUpgrades == true ? COLOR_ACTIVE : string.Empty) + "Buy Upgrades",
        () => { MonoBehaviourSingleton<GameplayAutomation>.Instance.BuyUpgrades = !MonoBehaviourSingleton<GameplayAutomation>.Instance.BuyUpgrades; });
    automation.insert_into_menu(string.Format("Strategy: {0}", MonoBehaviourSingleton<GameplayAutomation>.Instance.Strategy),
        this.cycle_automation_strategy);
    automation.insert_into_menu("Prestige...", this.on_automation_prestige_menu);
    automation.insert_into_menu("Tap...", this.on_automation_tap_menu);
    automation.insert_into_menu("Time...", this.on_time_menu);

    this.open_sub_menu(automation);
  }

  private void on_unit_test_menu()
  {
    FunctionMenu unit_test_menu = new FunctionMenu(this.on_unit_test_menu, 1f);

    if (UnitTestManager.IsTestSuiteEnabled == false)
    {
      unit_test_menu.insert_into_menu("Enter Test Suite", this.enter_test_suite);
    }
    else if (UnitTestManager.IsSuiteRunning == true)
    {
      unit_test_menu.insert_into_menu(COLOR_ACTIVE + "Running: " + UnitTestManager.CurrentTypeName + " " + UnitTestManager.CurrentTestName);
      unit_test_menu.insert_into_menu("Stop", UnitTestManager.stop_test_suite);
    }
    else
    {
      unit_test_menu.insert_into_menu("Run All", UnitTestManager.run_test_suite);
      unit_test_menu.insert_into_menu("Run Last Failed", UnitTestManager.run_test_last_failed);
    }

    unit_test_menu.insert_into_menu(string.Format("Found: {0} Ran: {1}", UnitTestManager.NumTestsFound, UnitTestManager.NumTestsRan));
    unit_test_menu.insert_into_menu(string.Format("Passed: {0} Failed: {1}", UnitTestManager.NumTestsPassed, UnitTestManager.NumTestsFailed));
    unit_test_menu.insert_into_menu(string.Format("Coverage: {0} ({1}/{2})", StringDefinitions.build_percent(UnitTestManager.PercentCoverage, 0), UnitTestManager.NumMethodsTested, UnitTestManager.NumMethods));

    this.open_sub_menu(unit_test_menu);
  }

  /// <summary>
  /// The suite clears the save before each test, so the game hides its UI once the suite lets it in.
  /// </summary>
  private void enter_test_suite()
  {
    UnitTestManager.enter_test_suite();
    if (UnitTestManager.IsTestSuiteEnabled == true)
    {
      UIManager.debug_enter_test_suite();
      ScreenManager.debug_enter_test_suite();
      TutorialManager.debug_enter_test_suite();
    }
  }

  private void cycle_automation_strategy()
  {
    switch (MonoBehaviourSingleton<GameplayAutomation>.Instance.Strategy)
    {
      case AutomationStrategy.MaximizeIncomePerSecond:
      {
        MonoBehaviourSingleton<GameplayAutomation>.Instance.Strategy = AutomationStrategy.MinimizeIncomePerSecond;
        break;
      }
      case AutomationStrategy.MinimizeIncomePerSecond:
      {
        MonoBehaviourSingleton<GameplayAutomation>.Instance.Strategy = AutomationStrategy.Random;
        break;
      }
      case AutomationStrategy.Random:
      {
        MonoBehaviourSingleton<GameplayAutomation>.Instance.Strategy = AutomationStrategy.MaximizeIncomePerSecond;
        break;
      }
    }
  }

  private void on_automation_prestige_menu()
  {
    FunctionMenu prestige_menu = new FunctionMenu(this.on_automation_prestige_menu, 1f);

    double current_threshold = MonoBehaviourSingleton<GameplayAutomation>.Instance.PrestigeThreshold;
    prestige_menu.insert_into_menu("Prestige Threshold: " + (current_threshold > 0d ? StringDefinitions.build_percent(current_threshold, 0) : "Disabled"));
    prestige_menu.insert_into_menu("Disable", () => MonoBehaviourSingleton<GameplayAutomation>.Instance.PrestigeThreshold = 0d);
    prestige_menu.insert_into_menu("100%", () => MonoBehaviourSingleton<GameplayAutomation>.Instance.PrestigeThreshold = 1d);
    prestige_menu.insert_into_menu("50%", () => MonoBehaviourSingleton<GameplayAutomation>.Instance.PrestigeThreshold = 0.5d);
    prestige_menu.insert_into_menu("+ 10%", () => MonoBehaviourSingleton<GameplayAutomation>.Instance.PrestigeThreshold += 0.1d);
    prestige_menu.insert_into_menu("- 10%", () => MonoBehaviourSingleton<GameplayAutomation>.Instance.PrestigeThreshold -= 0.1d);
    prestige_menu.insert_into_menu("+ 1%", () => MonoBehaviourSingleton<GameplayAutomation>.Instance.PrestigeThreshold += 0.01d);
    prestige_menu.insert_into_menu("- 1%", () => MonoBehaviourSingleton<GameplayAutomation>.Instance.PrestigeThreshold -= 0.01d);

    this.open_sub_menu(prestige_menu);
  }

  private void on_automation_tap_menu()
  {
    FunctionMenu tap_menu = new FunctionMenu(this.on_automation_tap_menu, 1f);

    float current_tap_rate = MonoBehaviourSingleton<GameplayAutomation>.Instance.TapRate;
    tap_menu.insert_into_menu("Tap Rate: " + (current_tap_rate > 0f ? current_tap_rate.ToString("0.0") + " / Sec" : "Disabled"));
    tap_menu.insert_into_menu("Disable", () => MonoBehaviourSingleton<GameplayAutomation>.Instance.TapRate = 0f);
    tap_menu.insert_into_menu("+ 10", () => MonoBehaviourSingleton<GameplayAutomation>.Instance.TapRate += 10f);
    tap_menu.insert_into_menu("- 10", () => MonoBehaviourSingleton<GameplayAutomation>.Instance.TapRate -= 10f);
    tap_menu.insert_into_menu("+ 1", () => MonoBehaviourSingleton<GameplayAutomation>.Instance.TapRate += 1f);
    tap_menu.insert_into_menu("- 1", () => MonoBehaviourSingleton<GameplayAutomation>.Instance.TapRate -= 1f);
    tap_menu.insert_into_menu("+ 0.1", () => MonoBehaviourSingleton<GameplayAutomation>.Instance.TapRate += 0.1f);
    tap_menu.insert_into_menu("- 0.1", () => MonoBehaviourSingleton<GameplayAutomation>.Instance.TapRate -= 0.1f);

    this.open_sub_menu(tap_menu);
  }

  private void on_buildings_menu()
  {
    FunctionMenu buildings_menu = new FunctionMenu(this.on_buildings_menu);
    buildings_menu.insert_into_menu("Unlock All", () => {  });
    buildings_menu.insert_into_menu("Next Milestone Tier", this.next_milestone_tier);
    this.open_sub_menu(buildings_menu);
  }

  private void next_milestone_tier()
  {
    ScreenManager.get<ScreenMap>().refresh();
  }

  private void on_shop_menu()
  {
    FunctionMenu shop_menu = new FunctionMenu(this.on_shop_menu);
    shop_menu.insert_into_menu("Gem Subscription...", this.on_currency_premium_subscription_menu);
    shop_menu.insert_into_menu("Latency...", this.on_latency_menu);
    shop_menu.insert_into_menu("Sale...", this.on_currency_premium_sale_menu);
    shop_menu.insert_into_menu("Starter Pack...", this.on_starter_pack_menu);
    shop_menu.insert_into_menu("VIP...", this.on_vip_menu);

    if (ProductManager.HasPurchasedProductIAP == true)
    {
      shop_menu.insert_into_menu(SEPARATOR);
      shop_menu.insert_into_menu("Highest USD: $" + ProductManager.HighestIAPUSD.ToString("N2"));
      shop_menu.insert_into_menu("Time Since Purchase: " + (Main.CurrentTime - ProductManager.LastPurchaseTime).ToString("N2"));
      shop_menu.insert_into_menu("Last Purchase Session: " + ProductManager.LastPurchaseSession.ToString("N0"));
    }

    shop_menu.insert_into_menu(SEPARATOR);
    shop_menu.insert_into_menu("Reset Purchase History", () => {  });
    this.open_sub_menu(shop_menu);
  }

  private void on_latency_menu()
  {
    FunctionMenu latency_menu = new FunctionMenu(this.on_latency_menu, 1f);
    latency_menu.insert_into_menu("Latency: " + ProductManager.LatencyScore.ToString("N3"));
    latency_menu.insert_into_menu("Updates in: " + StringDefinitions.build_timer(ProductManager.SecondsRemainingLatnecy));
    latency_menu.insert_into_menu("Add " + ABVariables.SHOP_LATENCY_DELTA.Value.ToString("N3"), () => {  });

    for (int i = 0; i < 7; i++)
    {
      ProductTier tier = (ProductTier)i;
      latency_menu.insert_into_menu(string.Format("ProductTier{0}: {1}", EnumCache.PRODUCT_TIER[tier], ProductManager.get_price_tier_usd(tier)));
    }

    this.open_sub_menu(latency_menu);
  }

  private void on_statistics_menu()
  {
    FunctionMenu statistics_menu = new FunctionMenu(this.on_statistics_menu);
    statistics_menu.insert_into_menu("Player Level: " + PlayerManager.Level);
    statistics_menu.insert_into_menu("Total Play Time: " + StringDefinitions.build_timer(Main.SecondsInGame));
    statistics_menu.insert_into_menu("Income Per Second: " + StringDefinitions.double_to_string(BuildingManager.IncomePerSecond, 2, true) + " / Sec");
    statistics_menu.insert_into_menu("Prestige Count: " + Statistics.NumPrestiges.ToString("N0"));

    statistics_menu.insert_into_menu("Cash Acquired: " + Statistics.get_num_acquired(PlayerResourceType.CurrencySoftA).ToString("N0"));
    statistics_menu.insert_into_menu("Space Credits Acquired: " + Statistics.get_num_acquired(PlayerResourceType.CurrencySoftB).ToString("N0"));
    statistics_menu.insert_into_menu("Gems Acquired: " + Statistics.get_num_acquired(PlayerResourceType.CurrencyPremium).ToString("N0"));
    statistics_menu.insert_into_menu("Bizbots Acquired: " + Statistics.get_num_acquired(PlayerResourceType.CurrencyPrestigeA).ToString("N0"));
    statistics_menu.insert_into_menu("Astrobots Acquired: " + Statistics.get_num_acquired(PlayerResourceType.CurrencyPrestigeB).ToString("N0"));

    statistics_menu.insert_into_menu("Daily Gifts Acquired: " + Statistics.NumDailyGiftCollected.ToString("N0"));
    statistics_menu.insert_into_menu("Franchises...", this.on_franchise_statistics_menu);
    statistics_menu.insert_into_menu("Lucky Events...", this.on_lucky_event_statistics_menu);
    statistics_menu.insert_into_menu("Taps...", this.on_taps_menu);
    statistics_menu.insert_into_menu("Write CSV", () => {  });

    this.open_sub_menu(statistics_menu);
  }

  private void on_franchise_statistics_menu()
  {
    FunctionMenu statistics_menu = new FunctionMenu(this.on_franchise_statistics_menu);
    statistics_menu.insert_into_menu("Franchise Purchases: " + Statistics.get_num_purchases(BuildingType.Franchise).ToString("N0"));
    statistics_menu.insert_into_menu("Food Upgrades: " + Statistics.get_num_upgrades(FranchiseCategory.Food).ToString("N0"));
    statistics_menu.insert_into_menu("Shopping Upgrades: " + Statistics.get_num_upgrades(FranchiseCategory.Shopping).ToString("N0"));
    statistics_menu.insert_into_menu("Entertainment Upgrades: " + Statistics.get_num_upgrades(FranchiseCategory.Entertainment).ToString("N0"));
    statistics_menu.insert_into_menu("Industrial Upgrades: " + Statistics.get_num_upgrades(FranchiseCategory.Industrial).ToString("N0"));
    statistics_menu.insert_into_menu("Public Upgrades: " + Statistics.get_num_upgrades(FranchiseCategory.Public).ToString("N0"));
    statistics_menu.insert_into_menu("Commerce Upgrades: " + Statistics.get_num_upgrades(FranchiseCategory.Commerce).ToString("N0"));

    statistics_menu.insert_into_menu("Fake Purchases...", this.on_fake_purchases_menu);
    statistics_menu.insert_into_menu("Fake Food Upgrades...", () => this.on_fake_upgrades_menu(FranchiseCategory.Food));
    statistics_menu.insert_into_menu("Fake Shopping Upgrades...", () => this.on_fake_upgrades_menu(FranchiseCategory.Shopping));
    statistics_menu.insert_into_menu("Fake Entertainment Upgrades...", () => this.on_fake_upgrades_menu(FranchiseCategory.Entertainment));
    statistics_menu.insert_into_menu("Fake Industrial Upgrades...", () => this.on_fake_upgrades_menu(FranchiseCategory.Industrial));
    statistics_menu.insert_into_menu("Fake Public Upgrades...", () => this.on_fake_upgrades_menu(FranchiseCategory.Public));
    statistics_menu.insert_into_menu("Fake Commerce Upgrades...", () => this.on_fake_upgrades_menu(FranchiseCategory.Commerce));
    this.open_sub_menu(statistics_menu);
  }

  private void on_fake_purchases_menu()
  {
    FunctionMenu fake_menu = new FunctionMenu(this.on_fake_purchases_menu);
    fake_menu.insert_into_menu("Franchise Purchases: " + Statistics.get_num_purchases(BuildingType.Franchise).ToString("N0"));
    fake_menu.insert_into_menu("+1", () => {  });
    fake_menu.insert_into_menu("+10", () => {  });
    fake_menu.insert_into_menu("+100", () => {  });
    this.open_sub_menu(fake_menu);
  }

  private void on_fake_upgrades_menu(FranchiseCategory franchise_category)
  {
    FunctionMenu fake_menu = new FunctionMenu(() => this.on_fake_upgrades_menu(franchise_category));
    string title = StringDefinitions.DISPLAY_NAMES_FRANCHISE_CATEGORY[franchise_category];
    fake_menu.insert_into_menu(title + " Upgrades: " + Statistics.get_num_upgrades(franchise_category).ToString("N0"));
    fake_menu.insert_into_menu("+1", () => {  });
    fake_menu.insert_into_menu("+10", () => {  });
    fake_menu.insert_into_menu("+100", () => {  });
    fake_menu.insert_into_menu("+1000", () => {  });
    this.open_sub_menu(fake_menu);
  }

  private void on_lucky_event_statistics_menu()
  {
    FunctionMenu fake_menu = new FunctionMenu(this.on_lucky_event_statistics_menu);
    fake_menu.insert_into_menu("Lucky Events: " + Statistics.NumLuckyEventsCollected.ToString("N0"));
    fake_menu.insert_into_menu("+1", () => {  });
    fake_menu.insert_into_menu("+10", () => {  });
    fake_menu.insert_into_menu("+100", () => {  });
    this.open_sub_menu(fake_menu);
  }

  private void on_taps_menu()
  {
    FunctionMenu taps_menu = new FunctionMenu(this.on_taps_menu);
    taps_menu.insert_into_menu("Income Taps: " + Statistics.NumTapsHouse);
    taps_menu.insert_into_menu("Earth Tap Income Earned: " + Statistics.get_tap_currency_soft(LineageType.Earth).ToString("N0"));
    taps_menu.insert_into_menu("Space Tap Income Earned: " + Statistics.get_tap_currency_soft(LineageType.Space).ToString("N0"));
    taps_menu.insert_into_menu("Critical Taps: " + Statistics.NumCritTaps);
    taps_menu.insert_into_menu("Crit Tap %: " + StringDefinitions.build_percent((Statistics.NumTapsHouse == 0 ? 0d : (double)Statistics.NumCritTaps / Statistics.NumTapsHouse), 0));
    taps_menu.insert_into_menu("Fake Taps...", this.on_fake_taps_menu);
    taps_menu.insert_into_menu("Fake Crit Taps...", this.on_fake_crit_taps_menu);
    this.open_sub_menu(taps_menu);
  }

  private void on_fake_taps_menu()
  {
    FunctionMenu fake_menu = new FunctionMenu(this.on_fake_taps_menu);
    fake_menu.insert_into_menu("Taps: " + Statistics.NumTapsHouse);
    fake_menu.insert_into_menu("+1", () => this.increment_taps(1, false));
    fake_menu.insert_into_menu("+10", () => this.increment_taps(10, false));
    fake_menu.insert_into_menu("+100", () => this.increment_taps(100, false));
    fake_menu.insert_into_menu("+1,000", () => this.increment_taps(1000, false));
    fake_menu.insert_into_menu("+10,000", () => this.increment_taps(10000, false));
    fake_menu.insert_into_menu("+100,000", () => this.increment_taps(100000, false));
    fake_menu.insert_into_menu("+1,000,000", () => this.increment_taps(1000000, false));
    fake_menu.insert_into_menu("+10,000,000", () => this.increment_taps(10000000, false));
    fake_menu.insert_into_menu("+100,000,000", () => this.increment_taps(100000000, false));
    this.open_sub_menu(fake_menu);
  }

  private void on_fake_crit_taps_menu()
  {
    FunctionMenu fake_menu = new FunctionMenu(this.on_fake_crit_taps_menu);
    fake_menu.insert_into_menu("Crit Taps: " + Statistics.NumCritTaps);
    fake_menu.insert_into_menu("+1", () => this.increment_taps(1, true));
    fake_menu.insert_into_menu("+10", () => this.increment_taps(10, true));
    fake_menu.insert_into_menu("+100", () => this.increment_taps(100, true));
    fake_menu.insert_into_menu("+1,000", () => this.increment_taps(1000, true));
    fake_menu.insert_into_menu("+10,000", () => this.increment_taps(10000, true));
    fake_menu.insert_into_menu("+100,000", () => this.increment_taps(100000, true));
    fake_menu.insert_into_menu("+1000,000", () => this.increment_taps(1000000, true));
    fake_menu.insert_into_menu("+10,000,000", () => this.increment_taps(10000000, true));
    fake_menu.insert_into_menu("+100,000,000", () => this.increment_taps(100000000, true));
    this.open_sub_menu(fake_menu);
  }

  private void increment_taps(int count, bool is_critical)
  {
    QuestManager.debug_increment_taps(count, is_critical);
  }

  private void on_info_menu()
  {
    FunctionMenu info_menu = new FunctionMenu(this.on_info_menu);

    info_menu.insert_into_menu("Clear Info", this.clear_info);
    info_menu.insert_into_menu((this.m_info_functions.Contains(this.get_date_time_info) == true ? COLOR_ACTIVE : string.Empty) + "DateTime", this.toggle_date_time_info);
    info_menu.insert_into_menu((this.m_info_functions.Contains(this.get_fps_info) == true ? COLOR_ACTIVE : string.Empty) + "FPS", this.toggle_fps_info);
    info_menu.insert_into_menu((this.m_info_functions.Contains(this.get_interstitial_placement_info) == true ? COLOR_ACTIVE : string.Empty) + "Interstitials", this.toggle_interstitial_info);

    this.open_sub_menu(info_menu);
  }

  private void on_ad_manager_menu()
  {
    FunctionMenu ad_menu = new FunctionMenu(this.on_ad_manager_menu, 1f);

    if (((ABVariable<bool>) ABVariables.INTERSTITIALS_ENABLED).Value == true)
    {
      double cooldown_popup = Math.Max(0d, ABVariables.INTERSTITIALS_COOLDOWN_EXTERNAL.Value - InternalInterstitialPopupBase.SecondsSinceLastShown);
      ad_menu.insert_into_menu("Popup Interstitial Cooldown: " + cooldown_popup.ToString("0.0"));

      double cooldown_popup_ads_remaining = Math.Max(0d, ABVariables.INTERSTITIALS_COOLDOWN_EXTERNAL.Value - AdManager.SecondsSinceLastExternalInterstitial);
      ad_menu.insert_into_menu("External Interstitial Cooldown: " + cooldown_popup_ads_remaining.ToString("0.0"));

      ad_menu.insert_into_menu("Idle Interstitial: " + AdManager.IdleInterstitialSecondsRemaining.ToString("0.0"));

      ad_menu.insert_into_menu(string.Format("Global Freq Cap: {0}/{1} TimeLeft: {2}", AdManager.GlobalFrequencyCapInterstitialsShownCount.ToString(), ABVariables.INTERSTITIALS_GLOBAL_FREQUENCY_CAP_LIMIT.Value, StringDefinitions.build_timer(AdManager.GlobalFrequencyCapTime)));
      ad_menu.insert_into_menu(string.Format("External Freq Cap: {0}/{1} TimeLeft: {2}", AdManager.ExternalFrequencyCapInterstitialsShownCount.ToString(), ABVariables.INTERSTITIALS_EXTERNAL_FREQUENCY_CAP_LIMIT.Value, StringDefinitions.build_timer(AdManager.ExternalFrequencyCapTime)));
      ad_menu.insert_into_menu("Last Placement: " + AdManager.LastPlacementName);
      ad_menu.insert_into_menu("Last Status: " + AdManager.LastStatus);
      ad_menu.insert_into_menu("Skip Popup Cooldown", () => {  });
      ad_menu.insert_into_menu("Skip External Cooldown", () => AdManager.debug_skip_external_interstitial_cooldown());
      ad_menu.insert_into_menu("Skip Global Frequency Cap Timer", () => AdManager.debug_skip_global_frequency_cap_cooldown());
      ad_menu.insert_into_menu("Skip External Frequency Cap Timer", () => AdManager.debug_skip_external_frequency_cap_cooldown());
      ad_menu.insert_into_menu("Request Interstitial", () => AdManager.request_interstitial(InterstitialPlacement.Debug));
    }
    else
    {
      ad_menu.insert_into_menu("Interstitials Not Available", () => {  });
    }

    ad_menu.insert_into_menu("Force Show Interstitial", () => AdManager.debug_force_show_interstitial());

    this.open_sub_menu(ad_menu);
  }

  private void on_cloud_save_menu()
  {
    FunctionMenu cloud_save_menu = new FunctionMenu(this.on_cloud_save_menu);

    Dictionary<string, List<int>> head = GCCloudSaveManager.header;
    foreach (string key in head.Keys)
    {
      List<int> ids = head[key];
      cloud_save_menu.insert_into_menu("Save Type: " + key, () => this.on_cloud_save_ids_menu(key, ids));
    }
    
    cloud_save_menu.insert_into_menu("Post (Save)", () => Main.save(true));

    string last_id = CloudSaveHandler.LastPostedFacebookId;
    if (string.IsNullOrEmpty(last_id) == false)
    {
      cloud_save_menu.insert_into_menu("Last ID: " + last_id);
      cloud_save_menu.insert_into_menu("Clear User Data", this.clear_user_data);
    }

    this.open_sub_menu(cloud_save_menu);
  }

  private void clear_user_data()
  {
    List<string> delete_users = new List<string>();
    delete_users.Add(CloudSaveHandler.LastPostedFacebookId);
    GCCloudDataHandler.clear_user_data(delete_users);
  }

  private void on_cloud_save_ids_menu(string save_type,
                                      List<int> ids)
  {
    FunctionMenu cloud_save_menu = new FunctionMenu(() => this.on_cloud_save_ids_menu(save_type, ids));
    foreach (int id in ids)
    {
      cloud_save_menu.insert_into_menu(string.Format("ID: {0} Date: {1} ", id, DateTimeUtilities.UNIX_EPOCH.AddSeconds(id).ToLongDateString()),
          () =>
          {
            GCCloudSaveManager.load_save_state(GCFacebookManager.Instance.CurrentUser.Id,
                                               GCFacebookManager.Instance.CurrentUser.SecondaryIds,
                                               save_type,
                                               id);
          });
    }

    this.open_sub_menu(cloud_save_menu);
  }

  private void on_cross_promo_menu()
  {
    FunctionMenu cross_promo_menu = new FunctionMenu(this.on_cross_promo_menu);

    string prefix = string.Format("{0}{1}/", CrossPromo.BASE_URL, CrossPromo.GameName.ToLower());
    cross_promo_menu.insert_into_menu(CrossPromo.PackageName, this.on_cross_promo_package_name_menu);
    cross_promo_menu.insert_into_menu(CrossPromo.BASE_URL);
    cross_promo_menu.insert_into_menu(CrossPromo.ButtonURL.Replace(prefix, string.Empty));
    cross_promo_menu.insert_into_menu(CrossPromo.PopupURL.Replace(prefix, string.Empty));
    cross_promo_menu.insert_into_menu(CrossPromo.MarketFilename.Replace(prefix, string.Empty));
    cross_promo_menu.insert_into_menu(CrossPromo.MarketURL);

    this.open_sub_menu(cross_promo_menu);
  }

  private void on_cross_promo_package_name_menu()
  {
    FunctionMenu cross_promo_menu = new FunctionMenu(this.on_cross_promo_package_name_menu);

    for (int i = 0; i < CrossPromo.PackageNameList.Length; i++)
    {
      string package_name = CrossPromo.PackageNameList[i];
      cross_promo_menu.insert_into_menu(package_name, () => CrossPromo.debug_set_package_name(package_name));
    }

    this.open_sub_menu(cross_promo_menu);
  }

  private void on_daily_gift_menu()
  {
    FunctionMenu daily_gift_menu = new FunctionMenu(this.on_daily_gift_menu, 1f);

    System.DateTime timer_expiration_time_local2 = DailyGiftManager.DateGiftReady.ToLocalTime();
    daily_gift_menu.insert_into_menu("Daily Gifts Acquired: " + Statistics.NumDailyGiftCollected.ToString("N0"));
    daily_gift_menu.insert_into_menu("Current Day: " + DailyGiftManager.ConsecutiveDays.ToString("N0"));
    daily_gift_menu.insert_into_menu(string.Format("Ready: {0} {1}", timer_expiration_time_local2.ToShortDateString(), timer_expiration_time_local2.ToLongTimeString()));
    daily_gift_menu.insert_into_menu("Remaining: " + StringDefinitions.build_timer(DailyGiftManager.SecondsUntilGiftReady));
    daily_gift_menu.insert_into_menu("Ready in 5:00", () => {  });
    daily_gift_menu.insert_into_menu("Ready in 1:00", () => {  });
    daily_gift_menu.insert_into_menu("Ready now", () => {  });
    daily_gift_menu.insert_into_menu("Expiring: " + StringDefinitions.build_timer(DailyGiftManager.SecondsUntilGiftExpires));
    daily_gift_menu.insert_into_menu("Exire in 5:00", () => {  });
    daily_gift_menu.insert_into_menu("Expire in 1:00", () => {  });
    daily_gift_menu.insert_into_menu("Expire now", () => {  });

    this.open_sub_menu(daily_gift_menu);
  }

  private void on_facebook_menu()
  {
    FunctionMenu facebook_menu = new FunctionMenu(this.on_facebook_menu, 1f);

    string user_name = GCFacebookManager.Instance.CurrentUser != null ? GCFacebookManager.Instance.CurrentUser.FullName : "Null";

    facebook_menu.insert_into_menu("Initialized: " + GCFacebookManager.Instance.IsInitialized);

    if (GCFacebookManager.Instance.IsLoggedIn == true)
    {
      facebook_menu.insert_into_menu("App ID: " + Facebook.Unity.FB.AppId);
      facebook_menu.insert_into_menu("User ID: " + GCFacebookManager.Instance.CurrentUser.Id);
      facebook_menu.insert_into_menu("User: " + user_name);
      facebook_menu.insert_into_menu("Invites Sent: " + FacebookRewardManager.NumDailyInviteSent);
      facebook_menu.insert_into_menu("Invites Remaining: " + FacebookRewardManager.NumRemainingInvites);
      facebook_menu.insert_into_menu("Requests Sent: " + FacebookRewardManager.get_num_requests_sent(EnumCache.PLAYER_RESOURCE_TYPE[PlayerResourceType.CrateKey]));
      facebook_menu.insert_into_menu("Requests Remaining: " + FacebookRewardManager.get_num_requests_remaining(EnumCache.PLAYER_RESOURCE_TYPE[PlayerResourceType.CrateKey]));

      if (GCFacebookManager.Instance.FriendsLoaded == true)
      {
        facebook_menu.insert_into_menu(string.Format("Friends ({0})...", GCFacebookManager.Instance.Friends.Count), this.on_friends_menu);
        facebook_menu.insert_into_menu("[BB0000]-------");
        facebook_menu.insert_into_menu(string.Format("Friend Tier: {0}", FacebookRewardManager.CurrentFriendTier));
        facebook_menu.insert_into_menu(string.Format("Num Friends: {0}", FacebookRewardManager.NumFriends));
        facebook_menu.insert_into_menu(string.Format("Num Friends Claimed: {0}", FacebookRewardManager.NumFriendsClaimed));
        facebook_menu.insert_into_menu("Increment Friend Count", () => FacebookRewardManager.debug_increment_friend_count());
      }

      facebook_menu.insert_into_menu("Logout", () => GCFacebookManager.Instance.logout());
    }
    else
    {
      facebook_menu.insert_into_menu("Login", () => GCFacebookManager.Instance.login());
    }

    facebook_menu.insert_into_menu("Delete Saved Data", () => FacebookRewardManager.debug_delete_save_data());

    this.open_sub_menu(facebook_menu);
  }

  private void on_profit_boost_menu()
  {
    FunctionMenu profit_boost_menu = new FunctionMenu(this.on_profit_boost_menu, 1f);

    LineageType lineage = KingdomManager.ActiveLineage;
    if (ProfitBoostManager.get_seconds_remaining(lineage) > 0d)
    {
      profit_boost_menu.insert_into_menu("End now", () => ProfitBoostManager.debug_set_seconds_remaining(lineage, 0d));
      profit_boost_menu.insert_into_menu("End in 5 seconds", () => ProfitBoostManager.debug_set_seconds_remaining(lineage, 5d));
    }

    this.open_sub_menu(profit_boost_menu);
  }

  private void on_quests_menu()
  {
    FunctionMenu quest_menu = new FunctionMenu(this.on_quests_menu, 1f);

    quest_menu.insert_into_menu("Remaining: " + StringDefinitions.build_timer(QuestManager.SecondsUntilQuestsExpire));
    quest_menu.insert_into_menu("Expire in 5:00", () => QuestManager.debug_expire_quests_early(300d));
    quest_menu.insert_into_menu("Expire in 1:00", () => QuestManager.debug_expire_quests_early(60d));
    quest_menu.insert_into_menu("Expire now", () => QuestManager.debug_expire_quests_early(0d));

    this.open_sub_menu(quest_menu);
  }

  private void on_leanplum_menu()
  {
    FunctionMenu leanplum_menu = new FunctionMenu(this.on_leanplum_menu);

    if (this.m_ab_variables == null)
    {
      this.m_ab_variables = new Dictionary<string, List<ABTestManager.ABVariableData>>(100);

      List<ABTestManager.ABVariableData> ab_list = ABTestManager.all_ab_variable_data;
      ab_list.Sort((x, y) => x.LeanplumName.CompareTo(y.LeanplumName));

      for (int i = 0; i < ab_list.Count; i++)
      {
        ABTestManager.ABVariableData variable_data = ab_list[i];
        string parent = variable_data.LeanplumName;
        int child_index = parent.IndexOf('.');
        if (child_index > 0)
        {
          parent = parent.Substring(0, child_index);
        }

        List<ABTestManager.ABVariableData> ab_variable_data = null;
        if (this.m_ab_variables.TryGetValue(parent, out ab_variable_data) == false)
        {
          this.m_ab_variables[parent] = new List<ABTestManager.ABVariableData>(5);
        }

        this.m_ab_variables[parent].Add(ab_list[i]);
      }
    }

    foreach (KeyValuePair<string, List<ABTestManager.ABVariableData>> pair in this.m_ab_variables)
    {
      List<ABTestManager.ABVariableData> list = pair.Value;
      if (list.Count == 1)
      {
        leanplum_menu.insert_into_menu(pair.Key, () => this.on_leanplum_variable_menu(list[0]));
      }
      else
      {
        leanplum_menu.insert_into_menu(pair.Key + "...", () => this.on_leanplum_list_menu(list));
      }
    }

    this.open_sub_menu(leanplum_menu);
  }

  private void on_leanplum_list_menu(List<ABTestManager.ABVariableData> list)
  {
    FunctionMenu leanplum_sub_menu = new FunctionMenu(() => this.on_leanplum_list_menu(list));

    for (int i = 0; i < list.Count; i++)
    {
      ABTestManager.ABVariableData variable_data = list[i];
      string child = variable_data.LeanplumName.Substring(variable_data.LeanplumName.IndexOf('.') + 1);
      leanplum_sub_menu.insert_into_menu(child, () => this.on_leanplum_variable_menu(variable_data));
    }

    this.open_sub_menu(leanplum_sub_menu);
  }

  private void on_leanplum_variable_menu(ABTestManager.ABVariableData variable_data)
  {
    FunctionMenu leanplum_sub_menu = new FunctionMenu(() => this.on_leanplum_variable_menu(variable_data));

    leanplum_sub_menu.insert_into_menu(variable_data.LeanplumName);
    this.print_data(leanplum_sub_menu, variable_data.LeanplumValue, "Dashboard: ");
    leanplum_sub_menu.insert_into_menu(SEPARATOR);
    leanplum_sub_menu.insert_into_menu(variable_data.LocalName);
    this.print_data(leanplum_sub_menu, variable_data.LocalValue, "Local: ");

    // Add in a cached variable and control system
    ABVariableBase ab_base = ABVariableBase.find(variable_data.LeanplumName);
    if (ab_base != null)
    {
      leanplum_sub_menu.insert_into_menu(SEPARATOR);
      if (ab_base is ABVariableBool)
      {
        ABVariableBool ab_bool = ab_base as ABVariableBool;
        leanplum_sub_menu.insert_into_menu("Cached: " + ab_bool.Value.ToString(), this.refresh_menu);
      }
      else if (ab_base is ABVariableInt)
      {
        ABVariableInt ab_int = ab_base as ABVariableInt;
        leanplum_sub_menu.insert_into_menu("Cached: " + ab_int.Value.ToString("N0"));
        leanplum_sub_menu.insert_into_menu("+1", this.refresh_menu);
        leanplum_sub_menu.insert_into_menu("+10", this.refresh_menu);
        leanplum_sub_menu.insert_into_menu("+1000", this.refresh_menu);
        leanplum_sub_menu.insert_into_menu("+100000", this.refresh_menu);
        leanplum_sub_menu.insert_into_menu("-1", this.refresh_menu);
        leanplum_sub_menu.insert_into_menu("-10", this.refresh_menu);
        leanplum_sub_menu.insert_into_menu("-10000", this.refresh_menu);
        leanplum_sub_menu.insert_into_menu("-1000000", this.refresh_menu);
        leanplum_sub_menu.insert_into_menu("[BB0000]Clear", this.refresh_menu);
      }
      else if (ab_base is ABVariableFloat)
      {
        ABVariableFloat ab_float = ab_base as ABVariableFloat;
        leanplum_sub_menu.insert_into_menu("Cached: " + ab_float.Value.ToString("N0"));
        leanplum_sub_menu.insert_into_menu("+1.0", this.refresh_menu);
        leanplum_sub_menu.insert_into_menu("+10.0", this.refresh_menu);
        leanplum_sub_menu.insert_into_menu("+1000.0", this.refresh_menu);
        leanplum_sub_menu.insert_into_menu("+100000.0", this.refresh_menu);
        leanplum_sub_menu.insert_into_menu("-1.0", this.refresh_menu);
        leanplum_sub_menu.insert_into_menu("-10.0", this.refresh_menu);
        leanplum_sub_menu.insert_into_menu("-10000.0", this.refresh_menu);
        leanplum_sub_menu.insert_into_menu("-1000000.0", this.refresh_menu);
        leanplum_sub_menu.insert_into_menu("[BB0000]Clear", this.refresh_menu);
      }
    }

    this.open_sub_menu(leanplum_sub_menu);
  }

  private void print_data(FunctionMenu menu,
                          object raw_data,
                          string prefix = "")
  {
    if (raw_data is string)
    {
      string data = raw_data as string;
      string[] parts = data.Split('\n');
      for (int p = 0; p < parts.Length; p++)
      {
        menu.insert_into_menu(prefix + parts[p]);
      }
    }
    else if (raw_data is object[])
    {
      object[] data = raw_data as object[];
      for (int d = 0; d < data.Length; d++)
      {
        menu.insert_into_menu(prefix + data[d].ToString());
      }
    }
    else
    {
      menu.insert_into_menu(prefix + raw_data.ToString());
    }
  }

  private void on_lucky_event_menu()
  {
    FunctionMenu lucky_event_menu = new FunctionMenu(this.on_lucky_event_menu, 1f);

    System.DateTime timer_expiration_time_local2 = Main.DEFAULT_DATE.AddSeconds(LuckyEventManager.TimeNextEvent).ToLocalTime();
    lucky_event_menu.insert_into_menu(string.Format("Next Event: {0} {1}", timer_expiration_time_local2.ToShortDateString(), timer_expiration_time_local2.ToLongTimeString()));
    if (LuckyEventManager.SecondsUntilNextEvent > 0d)
    {
      lucky_event_menu.insert_into_menu("Remaining: " + StringDefinitions.build_timer(LuckyEventManager.SecondsUntilNextEvent));
    }
    else
    {
      lucky_event_menu.insert_into_menu("Elapsed: " + StringDefinitions.build_timer(LuckyEventManager.SecondsSinceCurrentEvent));
    }

    lucky_event_menu.insert_into_menu("Cooldown Tier: " + LuckyEventManager.CooldownTierCurrent);

    lucky_event_menu.insert_into_menu("Trigger now", () => {  });
    lucky_event_menu.insert_into_menu("Trigger in 5 seconds", () => {  });

    lucky_event_menu.insert_into_menu("Incent Cooldown: " + LuckyEventManager.IncentCooldown);
    lucky_event_menu.insert_into_menu("Skip Cooldown ", () => {   });
    lucky_event_menu.insert_into_menu("Reset Cooldown ", LuckyEventManager.reset_incent_cooldown);

    this.open_sub_menu(lucky_event_menu);
  }

  private void on_friends_menu()
  {
    FunctionMenu friends_menu = new FunctionMenu(this.on_friends_menu);
    foreach (GCFacebookFriend friend in GCFacebookManager.Instance.Friends)
    {
      friends_menu.insert_into_menu(friend.FullName);
    }

    this.open_sub_menu(friends_menu);
  }

  private void on_system_menu()
  {
    FunctionMenu system_menu = new FunctionMenu(this.on_system_menu);

    system_menu.insert_into_menu("IDs...", this.on_ids_menu);
    system_menu.insert_into_menu("Info...", this.on_info_menu);
    system_menu.insert_into_menu("Metrics...", this.on_metrics_menu);
    system_menu.insert_into_menu("Session...", this.on_session_menu);
    system_menu.insert_into_menu("Flush Now!", ResourceManager.flush);
    system_menu.insert_into_menu("Save", () => Main.save(true));
    system_menu.insert_into_menu("Delete Data & Quit", () => new UnityEngine.GameObject().AddComponent<DebugDataWipe>());

    this.open_sub_menu(system_menu);
  }

  private void on_tapjoy_menu()
  {
    FunctionMenu tapjoy_menu = new FunctionMenu(this.on_tapjoy_menu);

    double last_total_reward = IncentivizeManager.get_points(IncentType.Tapjoy);

    tapjoy_menu.insert_into_menu("Rewards: " + StringDefinitions.double_to_string(last_total_reward, 2, true));
    tapjoy_menu.insert_into_menu("+ 1", () => IncentivizeManager.add_offer_wall_points(new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, 1d), PlayerResourceSource.Debug));
    tapjoy_menu.insert_into_menu("+ 10", () => IncentivizeManager.add_offer_wall_points(new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, 10d), PlayerResourceSource.Debug));
    tapjoy_menu.insert_into_menu("Reset", () => IncentivizeManager.debug_reset_offer_wall_points(0d, PlayerResourceSource.Tapjoy));

    this.open_sub_menu(tapjoy_menu);
  }

  private void on_metrics_menu()
  {
    FunctionMenu metrics_menu = new FunctionMenu(this.on_metrics_menu, 1f);
    metrics_menu.insert_into_menu("Approx Data Sent");
    metrics_menu.insert_into_menu("Bytes: " + GameMetrics.NumBytesSent.ToString("N0"));
    metrics_menu.insert_into_menu("MB: " + (GameMetrics.NumBytesSent / 1024d / 1024d).ToString("N3"));

    this.open_sub_menu(metrics_menu);
  }

  private void on_time_menu()
  {
    FunctionMenu time_menu = new FunctionMenu(this.on_time_menu, 1f);

    time_menu.insert_into_menu("Add Time to Game:");
    time_menu.insert_into_menu("30 Seconds", () => Main.debug_add_time(30d, this.m_quit_on_add_time));
    time_menu.insert_into_menu("1 Minute", () => Main.debug_add_time(60d, this.m_quit_on_add_time));
    time_menu.insert_into_menu("5 Minutes", () => Main.debug_add_time(5d * 60d, this.m_quit_on_add_time));
    time_menu.insert_into_menu("15 Minutes", () => Main.debug_add_time(15d * 60d, this.m_quit_on_add_time));
    time_menu.insert_into_menu("1 Hour", () => Main.debug_add_time(Main.SECONDS_IN_HOUR, this.m_quit_on_add_time));
    time_menu.insert_into_menu("8 Hours", () => Main.debug_add_time(8d * Main.SECONDS_IN_HOUR, this.m_quit_on_add_time));
    time_menu.insert_into_menu("1 Day", () => Main.debug_add_time(Main.SECONDS_IN_DAY, this.m_quit_on_add_time));
    time_menu.insert_into_menu("5 Days", () => Main.debug_add_time(5d * Main.SECONDS_IN_DAY, this.m_quit_on_add_time));
    time_menu.insert_into_menu("1 Week", () => Main.debug_add_time(Main.SECONDS_IN_WEEK, this.m_quit_on_add_time));
    time_menu.insert_into_menu("1 Month", () => Main.debug_add_time(30d * Main.SECONDS_IN_DAY, this.m_quit_on_add_time));
    time_menu.insert_into_menu("6 Months", () => Main.debug_add_time(180d * Main.SECONDS_IN_DAY, this.m_quit_on_add_time));
    time_menu.insert_into_menu("Quit on Add: " + (this.m_quit_on_add_time == true ? "[92CD00]TRUE" : "FALSE"), () => this.m_quit_on_add_time = !this.m_quit_on_add_time);
    time_menu.insert_into_menu("Time Scale...", this.on_time_scale_menu);

    this.open_sub_menu(time_menu);
  }

  private void on_time_scale_menu()
  {
    FunctionMenu time_menu = new FunctionMenu(this.on_time_scale_menu);

    time_menu.insert_into_menu("Time Scale: " + Time.timeScale.ToString("0.00"));
    time_menu.insert_into_menu("Default", () => Time.timeScale = 1f);
    time_menu.insert_into_menu("Max", () => this.change_time_scale(TIME_SCALE_MAX));
    time_menu.insert_into_menu("Min", () => this.change_time_scale(-TIME_SCALE_MAX));
    time_menu.insert_into_menu("+ 1.0", () => this.change_time_scale(1f));
    time_menu.insert_into_menu("- 1.0", () => this.change_time_scale(-1f));
    time_menu.insert_into_menu("+ 0.1", () => this.change_time_scale(TIME_SCALE_MIN));
    time_menu.insert_into_menu("- 0.1", () => this.change_time_scale(-TIME_SCALE_MIN));

    this.open_sub_menu(time_menu);
  }

  private void on_session_menu()
  {
    FunctionMenu session_menu = new FunctionMenu(this.on_session_menu);

    session_menu.insert_into_menu("Session: " + Main.Session);
    session_menu.insert_into_menu("Add...", () => this.on_session_add_menu());
    session_menu.insert_into_menu("Subtract...", () => this.on_session_subtract_menu());
    session_menu.insert_into_menu("[BB0000]Clear", () => Main.debug_set_session(0));

    this.open_sub_menu(session_menu);
  }

  private void on_session_add_menu()
  {
    FunctionMenu session_add_menu = new FunctionMenu(this.on_session_add_menu);

    session_add_menu.insert_into_menu("Session: " + Main.Session);
    session_add_menu.insert_into_menu("+1", () => Main.debug_change_session(1));
    session_add_menu.insert_into_menu("+10", () => Main.debug_change_session(10));
    session_add_menu.insert_into_menu("+100", () => Main.debug_change_session(100));
    session_add_menu.insert_into_menu("+1,000", () => Main.debug_change_session(1000));

    this.open_sub_menu(session_add_menu);
  }

  private void on_session_subtract_menu()
  {
    FunctionMenu session_subtract_menu = new FunctionMenu(this.on_session_subtract_menu);

    session_subtract_menu.insert_into_menu("Session: " + Main.Session);
    session_subtract_menu.insert_into_menu("-1", () => Main.debug_change_session(-1));
    session_subtract_menu.insert_into_menu("-10", () => Main.debug_change_session(-10));
    session_subtract_menu.insert_into_menu("-100", () => Main.debug_change_session(-100));
    session_subtract_menu.insert_into_menu("-1,000", () => Main.debug_change_session(-1000));

    this.open_sub_menu(session_subtract_menu);
  }

  private void on_ids_menu()
  {
    FunctionMenu ids_menu = new FunctionMenu(this.on_ids_menu);
    ids_menu.insert_into_menu("Advertiser ID: " + Main.AdvertiserID);
    ids_menu.insert_into_menu("Vendor ID: " + DeviceUtilities.vendor_id);
    ids_menu.insert_into_menu("FB App ID: " + Facebook.Unity.FB.AppId);
    ids_menu.insert_into_menu("FB User ID: " + GCFacebookManager.Instance.CurrentUser.Id);
    this.open_sub_menu(ids_menu);
  }

  private void on_currency_premium_sale_menu()
  {
    FunctionMenu sale_menu = new FunctionMenu(this.on_currency_premium_sale_menu, 1f);

    if (CurrencyPremiumSale.SecondsRemaining > 0d)
    {
      sale_menu.insert_into_menu("Remaining: " + StringDefinitions.build_timer(CurrencyPremiumSale.SecondsRemaining));
      sale_menu.insert_into_menu("End in 5:00", () => CurrencyPremiumSale.start(300d));
      sale_menu.insert_into_menu("End in 1:00", () => CurrencyPremiumSale.start(60d));
      sale_menu.insert_into_menu("End now", () => CurrencyPremiumSale.start(0d));

      System.DateTime timer_expiration_time_local2 = Main.DEFAULT_DATE.AddSeconds(InternalInterstitialStarterPack.TimeCanShow).ToLocalTime();
      sale_menu.insert_into_menu(string.Format("Auto Show: {0} {1}", timer_expiration_time_local2.ToShortDateString(), timer_expiration_time_local2.ToLongTimeString()));
      sale_menu.insert_into_menu("Remaining: " + StringDefinitions.build_timer((double)InternalInterstitialCurrencyPremiumSale.SecondsUntilCanShow));
      sale_menu.insert_into_menu("Ready in 5:00", () => {  });
      sale_menu.insert_into_menu("Ready in 1:00", () => {  });
      sale_menu.insert_into_menu("Ready now", () => {  });
    }
    else
    {
      sale_menu.insert_into_menu("Start Now", () => CurrencyPremiumSale.start(Main.SECONDS_IN_DAY));
    }

    this.open_sub_menu(sale_menu);
  }

  private void on_midas_tap_menu()
  {
    FunctionMenu ui_menu = new FunctionMenu(this.on_midas_tap_menu, 1f);

    ui_menu.insert_into_menu("Current Tier: " + TapManager.MidasTierCurrent);
    ui_menu.insert_into_menu("Reset", () => TapManager.debug_set_midas_tier(KingdomManager.ActiveLineage, -1));

    if (TapManager.MidasTierCurrent < TapManager.MidasTierMax)
    {
      ui_menu.insert_into_menu("+1", () => TapManager.increment_midas_tier(KingdomManager.ActiveLineage));

      System.DateTime timer_expiration_time_local2 = Main.DEFAULT_DATE.AddSeconds(InternalInterstitialMidasTap.TimeCanShow).ToLocalTime();
      ui_menu.insert_into_menu(string.Format("Auto Show: {0} {1}", timer_expiration_time_local2.ToShortDateString(), timer_expiration_time_local2.ToLongTimeString()));
      ui_menu.insert_into_menu("Remaining: " + StringDefinitions.build_timer(InternalInterstitialMidasTap.SecondsUntilCanShow));
      ui_menu.insert_into_menu("Ready in 5:00", () => {  });
      ui_menu.insert_into_menu("Ready in 1:00", () => {  });
      ui_menu.insert_into_menu("Ready now", () => {  });
    }

    this.open_sub_menu(ui_menu);
  }

  private void on_starter_pack_menu()
  {
    FunctionMenu ui_menu = new FunctionMenu(this.on_starter_pack_menu, 1f);

    int player_level = PlayerManager.Level;
    if (StarterPack.IsAvailable == true && player_level >= ABVariables.STARTER_PACK_REQUIRED_LEVEL.Value)
    {
      System.DateTime timer_expiration_time_local2 = Main.DEFAULT_DATE.AddSeconds(InternalInterstitialStarterPack.TimeCanShow).ToLocalTime();
      ui_menu.insert_into_menu(string.Format("Auto Show: {0} {1}", timer_expiration_time_local2.ToShortDateString(), timer_expiration_time_local2.ToLongTimeString()));
      ui_menu.insert_into_menu("Remaining: " + StringDefinitions.build_timer(InternalInterstitialStarterPack.SecondsUntilCanShow));
      ui_menu.insert_into_menu("Ready in 5:00", () => {  });
      ui_menu.insert_into_menu("Ready in 1:00", () => {  });
      ui_menu.insert_into_menu("Ready now", () => {  });
    }
    else if (ProductManager.HasPurchasedProductIAP == true)
    {
      ui_menu.insert_into_menu("Unavailable::HasPurchasedProductIAP");
    }
    else
    {
      ui_menu.insert_into_menu("Required Level: " + ABVariables.STARTER_PACK_REQUIRED_LEVEL.Value);
    }

    this.open_sub_menu(ui_menu);
  }

  private void on_currency_premium_subscription_menu()
  {
    FunctionMenu ui_menu = new FunctionMenu(this.on_currency_premium_subscription_menu, 1f);

    if (CurrencyPremiumSubscription.SecondsRemaining > 0d)
    {
      System.DateTime end_time = Main.DEFAULT_DATE.AddSeconds(CurrencyPremiumSubscription.SecondsRemaining).ToLocalTime();
      ui_menu.insert_into_menu(string.Format("Time Ends: {0} {1}", end_time.ToShortDateString(), end_time.ToLongTimeString()));
      ui_menu.insert_into_menu("Remaining: " + StringDefinitions.build_timer(CurrencyPremiumSubscription.SecondsRemaining));
      ui_menu.insert_into_menu("End in 5:00", () => {  });
      ui_menu.insert_into_menu("End in 1:00", () => {  });
      ui_menu.insert_into_menu("End now", () => {  });
      ui_menu.insert_into_menu(SEPARATOR);
    }
    else
    {
      ui_menu.insert_into_menu("Show Offer", () => PopupManager.get<PopupCurrencyPremiumSubscriptionOffer>().show());
    }

    this.open_sub_menu(ui_menu);
  }

  private void on_vip_menu()
  {
    FunctionMenu ui_menu = new FunctionMenu(this.on_vip_menu, 1f);

    ui_menu.insert_into_menu("VIP Resource...", () => { this.on_resource_sub_menu(PlayerResourceType.VIP); });
    ui_menu.insert_into_menu(SEPARATOR);

    if (VIPManager.SecondsRemaining > 0d)
    {
      System.DateTime end_time = Main.DEFAULT_DATE.AddSeconds(VIPManager.SecondsRemaining).ToLocalTime();
      ui_menu.insert_into_menu(string.Format("Time Ends: {0} {1}", end_time.ToShortDateString(), end_time.ToLongTimeString()));
      ui_menu.insert_into_menu("Remaining: " + StringDefinitions.build_timer(VIPManager.SecondsRemaining));
      ui_menu.insert_into_menu("End in 5:00", () => {  });
      ui_menu.insert_into_menu("End in 1:00", () => {  });
      ui_menu.insert_into_menu("End now", () => {  });
      ui_menu.insert_into_menu(SEPARATOR);
    }

    ui_menu.insert_into_menu("Gems: " + StringDefinitions.build_percent(VIPManager.CoefficientCurrencyPremium, 0));
    ui_menu.insert_into_menu("Bizbots: " + StringDefinitions.build_percent(VIPManager.CoefficientCurrencyPrestige, 0));
    ui_menu.insert_into_menu("[BB0000]RESET", () => {  });

    this.open_sub_menu(ui_menu);
  }

  private void change_time_scale(float delta)
  {
    Time.timeScale = Mathf.Clamp(Time.timeScale + delta, TIME_SCALE_MIN, TIME_SCALE_MAX);
  }

  private void change_resource_amount(PlayerResourceType resource_type, double delta)
  {
    if (delta > 0)
    {
      PlayerResourceManager.add_amount(resource_type, delta, PlayerResourceSource.Debug);
    }
    else
    {
      PlayerResourceManager.remove_amount(resource_type, Math.Abs(delta), PlayerResourceSource.Debug);
    }

    PopupManager.queue_pending_popups();
  }

  private void set_resource_amount(PlayerResourceType resource_type, int amount)
  {
    PlayerResourceManager.set_amount(resource_type, amount, PlayerResourceSource.Debug);
    PopupManager.queue_pending_popups();
  }

  private void advisor_gacha_spin()
  {
    this.close_popup_list();

    ProductAdvisorGachaSpin product = ProductManager.ProductsAdvisorGachaSpin[1];
    PlayerResourceManager.add_amount(product.Price, PlayerResourceSource.Debug);
    product.finalize_purchase(ProductSource.Gacha, false);
    ScreenManager.get<ScreenAdvisorGachaSpin>().show();
  }

  #region Info Methods
  private void toggle_fps_info()
  {
    if (this.m_fps_counter == null)
    {
      this.m_fps_counter = this.gameObject.AddComponent<FPSCounter>();
      this.add_info_tracking(this.get_fps_info);
      this.add_info_tracking(this.get_average_fps_info);
      this.add_info_tracking(this.get_lowest_fps_info);
    }
    else
    {
      this.remove_info_tracking(this.get_fps_info);
      this.remove_info_tracking(this.get_average_fps_info);
      this.remove_info_tracking(this.get_lowest_fps_info);
      Destroy(this.m_fps_counter);
    }
  }

  private string get_fps_info()
  {
    return "Fps: " + this.m_fps_counter.FPS.ToString("f2");
  }

  private string get_average_fps_info()
  {
    return "Avg: " + this.m_fps_counter.AverageFPS.ToString("f2");
  }

  private string get_lowest_fps_info()
  {
    if (this.m_fps_counter.LowestFPS == float.MaxValue)
    {
      return "Low: Waiting";
    }

    return "Low: " + this.m_fps_counter.LowestFPS.ToString("f2");
  }

  private void toggle_date_time_info()
  {
    if (this.m_info_functions.Contains(this.get_date_time_info) == true)
    {
      this.remove_info_tracking(this.get_date_time_info);
    }
    else
    {
      this.add_info_tracking(this.get_date_time_info);
    }
  }

  private string get_date_time_info()
  {
    System.DateTime local_date = Main.Date.ToLocalTime();
    return string.Format("Current Date:\n{0} {1}\nCurrent Time:\n{2}",
        local_date.ToShortDateString(), local_date.ToLongTimeString(), Main.CurrentTime.ToString("N3"));
  }

  private void toggle_interstitial_info()
  {
    if (this.m_info_functions.Contains(this.get_interstitial_placement_info) == true)
    {
      this.remove_info_tracking(this.get_interstitial_placement_info);
      this.remove_info_tracking(this.get_interstitial_status_info);
    }
    else
    {
      this.add_info_tracking(this.get_interstitial_placement_info);
      this.add_info_tracking(this.get_interstitial_status_info);
    }
  }

  private string get_interstitial_placement_info()
  {
    return "Last Placement: " + AdManager.LastPlacementName;
  }

  private string get_interstitial_status_info()
  {
    return "Last Status: " + AdManager.LastStatus;
  }
  #endregion

  #region Position Methods
  private void change_anchor()
  {
    this.m_anchor_secondary.side = this.m_anchor_primary.side;

    if (this.m_anchor_primary.side == UIAnchor.Side.BottomLeft)
    {
      this.m_anchor_primary.side = UIAnchor.Side.BottomRight;
    }
    else
    {
      this.m_anchor_primary.side = UIAnchor.Side.BottomLeft;
    }

    // Close the dropdown so it's menu doesn't show oddly
    this.m_popup_list.Close();

    // We want to flip the sign so that the debug window appears on the other side
    this.m_popup_list.transform.localPosition = new Vector3(-this.m_popup_list.transform.localPosition.x, this.m_popup_list.transform.localPosition.y, 0f);

    this.reposition_info();

    SaveSystem.set_enum(SAVE_KEY_ANCHOR, this.m_anchor_primary.side);
  }

  private void reposition_info()
  {
    this.m_label_info.transform.localPosition = new Vector3(this.m_anchor_secondary.side == UIAnchor.Side.BottomRight ?
        -this.m_background_info.width - this.m_background_info.transform.localPosition.x : 0f, 0f, 0f);
  }
  #endregion

  #region Menu UI Methods
  private void close_popup_list()
  {
    GameHelper.wait_to_call(this, () =>
    {
      NGUITools.SetActive(this.m_button_up.gameObject, false);
      NGUITools.SetActive(this.m_button_down.gameObject, false);
      this.m_popup_list.Close();
    },
    TIME_SCALE_MIN);
  }

  private void set_current_menu(FunctionMenu menu)
  {
    this.m_current_menu = menu;

    // Has a backup way to can get back to the main menu
    if (this.m_current_menu.FunctionDictionary.ContainsKey(BACK_SELECTION) == false && menu.Populate != this.create_main_menu)
    {
      this.m_current_menu.insert_into_menu(BACK_SELECTION, this.go_back_a_menu);
    }

    this.m_popup_list.items = new List<string>();

    List<string> keys = new List<string>(this.m_current_menu.FunctionDictionary.Keys);
    for (int i = this.m_function_index; i < keys.Count && this.m_popup_list.items.Count < NUM_ITEMS; i++)
    {
      this.m_popup_list.items.Add(keys[i]);
    }

    string last = this.m_popup_list.items.last();
    if (last != BACK_SELECTION && menu.Populate != this.create_main_menu)
    {
      this.m_popup_list.items.Add(BACK_SELECTION);
    }
  }

  private void refresh_buttons()
  {
    if (this.m_popup_list.isOpen == false)
    {
      NGUITools.SetActive(this.m_button_up.gameObject, false);
      NGUITools.SetActive(this.m_button_down.gameObject, false);
      return;
    }

    NGUITools.SetActive(this.m_button_up.gameObject, this.m_function_index > 0);
    NGUITools.SetActive(this.m_button_down.gameObject, this.m_current_menu.FunctionDictionary.Keys.Count > this.m_function_index + NUM_ITEMS);

    Vector3 offset = new Vector3((this.m_anchor_primary.side == UIAnchor.Side.BottomLeft ? this.m_popup_list.get_background_width() : 0f) - 4f, 5f, 0f);
    this.m_button_up.transform.position = this.m_popup_list.get_label_position(0);
    this.m_button_down.transform.position = this.m_popup_list.get_label_position(this.m_popup_list.items.Count - 2);
    this.m_button_up.transform.localPosition += offset;
    this.m_button_down.transform.localPosition += offset;
    this.m_button_down.pivot = this.m_button_up.pivot = this.m_anchor_primary.side == UIAnchor.Side.BottomLeft ? UIWidget.Pivot.TopLeft : UIWidget.Pivot.TopRight;
    this.m_button_up.ResizeCollider();
    this.m_button_down.ResizeCollider();
  }

  private void open_sub_menu(FunctionMenu menu, bool add_to_stack = true)
  {
    // Need to close and reopen to reset the widget
    this.m_popup_list.Close();

    if (this.m_menu_stack.Count > 0 && this.m_menu_stack.Peek().Name == menu.Name)
    {
      add_to_stack = false;
    }

    if (add_to_stack == true)
    {
      // No sub menus need this number of items
      this.m_function_index = 0;
      this.m_menu_stack.Push(menu);
    }

    this.set_current_menu(menu);
    this.m_popup_list.OnClick();

    this.refresh_buttons();

    if (menu.CanClickRepeat == true && this.m_popup_list.DropDownList != null)
    {
      foreach (Transform child in this.m_popup_list.DropDownList.transform)
      {
        OnClickRepeater repeater = child.gameObject.AddComponent<OnClickRepeater>();
        repeater.Message = "OnPress";
        repeater.ClickRate = this.m_repeater_click_rate;
        repeater.Delay = this.m_repeater_delay;
      }
    }
  }

  private void refresh_menu()
  {
    if (this.m_current_menu == null)
    {
      return;
    }

    this.m_current_menu.Populate();
    this.m_last_refresh_time = Time.time;
  }

  private void go_back_a_menu()
  {
    // No sub menus need this number of items
    this.m_function_index = 0;

    if (this.m_menu_stack.Count > 1)
    {
      this.m_menu_stack.Pop();
      this.open_sub_menu(this.m_menu_stack.Peek(), false);
    }
    else
    {
      this.m_popup_list.Close();
    }
  }
  #endregion

  #region Information Methods
  private void add_info_tracking(Func<string> info_func)
  {
    if (this.m_info_functions.Count == 0)
    {
      NGUITools.SetActive(this.m_label_info.gameObject, true);
    }
    else if (this.m_info_functions.Contains(info_func) == true)
    {
      return;
    }

    this.m_info_functions.Add(info_func);
  }

  private void remove_info_tracking(Func<string> info_func)
  {
    this.m_info_functions.Remove(info_func);

    if (this.m_info_functions.Count == 0)
    {
      NGUITools.SetActive(this.m_label_info.gameObject, false);
    }
  }

  private void clear_info()
  {
    this.m_info_functions.Clear();
    NGUITools.SetActive(this.m_label_info.gameObject, false);
  }
  #endregion

  #region Event Listeners
  private void on_screen_resize_listener()
  {
    this.toggle_game_object();
  }

  private void on_popup_show_listener(PopupBase popup)
  {
    if (this.m_popup_list.isOpen == true)
    {
      this.m_popup_list.Close();
      this.refresh_buttons();
    }
  }

  private void on_tutorial_show_listener(TutorialBase tutorial)
  {
    if (this.m_popup_list.isOpen == true)
    {
      this.m_popup_list.Close();
    }

    NGUITools.SetActive(this.m_button_skip, true);
  }

  private void on_tutorial_dismiss_listener(TutorialBase tutorial)
  {
    NGUITools.SetActive(this.m_button_skip, false);
  }
  #endregion

  #region Internal Methods
  private void toggle_game_object()
  {
    if (this.gameObject.activeSelf == true)
    {
      // Prevents screen resizing issue that occurs when disabling anchors
      this.gameObject.SetActive(false);
      this.gameObject.SetActive(true);

      // Need to reset the dropdowns
      if (this.m_popup_list.isOpen == true)
      {
        this.refresh_menu();
      }
    }
  }

  private void show_if_available()
  {
    this.refresh_buttons();

    if (TutorialManager.is_any_active() == true)
    {
      return;
    }

    NGUITools.SetActive(this.m_panel.gameObject, true);

    if (this.m_popup_list.isOpen == true)
    {
      this.refresh_menu();
    }
  }
  #endregion

  private void Update()
  {
    #region Information Related updating
    if (this.m_label_info.gameObject.activeSelf == true && this.m_info_functions.Count > 0)
    {
      string info = this.m_info_functions[0]();
      for (int i = 1; i < this.m_info_functions.Count; i++)
      {
        info += "\n" + this.m_info_functions[i]();
      }

      this.m_label_info.text = info;
      this.reposition_info();
    }
    #endregion

    if (this.m_popup_list.isOpen == false)
    {
      return;
    }

    // Mouse Scrollwheel
    float wheel_amount = Input.GetAxis("Mouse ScrollWheel");
    if (wheel_amount > 0f)
    {
      this.on_up_click();
    }
    else if (wheel_amount < 0f)
    {
      this.on_down_click();
    }
    // Passive Refresh
    else if (this.m_current_menu.AutoRefreshInterval > 0f && Time.time - this.m_last_refresh_time >= this.m_current_menu.AutoRefreshInterval)
    {
      this.refresh_menu();
    }
  }
}
