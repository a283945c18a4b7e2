/*
 * Lets the player choose which unlocked advisor fills one of the active advisor slots for the
 * active lineage. show(int) selects the slot before the popup opens, and on_show_start restores
 * the sort toggles from saved preferences and fills the scroll list. fetch_data lists unlocked
 * advisors that are not currently active, and populate_scroll_view reorders that same array by the
 * saved sort type and direction. Clicking a list entry runs a coroutine that blocks input, hides
 * both widgets, swaps the chosen advisor into the slot and the old advisor into its list position,
 * then shows the widgets again.
 */
using System.Collections;
using System.Linq;
using UnityEngine;

public class PopupAdvisors : PopupScrollable
{
    /// <summary>
    /// SaveSystem keys under which the sort choices persist between openings of the popup.
    /// </summary>
    private const string SAVE_KEY_SORT_TYPE         = "PopupAdvisors::SortType";
    private const string SAVE_KEY_SORT_ASCENDING    = "PopupAdvisors::SortAscending";

    #region Properties
    public AdvisorSortType AdvisorSortType
    {
        get
        {
            // Invalid means the value is not loaded yet, so only the first read goes to
            // SaveSystem, with Owned as the default, and later reads use the cached field.
            if (m_advisor_sort_type == AdvisorSortType.Invalid)
            {
                m_advisor_sort_type = SaveSystem.get_enum<AdvisorSortType>(SAVE_KEY_SORT_TYPE, AdvisorSortType.Owned);
            }
            return m_advisor_sort_type;
        }
        set
        {
            m_advisor_sort_type = value;
            SaveSystem.set_enum(SAVE_KEY_SORT_TYPE, m_advisor_sort_type);
        }
    }
    public bool AdvisorSortAscending
    {
        // Unlike the sort type, this has no cache and is read from SaveSystem on every access, so
        // it is false (descending) until a toggle sets it.
        get { return SaveSystem.get_bool(SAVE_KEY_SORT_ASCENDING, false);   }
        set { SaveSystem.set_bool(SAVE_KEY_SORT_ASCENDING, value);          }
    }

    public Transform Slot00Transform
    {
        // Indexes m_slots[0] directly, so the serialized slot array must have at least one entry.
        get { return m_slots[0] != null ? m_slots[0].transform : null; }

    }
    public Transform WidgetAdvisorSelectedTransform
    {
        get { return m_widget_advisor_selected != null ? m_widget_advisor_selected.transform : null; }
    }

    public Transform WidgetAdvisor00Transform
    {
        get
        {
            // Yields null when the first scroll widget is missing or is not a
            // WidgetScrollableAdvisor.
            WidgetScrollableAdvisor widget_advisor = m_scrollable_base.get_widget(0) as WidgetScrollableAdvisor;
            return widget_advisor != null ? widget_advisor.transform : null;
        }
    }
    #endregion

    #region Events
    public static event System.Action<int> on_advisor_slot_selected_event;
    #endregion

    #region Serialize Fields
    [SerializeField] private WidgetScrollableAdvisor        m_widget_advisor_selected   = null;
    [SerializeField] private GameObject                     m_display_empty             = null;
    [SerializeField] private UILabel                        m_label_advisor_count       = null;
    [SerializeField] private UILabel                        m_label_passive_bonus_coefficient = null;
    [SerializeField] private UILabel                        m_label_passive_bonus_total = null;
    [SerializeField] private WidgetAdvisorSlot[]            m_slots                     = null;
    [SerializeField] private WidgetAdvisorSortToggle[]      m_toggles_sort              = null;
    #endregion
     
    #region Fields
    /// <summary>
    /// Stays Invalid until the AdvisorSortType getter loads the saved value.
    /// </summary>
    private AdvisorSortType m_advisor_sort_type = AdvisorSortType.Invalid;
    /// <summary>
    /// Slot index that is passed to get_active_advisor and activate_advisor.
    /// </summary>
    private int             m_selected_slot     = 0;
    #endregion

    #region Helpers
    public void show(int selected_slot)
    {
        // Only slots 0 to 3 are accepted; any other value returns without opening the popup.
        if (selected_slot < 0 || selected_slot > 3)
        {
            return;
        }

        // The slot is selected before showing, so the selected-advisor widget is populated and
        // listeners are notified first.
        select_advisor_slot(selected_slot);
        show(UIShowSource.Untracked);
    }
    #endregion

    #region Click Events
    public void on_get_more_click()
    {
        dismiss();

        PopupManager.show<PopupAdvisorGacha>(UIShowSource.ScreenAdvisorSelectionButtonGetMore);
    }
    public void on_sort_type_click()
    { 
        // Set predicate type
        for (int i = 0; i < m_toggles_sort.Length; ++i)
        {
            // UIToggleTriState.Current is the toggle that was just clicked: it supplies the sort
            // type and, through its state, the direction, while every other toggle is cleared to
            // null.
            if (m_toggles_sort[i] == UIToggleTriState.Current)
            {
                AdvisorSortType = m_toggles_sort[i].SortType;
                AdvisorSortAscending = UIToggleTriState.Current.State.Value;
            }
            else
            {
                m_toggles_sort[i].State = null;
            }
        }

        populate_scroll_view();
    }
    public void on_select_advisor_click(WidgetScrollableAdvisorSelection widget_advisor)
    {
        // Runs as a coroutine because the swap waits for the tweens to finish.
        StartCoroutine(activate_advisor_coroutine(widget_advisor));
    }
    #endregion

    #region PopupScrollable
    protected override ISortable[] fetch_data()
    {
        // Should not show data until it's opened.
        if (!IsShowing) { return new ISortable[0]; }

        // Lists the unlocked advisors of the active lineage (and the global ones) that are not in
        // an active slot.
        AdvisorBase[] advisors = AdvisorManager.get_advisors(KingdomManager.ActiveLineage, true).Where(x => !AdvisorManager.is_active(x) && x.IsUnlocked).ToArray();
        // Gives a base order by weight; populate_scroll_view then re-sorts the result by the
        // chosen sort type.
        SortingHelper.sort(advisors, SortType.Weight); // Sorted as Initial call, when no modifiers are selected.

        // The empty-state display is shown only when no advisor remains to be listed.
        NGUITools.SetActive(m_display_empty, advisors.Length == 0);
        return advisors;
    }
    protected override void on_show_start()
    {
        base.on_show_start();

        // Set which sort toggle is active. For safety oncall.
        for (int i = 0; i < m_toggles_sort.Length; ++i)
        {
            // Restores the toggle states from the saved preferences so they match the order that
            // is about to be built.
            if (m_toggles_sort[i].SortType == this.AdvisorSortType)
            {
                m_toggles_sort[i].State = AdvisorSortAscending;
            }
            else
            {
                m_toggles_sort[i].State = null;
            }
        }

        populate_scroll_view();
        refresh_text();
    }
    #endregion Helpers

    #region Loading
    private void refresh_text()
    {
        if (m_label_advisor_count != null)
        {
            m_label_advisor_count.text = StringDefinitions.build_progress(AdvisorManager.NumAdvisorsUnlocked,
                                                                          AdvisorManager.Advisors.Count);
        }

        if (m_label_passive_bonus_coefficient != null)
        {
            // P0 scales the value by 100 with no decimals, so 0.05 shows as "+5% Bonus per
            // Advisor" under a culture such as en-US.
            m_label_passive_bonus_coefficient.text = string.Format("+{0:P0} Bonus per Advisor", AdvisorManager.get_total_value(PerkType.AdvisorPassiveBonus, KingdomManager.ActiveLineage));
        }

        if (m_label_passive_bonus_total != null)
        {
            m_label_passive_bonus_total.text = StringDefinitions.build_percent(AdvisorManager.get_passive_income_bonus(KingdomManager.ActiveLineage), 0);
        }
    }
    private void populate_scroll_view()
    {
        ISortable[] advisors = fetch_data();
        // fetch_data returns an AdvisorBase[] behind the ISortable[] type, so this sorts the same
        // array in place and rebuild sees the new order.
        sort_advisors(advisors as AdvisorBase[]);

        m_scrollable_base.rebuild(advisors);
    }
    private void populate_advisor_widget()
    {
        if (m_widget_advisor_selected == null) { return; }
        AdvisorBase advisor = AdvisorManager.get_active_advisor(KingdomManager.ActiveLineage, m_selected_slot);
        m_widget_advisor_selected.populate(advisor);
    }

    private void sort_advisors(AdvisorBase[] advisors)
    {
        if (AdvisorSortAscending)
        {
            System.Array.Sort(advisors, (x, y) => AdvisorBase.compare(x, y, AdvisorSortType));
        }
        else
        {
            // Descending order swaps the comparison arguments instead of using a second comparer.
            System.Array.Sort(advisors, (x, y) => AdvisorBase.compare(y, x, AdvisorSortType));
        }
    }
    #endregion Loading

    #region Animations
    private void select_advisor_slot(int slot)
    {
        m_selected_slot = slot;
        populate_advisor_widget();

        m_widget_advisor_selected.show_flavor_text();

        if (on_advisor_slot_selected_event != null)
        {
            on_advisor_slot_selected_event(m_selected_slot);
        }
    }
    
    private IEnumerator activate_advisor_coroutine(WidgetScrollableAdvisorSelection widget_advisor)
    {
        // Input stays blocked until the end, so a second click cannot start another swap during
        // the tweens.
        disable_input(this);

        // Slide the new advisor into place
        AdvisorBase old_advisor = AdvisorManager.get_active_advisor(KingdomManager.ActiveLineage, m_selected_slot);
        AdvisorBase new_advisor = widget_advisor.Data as AdvisorBase;

        // Waits for the longer of the two hide tweens; for example, 0.3 s and 0.5 s give a 0.5 s
        // wait.
        float delay = widget_advisor.play_hide_tweens();
        delay = Mathf.Max(delay, m_widget_advisor_selected.play_hide_tweens());
        yield return new WaitForSeconds(delay);

        int idx = System.Array.IndexOf(m_scrollable_base.Data, new_advisor);
        // The old advisor takes the new advisor's place in the list data, so the list keeps its
        // length and the clicked entry now shows the advisor that left the slot.
        m_scrollable_base.Data[idx] = old_advisor;

        // The swap happens while both widgets are hidden, so the change is not visible until the
        // show tweens play.
        AdvisorManager.activate_advisor(KingdomManager.ActiveLineage, m_selected_slot, new_advisor);
        populate_advisor_widget();
        widget_advisor.populate(old_advisor);
        // Refreshed because the bonus labels depend on which advisors are active.
        refresh_text();

        delay = widget_advisor.play_show_tweens();
        delay = Mathf.Max(delay, m_widget_advisor_selected.play_show_tweens());
        yield return new WaitForSeconds(delay);

        m_widget_advisor_selected.show_flavor_text();

        enable_input(this);
    }
    #endregion Animations
}
