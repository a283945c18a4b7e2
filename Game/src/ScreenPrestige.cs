/*
 * Shows the prestige state for the active lineage together with a scrollable list of prestige
 * perks. On show it records the active lineage, labels everything with that lineage's prestige
 * currency, rebuilds the list and starts a refresh loop. While either effect coroutine runs, that
 * loop skips refreshes. The two coroutine fields serve as shared busy flags: one covers prestige
 * flyoff effects, the other covers perk purchase effects, and while either is set the click
 * handlers return early and input is disabled. The claim button does not prestige here; it
 * dismisses the screen and opens a warning or a confirmation popup.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ScreenPrestige : ScreenScrollable
{
    /// <summary>
    /// Passed to PlayerManager.is_prestige_premature to choose between the warning popup and the
    /// confirmation popup.
    /// </summary>
    private const double PREMATURE_COEFFICIENT = 0.5;
    
    /// <summary>
    /// How many perks with an unmet requirement fetch_data still lists on the inactive tab. With 2,
    /// the first two unmet perks are listed and the third one ends the list.
    /// </summary>
    [SerializeField] private int                 m_unaffordable_prestige_tiers;
    [SerializeField] private Transform           m_widget_anchor_prestige;
    [SerializeField] private WidgetPlayerResource        m_widget_currency_prestige;
    [SerializeField] private WidgetPlayerResource        m_widget_token_prestige;
    [SerializeField] private UIButton            m_button_claim;
    [SerializeField] private UIButton            m_button_dismiss;
    [SerializeField] private UIButton            m_button_perks_active;
    [SerializeField] private UIButton            m_button_perks_inactive;
    [SerializeField] private UIButton            m_button_purchase_all;
    [SerializeField] private UILabel             m_label_claim;
    [SerializeField] private UILabel             m_label_current_header;
    [SerializeField] private UILabel             m_label_prestige_info;
    [SerializeField] private UILabel             m_label_profit_bonus_header;
    [SerializeField] private UILabel             m_label_profit_bonus_per_currency_prestige;
    [SerializeField] private UILabel             m_label_title;
    [SerializeField] private UILabel             m_label_tutorial_profits_a;
    [SerializeField] private UILabel             m_label_tutorial_profits_b;
    [SerializeField] private TweenController     m_tween_controller_tutorial;
    [SerializeField] private float               m_tutorial_delay_a;
    [SerializeField] private float               m_tutorial_delay_b;

    [SerializeField] private GameObject[] m_display_potential;
    [SerializeField] private GameObject[] m_display_potential_advisor;
    [SerializeField] private GameObject[] m_display_potential_advisor_vip;
    [SerializeField] private GameObject[] m_display_potential_vip;
    [SerializeField] private GameObject[] m_display_profit_bonus;
    [SerializeField] private GameObject[] m_display_profit_bonus_advisor;
    [SerializeField] private GameObject[] m_display_purchase_effect;
    [SerializeField] private GameObject[] m_display_unlock;
    
    [SerializeField] private UILabel[] m_label_potential_header;
    [SerializeField] private UILabel[] m_label_profit_bonus_current;
    [SerializeField] private UILabel[] m_label_profit_bonus_delta;
    [SerializeField] private UILabel[] m_label_prestige_delta;
    [SerializeField] private UILabel[] m_label_unlock_currency_soft;
    
    [SerializeField] private UITweener[] m_tweens_purchase_effect;
    
    /// <summary>
    /// Delta to animate as flyoffs. It is set from show arguments or from the prestige-complete
    /// event and cleared at the end of prestige_effects_coroutine. While it is non-null, a popup
    /// dismissal rebuilds the list.
    /// </summary>
    private           PlayerResourceDelta m_pending_currency_prestige;
    /// <summary>
    /// Non-null while prestige_effects_coroutine runs. The coroutine clears this field itself as
    /// its last step, so the field doubles as a busy flag.
    /// </summary>
    private           Coroutine           m_coroutine_prestige_effects;
    /// <summary>
    /// Non-null while purchase_effects_coroutine runs. It is cleared by that coroutine at its end,
    /// and also on each show.
    /// </summary>
    private           Coroutine           m_coroutine_purchase_effects;
    private           bool                m_show_active_perks;
    /// <summary>
    /// Stays Invalid until the first show. While it is Invalid, fetch_data returns an empty array
    /// and refresh stops after base.refresh.
    /// </summary>
    private           LineageType         m_lineage_type = LineageType.Invalid;
    
    public static event Action on_prestige_effects_complete_event;
    public static event Action on_purchase_effects_complete_event;
    
    //--------------------
    // Accessors
    //--------------------
    public Transform              ButtonClaimTransform    { get { return m_button_claim.transform; } }
    public Transform              ButtonDismissTransform  { get { return m_button_dismiss.transform; } }
    public WidgetPlayerResource WidgetCurrencyPrestige     { get { return m_widget_currency_prestige; } }
    
    //------------------------------
    // Public Member Methods
    //------------------------------
    public override void show(params object[] args)
    {
        // The pending delta is only replaced when arguments are supplied; a show without arguments
        // keeps any delta already pending.
        if(args.Length > 0)
        {
            m_pending_currency_prestige = args.get<PlayerResourceDelta>();
        }
        
        base.show(args);
    }

    public void on_prestige_click()
    {
        // Ignored while either effect is playing, so a prestige cannot start mid-animation.
        if(m_coroutine_prestige_effects != null || m_coroutine_purchase_effects != null)
        {
            return;
        }
        
        // Availability is checked against the lineage captured at show, while the premature test
        // below reads KingdomManager.ActiveLineage directly.
        if(!PlayerManager.is_prestige_available(m_lineage_type))
        {
            return;
        }
        
        // The screen is dismissed before the popup opens, so the popup appears on its own.
        dismiss();
        
        if(PlayerManager.is_prestige_premature(KingdomManager.ActiveLineage, PREMATURE_COEFFICIENT))
        {
            PopupManager.show<PopupPrestigeWarning>(UIShowSource.ScreenPrestigeButtonPrestige);
        }
        else
        {
            PopupManager.show<PopupPrestigeConfirmation>(UIShowSource.ScreenPrestigeButtonPrestige);
        }
    }

    public void on_perks_active_click()
    {
        if(m_coroutine_prestige_effects != null || m_coroutine_purchase_effects != null)
        {
            return;
        }

        m_show_active_perks = true;
        
        // Switching tabs changes the filter in fetch_data, so the list data is refetched and the
        // tab buttons are swapped.
        m_scrollable_base.update_data(fetch_data());
        refresh_buttons();
    }

    public void on_perks_inactive_click()
    {
        if(m_coroutine_prestige_effects != null || m_coroutine_purchase_effects != null)
        {
            return;
        }

        m_show_active_perks = false;

        m_scrollable_base.update_data(fetch_data());
        refresh_buttons();
    }

    public void on_prestige_unavailable_click()
    {
        if(m_coroutine_prestige_effects != null || m_coroutine_purchase_effects != null)
        {
            return;
        }
        
        // Builds the requirement message. The soft currency needed for the minimum prestige amount
        // is added to the amount already earned since the last prestige, and that sum is formatted
        // into the locked description.
        double min_currency_prestige              = PlayerManager.get_required_currency_soft_for_prestige(KingdomManager.ActiveLineage, PlayerManager.get_min_currency_prestige(LineageType.Invalid));
               min_currency_prestige             += PlayerResourceManager.get_amount_since_prestige(KingdomManager.ActiveCurrencySoft);
        string required_currency_soft_string      = StringDefinitions.build_string(KingdomManager.ActiveCurrencySoft, min_currency_prestige, 0, 2, true);
        string widget_description_text            = Localization.Format("DESCRIPTION_LOCKED_CURRENCY_SOFT", required_currency_soft_string);

        show_widget_unavailable_info(m_widget_anchor_prestige,
            widget_description_text);
    }

    public void on_perk_click(PerkPrestige perk)
    {
        // Null perks and perks that are already active are ignored.
        if(perk == null || perk.IsActive)
        {
            return;
        }

        PlayerResourceDelta cost = perk.get_cost();
        // has_amount only checks the balance and shows an error on shortfall. If the removal
        // itself fails, the method returns quietly.
        if(!PlayerResourceManager.has_amount(cost))
        {
            PopupManager.show<PopupGenericMessage>(Localization.Get("TITLE_ERROR"), Localization.Get("ERROR_NOT_ENOUGH_CURRENCY"));
            return;
        }

        if(!PlayerResourceManager.remove_amount(cost, PlayerResourceSource.Perk))
        {
            return;
        }

        // The perk is activated only after its cost has been taken. refresh and the data update
        // then move it off the inactive tab.
        perk.activate();
        refresh();
        m_scrollable_base.update_data(fetch_data());

        // Only one purchase effect plays at a time, since the coroutine disables input until it
        // finishes.
        if(m_coroutine_purchase_effects == null)
        {
            m_coroutine_purchase_effects = StartCoroutine(purchase_effects_coroutine());
        }
    }

    /// <summary>
    /// Walks the currently listed perks in order and buys each one until a cost can't be removed.
    /// Per refresh_buttons, this button only appears on developer devices.
    /// </summary>
    public void on_purchase_all_click()
    {
        ISortable[] data = fetch_data();
        
        for(int i = 0; i < data.Length; i++)
        {
            PerkPrestige perk = data[i] as PerkPrestige;
            
            if(perk == null || perk.IsActive)
            {
                return;
            }
        
            PlayerResourceDelta cost = perk.get_cost();
            if(!PlayerResourceManager.remove_amount(cost, PlayerResourceSource.Perk))
            {
                break;
            }

            perk.activate();
        }

        m_scrollable_base.update_data(fetch_data());
    }

    /// <summary>
    /// On the active tab, returns every active perk. On the inactive tab, returns inactive perks in
    /// PerkManager order: perks whose requirement is met are always kept, and unmet ones are kept
    /// only up to m_unaffordable_prestige_tiers. For example, with a limit of 1 and perks A(met),
    /// B(unmet), C(met), D(unmet), the result is A, B, C, and D stops the loop because the unmet
    /// count reaches 2.
    /// </summary>
    protected override ISortable[] fetch_data()
    {
        if(m_lineage_type == LineageType.Invalid)
        {
            return new ISortable[0];
        }

        List<PerkPrestige> all_perks     = PerkManager.get_perks(m_lineage_type);
        // Capacity is preset to the full perk count, since the filtered list can never be longer.
        List<PerkPrestige> filtered_perks = new List<PerkPrestige>(all_perks.Count);
        
        int num_locked_perks = 0;
        for(int i = 0; i < all_perks.Count; i++)
        {
            PerkPrestige perk = all_perks[i];

            if(m_show_active_perks)
            {
                if(perk.IsActive)
                {
                    filtered_perks.Add(perk);
                }
            }
            else
            {
                if(perk.IsActive)
                {
                    continue;
                }
                
                PlayerResourceDelta prestige_delta    = perk.get_requirement();
                bool                requirements_met = PlayerResourceManager.has_amount(prestige_delta);
                
                if(!requirements_met)
                {
                    num_locked_perks++;
                    
                    // The break also drops every later perk, including ones whose requirements are
                    // met.
                    if(num_locked_perks > m_unaffordable_prestige_tiers)
                    {
                        break;
                    }
                }
                
                filtered_perks.Add(perk);
            }
        }

        return filtered_perks.ToArray();
    }

    public override void refresh()
    {
        // Refreshes the scrollable list first, through ScreenScrollable.refresh.
        base.refresh();
        
        if(m_lineage_type == LineageType.Invalid)
        {
            return;
        }
        
        // Every variant display is hidden first so that only the branches below turn on the ones
        // that apply.
        NGUITools.SetActive(m_display_potential_advisor,     false);
        NGUITools.SetActive(m_display_potential_advisor_vip, false);
        NGUITools.SetActive(m_display_potential,             false);
        NGUITools.SetActive(m_display_potential_vip,         false);
        NGUITools.SetActive(m_display_profit_bonus_advisor,  false);
        NGUITools.SetActive(m_display_profit_bonus,          false);
        NGUITools.SetActive(m_display_unlock,                false);
        NGUITools.SetActive(m_widget_token_prestige,         false);
        
        // VIP counts as active whenever it adds any prestige currency coefficient above zero.
        bool    is_vip_active                  = VIPManager.CoefficientCurrencyPrestige > 0;
        bool    is_advisor_prestige_active     = AdvisorManager.is_perk_active(PerkType.PrestigePotency,         m_lineage_type);
        bool    is_advisor_currency_prestige_active = AdvisorManager.is_perk_active(PerkType.CurrencyPrestigePotency, m_lineage_type);
        double  potential_currency_prestige     = PlayerManager.get_potential_currency_prestige(m_lineage_type);
        double  profit_bonus_initial           = PlayerManager.get_prestige_income_bonus(m_lineage_type);
        
        //Labels
        UIHelper.set_percent(m_label_profit_bonus_current, profit_bonus_initial, 0);
        // Shows the income bonus given by a single unit of prestige currency.
        UIHelper.set_percent(m_label_profit_bonus_per_currency_prestige, PlayerManager.get_prestige_income_bonus(m_lineage_type, 1), 0);
        
        //Displays
        NGUITools.SetActive(m_display_profit_bonus_advisor[0], is_advisor_currency_prestige_active);
        // Index 0 holds the current-bonus display and index 1 the potential one. Exactly one of
        // each pair is shown, depending on the advisor currency perk.
        NGUITools.SetActive(m_display_profit_bonus          [0], !is_advisor_currency_prestige_active);
        
        //Prestige is locked
        if(!PlayerManager.is_prestige_available(m_lineage_type))
        {
            // Locked branch: it shows the soft currency needed to reach the minimum prestige
            // amount, zeroes both delta labels and disables the claim button.
            NGUITools.SetActive(m_display_unlock, true);
            
            double min_prestige_count              = PlayerManager.get_min_currency_prestige(m_lineage_type);
            double required_soft_currency_for_min = PlayerManager.get_required_currency_soft_for_prestige(m_lineage_type, min_prestige_count);
            
            UIHelper.set_percent(m_label_profit_bonus_delta, 0);
            UIHelper.set_value(m_label_prestige_delta, 0);
            UIHelper.set_value(m_label_unlock_currency_soft, KingdomManager.ActiveCurrencySoft, required_soft_currency_for_min);
            m_button_claim.IsAvailable = false;
        }
        //Prestige is available
        else
        {
            // A potential at or above 1e308, including infinity, shows a zero bonus delta. The
            // same bound keeps the claim button unavailable, as does a potential of zero.
            double delta_profit_bonus = potential_currency_prestige < 1e308 ? PlayerManager.get_prestige_income_bonus(m_lineage_type, potential_currency_prestige) : 0;
            UIHelper.set_percent(m_label_profit_bonus_delta, delta_profit_bonus, 1);
            UIHelper.set_value(m_label_prestige_delta, potential_currency_prestige, 1);
            m_button_claim.IsAvailable = potential_currency_prestige > 0 && potential_currency_prestige < 1e308;
            
            // The four advisor/VIP combinations are exhaustive, so exactly one potential display
            // is turned on.
            if(is_advisor_prestige_active && !is_vip_active)
            {
                NGUITools.SetActive(m_display_potential_advisor, true);
            }
            else if(is_advisor_prestige_active && is_vip_active)
            {
                NGUITools.SetActive(m_display_potential_advisor_vip, true);
            }
            else if(!is_advisor_prestige_active && !is_vip_active)
            {
                NGUITools.SetActive(m_display_potential, true);
            }
            else if(!is_advisor_prestige_active && is_vip_active)
            {
                NGUITools.SetActive(m_display_potential_vip, true);
            }
                
            NGUITools.SetActive(m_display_profit_bonus_advisor[1], is_advisor_currency_prestige_active);
            NGUITools.SetActive(m_display_profit_bonus          [1], !is_advisor_currency_prestige_active);
            // The token widget only shows when claiming is possible and the player holds at least
            // some prestige token.
            NGUITools.SetActive(m_widget_token_prestige,         m_button_claim.IsAvailable  && PlayerResourceManager.has_amount(PlayerResourceType.TokenPrestige));
        }
    }

    protected override void on_show_start()
    {
        base.on_show_start();
        
        // Each show opens on the inactive tab.
        m_show_active_perks = false;

        // The lineage is captured before fetch_data and refresh run, since both do nothing while
        // it is Invalid.
        m_lineage_type = KingdomManager.ActiveLineage;
        
        PlayerResourceType currency_prestige_type = KingdomManager.ActiveCurrencyPrestige;
        string             currency_prestige_name = StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE_PLURAL[currency_prestige_type];
        
        //Widgets
        m_widget_currency_prestige.change_player_resource_type(currency_prestige_type);
        
        //Labels
        UIHelper.set_loc(m_label_claim, "LABEL_ACTIVATE_CURRENCY_PRESTIGE", currency_prestige_name);
        UIHelper.set_loc(m_label_current_header,  "PHRASE_CURRENTLY_OWNED", currency_prestige_name);
        UIHelper.set_loc(m_label_potential_header, "PHRASE_ACTIVATE_PRESTIGE_CURRENCY", currency_prestige_name);
        UIHelper.set_loc(m_label_prestige_info, "DESCRIPTION_PRESTIGE", currency_prestige_name);
        UIHelper.set_loc(m_label_profit_bonus_header, "PHRASE_PROFIT_BONUS_PER_PRESTIGE_CURRENCY", StringDefinitions.DISPLAY_NAMES_PLAYER_RESOURCE[currency_prestige_type]);
        UIHelper.set_value(m_label_title, currency_prestige_name);
        
        m_scrollable_base.rebuild(fetch_data());
        refresh_buttons();
        
        // The purchase handle is reset on each show; the prestige effects handle is left as it is.
        m_coroutine_purchase_effects = null;
        
        NGUITools.SetActive(m_display_purchase_effect, false);
        NGUITools.SetActive(m_tween_controller_tutorial, false);
        
        if(NoticeManager.is_notice_active(NoticeType.Prestige))
        {
            // Suppresses the prestige notice while this screen is open.
            NoticeManager.IsPrestigeSuppressed = true;
        }
        
        // Plays a pending delta if one exists, including one received while the screen was hidden.
        show_currency_prestige_flyoffs();
        
        // Starts a loop that refreshes once per wait period for as long as this coroutine runs.
        StartCoroutine(refresh_coroutine());
    }

    protected override void Awake()
    {
        base.Awake();

        // As the prefab holds them: the profit bonus displays in pairs (the current bonus, then the
        // potential one) and a label in each label list.
        if(m_display_profit_bonus.Length == 0)
        {
            // The placeholders are empty children parented to this screen, so the [0] and [1]
            // lookups in refresh always have targets.
            m_display_profit_bonus         = new GameObject[] { add_child<Transform>("m_display_profit_bonus_current").gameObject, add_child<Transform>("m_display_profit_bonus_potential").gameObject };
            m_display_profit_bonus_advisor = new GameObject[] { add_child<Transform>("m_display_profit_bonus_advisor_current").gameObject, add_child<Transform>("m_display_profit_bonus_advisor_potential").gameObject };
            m_label_potential_header       = new UILabel[] { add_child<UILabel>("m_label_potential_header") };
            m_label_profit_bonus_current   = new UILabel[] { add_child<UILabel>("m_label_profit_bonus_current") };
            m_label_profit_bonus_delta     = new UILabel[] { add_child<UILabel>("m_label_profit_bonus_delta") };
            m_label_prestige_delta         = new UILabel[] { add_child<UILabel>("m_label_prestige_delta") };
            m_label_unlock_currency_soft   = new UILabel[] { add_child<UILabel>("m_label_unlock_currency_soft") };
        }
    }

    private T add_child<T>(string name) where T : Component
    {
        GameObject child = new GameObject(name);
        GameHelper.add_child_to_parent(child.transform, transform);
        // Every GameObject already has a Transform, so that one is returned instead of being
        // added. Other types get a new component.
        return typeof(T) == typeof(Transform) ? child.transform as T : child.AddComponent<T>();
    }

    protected override void add_listeners()
    {
        base.add_listeners();
        // A completed prestige hands its delta to this screen for flyoffs.
        PlayerManager.on_player_prestige_complete_event += on_player_prestige_complete_listener;
    }

    protected override void on_popup_dismiss_listener(PopupBase popup)
    {
        base.on_popup_dismiss_listener(popup);

        // Popups that close while no delta is pending only get the base handling.
        if (m_pending_currency_prestige == null)
            return;

        // The list is rebuilt because a popup such as the prestige confirmation may have changed
        // which perks apply.
        m_scrollable_base.rebuild(fetch_data());
        
        show_currency_prestige_flyoffs();
    }

    private void refresh_buttons()
    {
        // Each tab button shows on the other tab, and only on developer devices.
        NGUITools.SetActive(m_button_perks_active,   DebugManager.IsDeveloperDevice && !m_show_active_perks);
        NGUITools.SetActive(m_button_perks_inactive, DebugManager.IsDeveloperDevice && m_show_active_perks);
        NGUITools.SetActive(m_button_purchase_all,   DebugManager.IsDeveloperDevice);
    }

    private void show_currency_prestige_flyoffs()
    {
        // No effect starts while hidden; on_show_start calls this again later.
        if(!IsShowing || m_pending_currency_prestige == null)
        {
            return;
        }

        // A second call while the effect runs does not start another one.
        if(m_coroutine_prestige_effects == null)
        {
            m_coroutine_prestige_effects = StartCoroutine(prestige_effects_coroutine());
        }
    }

    private IEnumerator refresh_coroutine()
    {
        while(true)
        {
            // Refreshes are skipped during effects so they don't overwrite the claim button state
            // or labels the effects set.
            if(m_coroutine_prestige_effects == null && m_coroutine_purchase_effects == null)
            {
                refresh();
            }
            yield return GameHelperTycoon.WAIT_FOR_SECOND;
        }
    }

    private IEnumerator prestige_effects_coroutine()
    {   
        disable_input();
        // The claim button is disabled and the currency widget paused so the flyoffs can land
        // before the totals update.
        m_button_claim.IsAvailable = false;
        m_widget_currency_prestige.pause();
        
        // The flyoffs fly toward the claim button, and the returned delay is how long to wait for
        // them.
        float delay = FlyoffManager.show_popup_resource_flyoffs(this,
            m_pending_currency_prestige,
            1,
            m_button_claim.transform);
        
        yield return new WaitForSeconds(delay);

        //Log the tutorial after showing the prestige head
        if(m_lineage_type == LineageType.Earth && Statistics.get_num_prestiges(LineageType.Earth) == 1)
        {
            NGUITools.SetActive(m_tween_controller_tutorial, true);
            
            double bonus_current   = PlayerManager.get_prestige_income_bonus(m_lineage_type);
            string bonus_current_string = StringDefinitions.build_percent(bonus_current);
            
            UIHelper.set_loc(m_label_tutorial_profits_a, "PHRASE_PROFIT_MULTIPLIER_BONUS", bonus_current_string);
            UIHelper.set_loc(m_label_tutorial_profits_b, "PHRASE_PROFIT_MULTIPLIER", "0%");
            
            yield return new WaitForSeconds(m_tutorial_delay_a);
            
            UIHelper.set_loc(m_label_tutorial_profits_b, "PHRASE_PROFIT_MULTIPLIER", bonus_current_string);
            
            yield return new WaitForSeconds(m_tutorial_delay_b);
        }
        
        // Listeners are told before the pending delta and handle are cleared, so they still see
        // the screen as busy.
        if(on_prestige_effects_complete_event != null)
        {
            on_prestige_effects_complete_event();
        }

        // Clearing both fields re-enables the click handlers and the refresh loop.
        m_pending_currency_prestige = null;
        m_coroutine_prestige_effects = null;
        enable_input();
    }
    
    private IEnumerator purchase_effects_coroutine()
    {
        disable_input();
        m_button_claim.IsAvailable = false;
        
        // Waits for the duration of the last tween returned by UIHelper.play before hiding the
        // effect.
        NGUITools.SetActive(m_display_purchase_effect, true);
        UITweener final_tween = UIHelper.play(m_tweens_purchase_effect, true, true);
        yield return new WaitForSeconds(UIHelper.get_duration(final_tween));
        NGUITools.SetActive(m_display_purchase_effect, false);
        
        //Log the tutorial after showing the prestige head
        if(m_lineage_type == LineageType.Earth && Statistics.get_num_prestiges(LineageType.Earth) == 1 && PerkManager.get_num_perks(LineageType.Earth) == 1)
        {
            // Deactivated then activated so the tutorial goes through activation again, even if it
            // is still active from the prestige tutorial.
            NGUITools.SetActive(m_tween_controller_tutorial, false);
            NGUITools.SetActive(m_tween_controller_tutorial, true);
            
            // Label A shows the perk income multiplier as "Nx" with two decimals. Label B then
            // shows that value times the prestige income bonus as a percent; for example, 2 and
            // 0.5 give 1.
            double bonus_current   = PerkManager.get_total_value(PerkType.Income, LineageType.Earth);
            UIHelper.set_loc(m_label_tutorial_profits_a, "PHRASE_PROFIT_MULTIPLIER_BONUS", string.Format("{0}x", StringDefinitions.double_to_string(bonus_current, 2)));
            
            yield return new WaitForSeconds(m_tutorial_delay_a);
            
            bonus_current *= PlayerManager.get_prestige_income_bonus(m_lineage_type);
            
            string bonus_current_string = StringDefinitions.build_percent(bonus_current);
            UIHelper.set_loc(m_label_tutorial_profits_b, "PHRASE_PROFIT_MULTIPLIER", bonus_current_string);
            
            yield return new WaitForSeconds(m_tutorial_delay_b);
        }
        
        if(on_purchase_effects_complete_event != null)
        {
            on_purchase_effects_complete_event();
        }

        // Clearing the handle lets refresh_coroutine and the click handlers resume.
        m_coroutine_purchase_effects = null;
        
        enable_input();
    }
    
    //--------------------------
    // Listeners
    //--------------------------
    private void on_player_prestige_complete_listener(bool is_reset, PlayerResourceDelta currency_prestige_delta)
    {
        // The delta is stored even while hidden; show_currency_prestige_flyoffs plays it at once
        // if the screen is showing, otherwise on the next show.
        m_pending_currency_prestige = currency_prestige_delta;
        show_currency_prestige_flyoffs();
    }
}
