using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// This class represents the PopupPrestige.
/// </summary>
public class PopupPrestige : PopupScrollable
{
  #region Events
  /// <summary>
  /// Raised when the user performs a premium prestige.
  /// </summary>
  public static event Action<PlayerResourceType, double, PlayerResourceChangeData> on_premium_prestige_event;
  #endregion
  
  #region Constants
  /// <summary>
  /// Defines how often PopupPrestige rebuilds itself while it is on-screen.
  /// </summary>
  private const float REFRESH_DELAY = 1.0f;
  #endregion

  #region Serialized
  /// <summary>
  /// Defines the number of tiers that we permit to be visible prior to having a resource to spend on it.
  /// </summary>
  [SerializeField]
  private int m_unaffordable_prestige_tiers;
  
  /// <summary>
  /// Defines the prestige count that must be reached before the quick buy functionality is available.
  /// </summary>
  [SerializeField]
  private int m_quick_buy_prestige_count;
  #endregion
  
  #region References
  /// <summary>
  /// References the player resource widget for currency prestige.
  /// </summary>
  [SerializeField]
  private WidgetPlayerResource m_widget_currency_prestige;
  
  /// <summary>
  /// References the player resource widget for medallions prestige without reset.
  /// </summary>
  [SerializeField]
  private WidgetPlayerResource m_widget_prestige_without_reset;
  
  /// <summary>
  /// References the button that completely resets progression.
  /// </summary>
  [SerializeField]
  private UIButton m_button_claim;
  
  /// <summary>
  /// References the label that describes the prestige it will achieve when it is clicked.
  /// </summary>
  [SerializeField]
  private UILabel m_label_claim;
  
  /// <summary>
  /// References the label header to display above the currently owned currency prestige label.
  /// </summary>
  [SerializeField]
  private UILabel m_label_current_header;
  
  /// <summary>
  /// References the label header to display above the potential currency prestige label.
  /// </summary>
  [SerializeField]
  private UILabel m_label_potential_header;
  
  /// <summary>
  /// References the label header describing an income bonus for currency prestiges.
  /// </summary>
  [SerializeField]
  private UILabel m_label_profit_bonus_header;
  
  /// <summary>
  /// References the label describing an income bonus for each currency prestige.
  /// </summary>
  [SerializeField]
  private UILabel m_label_profit_bonus_per_currency_prestige;
  
  /// <summary>
  /// References the popup title.
  /// </summary>
  [SerializeField]
  private UILabel m_label_title;
  
  /// <summary>
  /// References the displays used to show the prestige reward that will be earned.
  /// </summary>
  [SerializeField]
  private GameObject[] m_display_potential;
  
  /// <summary>
  /// References the displays used to show the advisor prestige reward that will be earned.
  /// </summary>
  [SerializeField]
  private GameObject[] m_display_potential_advisor;
  
  /// <summary>
  /// References the displays used to show the advisor prestige reward that will be earned.
  /// </summary>
  [SerializeField]
  private GameObject[] m_display_potential_advisor_vip;
  
  /// <summary>
  /// References the displays used to show the prestige reward that will be earned.
  /// </summary>
  [SerializeField]
  private GameObject[] m_display_potential_vip;
  
  /// <summary>
  /// References the displays used to show stuff for lineage a currency prestige.
  /// </summary>
  [SerializeField]
  private GameObject[] m_display_currency_prestige_a;
  
  /// <summary>
  /// References the displays used to show stuff for lineage b currency prestige.
  /// </summary>
  [SerializeField]
  private GameObject[] m_display_currency_prestige_b;
  
  /// <summary>
  /// References the displays used to show the currency prestigebonus.
  /// </summary>
  [SerializeField]
  private GameObject[] m_display_profit_bonus;
  
  /// <summary>
  /// References the displays used to show the currency prestige bonus with an advisor bonus involved.
  /// </summary>
  [SerializeField]
  private GameObject[] m_display_profit_bonus_advisor;
  
  /// <summary>
  /// References the labels that display the current currency prestige bonus.
  /// </summary>
  [SerializeField]
  private UILabel[] m_label_profit_bonus_current;
  
  /// <summary>
  /// References the labels that display how much the owner's bonus would increase.
  /// </summary>
  [SerializeField]
  private UILabel[] m_label_profit_bonus_delta;
  
  /// <summary>
  /// References the label for the prestige amount that would be claimed.
  /// </summary>
  [SerializeField]
  private UILabel[] m_label_prestige_delta;
  #endregion

  #region Private Variables
  /// <summary>
  /// The lineage that this popup is currently displaying.
  /// </summary>
  private LineageType m_lineage_type = LineageType.Invalid;
  #endregion

  #region Properties
  /// <summary>
  /// Gets a value indicating whether quick buy is available.
  /// </summary>
  /// <value><c>true</c> if this instance is quick buy available; otherwise, <c>false</c>.</value>
  public bool IsQuickBuyAvailable
  {
    get
    {
      return (Statistics.NumPrestiges >= m_quick_buy_prestige_count);
    }
  }
  
  /// <summary>
  /// Gets the button claim Transform.
  /// </summary>
  /// <value>The button claim Transform.</value>
  public Transform ButtonClaimTransform
  {
    get
    {
      return m_button_claim.transform;
    }
  }
  
  /// <summary>
  /// Gets the widget currency prestige.
  /// </summary>
  /// <value>The widget currency prestige.</value>
  public WidgetPlayerResource WidgetCurrencyPrestige
  {
    get
    {
      return m_widget_currency_prestige;
    }
  }
  #endregion

  #region Methods
  /// <summary>
  /// Raises the claim click event.
  /// </summary>
  public void on_claim_click()
  {
    // The active lineage is read fresh here rather than from m_lineage_type, so the check always
    // uses the kingdom manager's current lineage.
    LineageType lineage_type = MonoBehaviourSingleton<KingdomManager>.Instance.ActiveLineage;
    PlayerResourceType resource_type = KingdomManager.CURRENCY_PRESTIGE[lineage_type];
    double prestige_amount = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(resource_type);
    double potential_amount = MonoBehaviourSingleton<Player>.Instance.get_potential_currency_prestige(lineage_type);

    // Warns when the reset would earn less than half of the suggested share of what is owned. With
    // 100 owned and a suggested factor of 0.2, anything under 10 triggers the warning.
    if (potential_amount < prestige_amount * ABVariables.MENU_SUGGESTED_PRESTIGE_AMOUNT.Value * 0.5)
    {
      // The confirmation popup only opens through this callback, so the warning must be accepted
      // before the reset can be confirmed.
      MonoBehaviourSingleton<PopupManager>.Instance.get<PopupPrestigeWarning>().show(Localization.Get("TITLE_PRESTIGE_WARNING"), Localization.Get("DESCRIPTION_PRESTIGE_WARNING"), () =>
      {
        MonoBehaviourSingleton<PopupManager>.Instance.get<PopupPrestigeConfirmation>().show();
      });
    }
		else
		{
	    MonoBehaviourSingleton<PopupManager>.Instance.get<PopupPrestigeConfirmation>().show();
		}
  }
  
  /// <summary>
  /// Raised when one of the perks is clicked.
  /// </summary>
  /// <param name="perk">Perk.</param>
  public void on_perk_click(PerkPrestige perk)
  {
    // Active perks are already owned, so a second click never charges again.
    if (perk == null || perk.IsActive) return;

    // Checking first gives a clear error message. The removal result below is still checked,
    // because the removal itself can fail.
    if (!MonoBehaviourSingleton<PlayerResourceManager>.Instance.has_amount(perk.Cost))
    {
      MonoBehaviourSingleton<PopupManager>.Instance.get<PopupGenericMessage>().show(Localization.Get("TITLE_ERROR"), Localization.Get("ERROR_NOT_ENOUGH_CURRENCY"));
      return;
    }

    // The perk is activated only after the cost has actually been removed.
    if (!MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(perk.Cost, PlayerResourceSource.Perk)) return;

    perk.activate(PerkPrestige.ActivateSource.Buy);

    // The labels are refreshed before the list is rebuilt, so the bought perk drops out in the
    // same frame.
    refresh();

    m_scrollable_base.update_data(this.fetch_data());
  }

  /// <summary>
  /// Fetches the data.
  /// </summary>
  /// <returns>The data.</returns>
  protected override ISortable[] fetch_data()
  {
    // Before on_show_start runs there is no lineage to look up perks for, so the list is empty.
    if (m_lineage_type == LineageType.Invalid)
    {
      return new ISortable[0];
    }
    
    // A zero cost here means the quick buy perk is hidden below.
    int quick_buy_cost = 0;
    double quick_buy_benefit = 0.0;
    if (this.IsQuickBuyAvailable)
    {
      MonoBehaviourSingleton<PerkManager>.Instance.get_quick_buy_info(out quick_buy_cost, out quick_buy_benefit);
    }

    // The list is sized to the full lineage perk count, which is an upper bound on what is kept.
    List<PerkPrestige> perk_list = new List<PerkPrestige>(MonoBehaviourSingleton<PerkManager>.Instance.LineagePerks[m_lineage_type].Count);
    int unavailable_count = 0;
    for (int i = 0; i < MonoBehaviourSingleton<PerkManager>.Instance.LineagePerks[m_lineage_type].Count; i++)
    {
      PerkPrestige perk = MonoBehaviourSingleton<PerkManager>.Instance.LineagePerks[m_lineage_type][i];
      
      // Perks that are already bought are never listed.
      if (perk.IsActive) continue;
      if (perk.PerkType == PerkPrestigeType.QuickBuy && quick_buy_cost == 0) continue;
      
      // Each unaffordable perk counts toward the tier limit. When the limit is 2, the third
      // unaffordable perk stops the loop. Every later perk is dropped even if it is affordable,
      // which assumes the perks are ordered by requirement.
      if (!MonoBehaviourSingleton<PlayerResourceManager>.Instance.has_amount(perk.Requirement))
      {
        ++unavailable_count;
        if (unavailable_count > m_unaffordable_prestige_tiers) break;
      }
      
      perk_list.Add(perk);
    }
    return perk_list.ToArray();

  }
  
  /// <summary>
  /// Raises the show start event.
  /// </summary>
  protected override void on_show_start()
  {
    // The lineage is captured on each show, so switching lineage between showings relabels the
    // popup.
    base.on_show_start();

    m_lineage_type = MonoBehaviourSingleton<KingdomManager>.Instance.ActiveLineage;
    PlayerResourceType resource_type = KingdomManager.CURRENCY_PRESTIGE[m_lineage_type];
    string resource_name_plural = StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL[resource_type];

    m_widget_currency_prestige.change_player_resource_type(resource_type);

    m_label_claim.text = Localization.Format("LABEL_ACTIVATE_CURRENCY_PRESTIGE", resource_name_plural);
    m_label_current_header.text = Localization.Format("PHRASE_CURRENTLY_OWNED", resource_name_plural);
    m_label_potential_header.text = Localization.Format("PHRASE_ACTIVATE_PRESTIGE_CURRENCY", resource_name_plural);
    m_label_profit_bonus_header.text = Localization.Format("PHRASE_PROFIT_BONUS_PER_PRESTIGE_CURRENCY", StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE[resource_type]);
    m_label_title.text = resource_name_plural;

    NGUITools.SetActive(m_display_currency_prestige_a, m_lineage_type == LineageType.A);
    NGUITools.SetActive(m_display_currency_prestige_b, m_lineage_type == LineageType.B);
    
    // The list must be rebuilt before the coroutine starts. The coroutine's first refresh calls
    // m_scrollable_base.refresh(), which works on this data.
    m_scrollable_base.rebuild(this.fetch_data());
    // This coroutine loops forever and redraws every REFRESH_DELAY seconds while it runs.
    this.StartCoroutine(this.refresh_coroutine());

    // Suppress prestige notice when the user opens prestige
    if (MonoBehaviourSingleton<NoticeManager>.Instance.is_notice_active(NoticeType.Prestige))
    {
      MonoBehaviourSingleton<NoticeManager>.Instance.IsPrestigeSuppressed = true;
    }

    // Perform the premium prestige if we are supposed to
    if (PopupPrestigeConfirmation.PendingPremiumPrestige)
    {
      this.perform_premium_prestige();
    }
  }

  /// <summary>
  /// Refreshes the display.
  /// </summary>
  private void refresh()
  {
    // Calls that arrive before the first show do nothing, because there is no lineage to read yet.
    if(m_lineage_type == LineageType.Invalid)
    {
      return;
    }

    bool vip_active = MonoBehaviourSingleton<VIPManager>.Instance.CoefficientCurrencyPrestige > 0.0d;
    bool advisor_active = MonoBehaviourSingleton<AdvisorManager>.Instance.get_total_value(PerkType.PrestigePotency, m_lineage_type) > double.Epsilon;
    bool advisor_bonus_active = MonoBehaviourSingleton<AdvisorManager>.Instance.get_total_value(PerkType.CurrencyPrestigePotency, m_lineage_type) > double.Epsilon;
    // All four potential displays are hidden first, so exactly one of the branches below turns its
    // own display on.
    NGUITools.SetActive(m_display_potential_advisor, false);
    NGUITools.SetActive(m_display_potential_advisor_vip, false);
    NGUITools.SetActive(m_display_potential, false);
    NGUITools.SetActive(m_display_potential_vip, false);
    
    if(advisor_active && !vip_active)
    {
      NGUITools.SetActive(m_display_potential_advisor, true);
    }
    else if(advisor_active && vip_active)
    {
      NGUITools.SetActive(m_display_potential_advisor_vip, true);
    }
    else if (!advisor_active && !vip_active)
    {
      NGUITools.SetActive(m_display_potential, true);
    }
    else if (!advisor_active && vip_active)
    {
      NGUITools.SetActive(m_display_potential_vip, true);
    }

    NGUITools.SetActive(m_display_profit_bonus_advisor, advisor_bonus_active);
    NGUITools.SetActive(m_display_profit_bonus, !advisor_bonus_active);
    NGUITools.SetActive(m_widget_prestige_without_reset, MonoBehaviourSingleton<PlayerResourceManager>.Instance.has_amount(PlayerResourceType.PrestigeWithoutReset, 1));
    
    double potential_prestige_delta = MonoBehaviourSingleton<Player>.Instance.get_potential_currency_prestige(m_lineage_type);
    double current_prestige = MonoBehaviourSingleton<PlayerResourceManager>.Instance.get_amount(KingdomManager.CURRENCY_PRESTIGE[m_lineage_type]);
    double current_profit_bonus = MonoBehaviourSingleton<Player>.Instance.get_prestige_income_bonus(m_lineage_type);
    // MaxValue is treated as an unusable potential. The bonus then shows as zero, and the claim
    // button is disabled below.
    double potential_profit_bonus = (potential_prestige_delta < double.MaxValue) ? MonoBehaviourSingleton<Player>.Instance.get_prestige_income_bonus(m_lineage_type, potential_prestige_delta) : 0;

    UIHelper.set_text(m_label_prestige_delta, StringDefinitions.build_string(potential_prestige_delta, 1));
    UIHelper.set_text(m_label_profit_bonus_current, StringDefinitions.build_percent(current_profit_bonus, 0));
    UIHelper.set_text(m_label_profit_bonus_delta, StringDefinitions.build_percent(potential_profit_bonus, 1));
    // This shows the bonus for a single unit. It shows the bonus for zero units when nothing is
    // owned yet.
    m_label_profit_bonus_per_currency_prestige.text = StringDefinitions.build_percent(MonoBehaviourSingleton<Player>.Instance.get_prestige_income_bonus(m_lineage_type, (current_prestige > 0) ? 1.0d : 0.0d), 0);
    // The claim is offered only when a finite, positive amount would be gained.
    m_button_claim.IsAvailable = (potential_prestige_delta > 0 && potential_prestige_delta < double.MaxValue);

    m_scrollable_base.refresh();
  }
  
  /// <summary>
  /// Refreshes the display.
  /// </summary>
  private IEnumerator refresh_coroutine()
  {
    while (true)
    {
      this.refresh();
      
      yield return new WaitForSeconds(REFRESH_DELAY);
    }
  }

  /// <summary>
  /// Performs the premium prestige.
  /// </summary>
  private void perform_premium_prestige()
  {
    // Remove the prestige resources via premium currency
    PlayerResourceChangeData cost = MonoBehaviourSingleton<Player>.Instance.PrestigePremiumCurrencyCost;
    // Nothing happens when the premium cost cannot be paid. The pending state is not cleared in
    // this method.
    if (!MonoBehaviourSingleton<PlayerResourceManager>.Instance.remove_amount(cost, PlayerResourceSource.Prestige)) return;

    // Input stays off until the flyoff animation ends.
    this.disable_input(this);

    // The potential must be read before perform_prestige, which presumably resets the amounts it
    // is based on. It is used for the flyoffs and for the event.
    double potential_prestige = MonoBehaviourSingleton<Player>.Instance.get_potential_currency_prestige(m_lineage_type);
    // The widget is paused so the flyoffs can animate the gain instead of the number jumping at
    // once.
    m_widget_currency_prestige.pause();
    MonoBehaviourSingleton<Player>.Instance.perform_prestige(false);
    
    m_scrollable_base.rebuild(this.fetch_data());

    // Any lineage other than A or B gets no flyoff, and input is re-enabled after no delay.
    float processing_delay = 0.0f;
    switch(m_lineage_type)
    {
    case LineageType.A:
      processing_delay = MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffPopupCurrencyPrestigeA00>(potential_prestige, 1.0f, m_button_claim.transform, false, true);
      break;
      
    case LineageType.B:
      processing_delay = MonoBehaviourSingleton<FlyoffManager>.Instance.show_resource_flyoffs<FlyoffPopupCurrencyPrestigeB00>(potential_prestige, 1.0f, m_button_claim.transform, false, true);
      break;
    }
    
    // Input is re-enabled once the flyoff delay returned above has passed.
    GameHelper.wait_to_call(this, () =>
    {
      this.enable_input(this);
    }, processing_delay, false);

    // Broadcast the premium prestige
    if (on_premium_prestige_event != null)
    {
      on_premium_prestige_event(KingdomManager.CURRENCY_PRESTIGE[m_lineage_type], potential_prestige, cost);
    }
  }
  #endregion
}
