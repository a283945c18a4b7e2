/*
 * A popup that moves the map to an unlocked kingdom of the active lineage or switches to another
 * lineage. Awake collects any widgets already under the two grids. If both grids are empty, the
 * first refresh creates one lineage widget per KINGDOMS entry and one kingdom widget per kingdom,
 * then reads them back sorted. Every showing sets which widgets are visible and repositions both
 * grids. Kingdom and lineage clicks dismiss first, then act on ScreenMap, and do nothing if the
 * target is already shown. A click on a locked lineage shows the cost of the house in that
 * lineage's transition kingdom.
 */
using System;
using UnityEngine;

public partial class PopupFastTravel : PopupBase
{
    public const FranchiseType REQUIRED_FRANCHISE = FranchiseType.MuseumOfRiches;

    /// <summary>
    /// True once any other lineage is unlocked, the Earth lineage is past CapitalistHill, or any of three
    /// franchises has been bought.
    /// </summary>
    public static bool IsAvailable
    {
        get
        {
            // lineages

            if (KingdomManager.is_lineage_unlocked(LineageType.Space) ||
                KingdomManager.is_lineage_unlocked(LineageType.Jungle))
                return true;

            // kingdoms

            if (KingdomManager.get_max_kingdom_unlocked(LineageType.Earth) > KingdomType.CapitalistHill)
                return true;

            // franchises

            if (Statistics.get_num_purchases(FranchiseType.MuseumOfRiches) > 0 ||
                Statistics.get_num_purchases(FranchiseType.NationalSpySupply) > 0 ||
                Statistics.get_num_purchases(FranchiseType.KickbackBank) > 0)
                return true;

            return false;
        }
    }
    
    [SerializeField] private UIGrid m_grid_kingdom_widgets;
    [SerializeField] private UIGrid m_grid_lineage_widgets;
    [SerializeField] private UILabel m_label_active_lineage;

    private WidgetFastTravelKingdom[] m_widgets_kingdom;
    private WidgetFastTravelLineage[] m_widgets_lineage;

    #region Properties

    public UnityEngine.Transform TransformWidgetKingdomLast
    {
        get
        {
            // FindLast returns the last active kingdom widget; the result is null when none is
            // active or the array is unset.
            var widget = (m_widgets_kingdom != null) ? Array.FindLast(m_widgets_kingdom, x => x.gameObject.activeSelf) : null;
            return (widget != null) ? widget.transform : null;
        }
    }

    public UnityEngine.Transform get_transform_widget_lineage(LineageType lineage_type)
    {
        // Returns the last lineage widget of the given type, or null if there is none.
        var widget = (m_widgets_lineage != null) ? Array.FindLast(m_widgets_lineage, x => (x.LineageType == lineage_type)) : null;
        return (widget != null) ? widget.transform : null;
    }

    #endregion

    public void on_kingdom_click(KingdomType kingdom_type)
    {
        // Dismissing comes first, so the popup closes even when no ScreenMap exists or the kingdom
        // is already visible.
        dismiss();

        var screen = ScreenManager.get<ScreenMap>();
        if (screen == null)
            return;

        if (kingdom_type == screen.VisibleKingdomType)
            return;

        screen.snap_to_kingdom(kingdom_type);
    }

    public void on_lineage_click(LineageType lineage_type)
    {
        // Dismissing comes first here too, so a click on the current lineage still closes the
        // popup.
        dismiss();

        var screen = ScreenManager.get<ScreenMap>();
        if (screen == null)
            return;

        if (lineage_type == KingdomManager.ActiveLineage)
            return;

        // The map is switched first, then the manager's active lineage is updated.
        screen.switch_lineage(lineage_type);
        KingdomManager.set_active_lineage(lineage_type);
    }

    public void on_lineage_unavailable_click(WidgetFastTravelLineage widget)
    {
        if (widget == null)
            return;

        // Invalid means there is no transition kingdom, so no info is shown.
        var kingdom_type = KingdomManager.get_transition_to(widget.LineageType);
        if (kingdom_type == KingdomType.Invalid)
            return;

        var building = BuildingManager.get_house(kingdom_type);
        if (building == null)
            return;

        // The text shows the base cost amount of that kingdom's house, with the prefix flag.
        string description = Localization.Format("DESCRIPTION_LOCKED_CURRENCY_SOFT", new object[] {
            StringDefinitions.build_string(building.Definition.CostBase.Amount, 0, (string)null, StringDefinitions.FLAGS.PREFIX)
        });

        this.show_widget_unavailable_info(widget.transform, description);
    }

    /// <summary>
    /// Shows the unlocked kingdoms of the active lineage and the lineages the game has; the
    /// widgets (one per kingdom and per lineage) are made on the first showing.
    /// </summary>
    private void refresh_widgets()
    {
        // Both arrays are empty only when Awake found no widgets, so the widgets are created just
        // once.
        if (m_widgets_kingdom.Length == 0 && m_widgets_lineage.Length == 0)
        {
            foreach (var entry in KingdomManager.KINGDOMS)
            {
                WidgetFastTravelLineage.create(m_grid_lineage_widgets, entry.Key);
                // Each kingdom widget receives its index within its lineage's list.
                for (int i = 0; i < entry.Value.Count; ++i)
                    WidgetFastTravelKingdom.create(m_grid_kingdom_widgets, entry.Value[i], i);
            }
            // The arrays are read again because the ones taken in Awake were empty.
            m_widgets_kingdom = GameHelper.get_sorted_components_in_direct_children<WidgetFastTravelKingdom>(m_grid_kingdom_widgets);
            m_widgets_lineage = GameHelper.get_sorted_components_in_direct_children<WidgetFastTravelLineage>(m_grid_lineage_widgets);
        }

        var lineage_type = KingdomManager.ActiveLineage;
        for (int i = 0; i < m_widgets_kingdom.Length; ++i)
        {
            var kingdom_type = m_widgets_kingdom[i].KingdomType;
            // A kingdom widget shows only when the kingdom belongs to the active lineage and is
            // unlocked.
            NGUITools.SetActive(m_widgets_kingdom[i], KingdomManager.get_lineage_type(kingdom_type) == lineage_type && KingdomManager.is_kingdom_unlocked(kingdom_type));
        }
        for (int i = 0; i < m_widgets_lineage.Length; ++i)
            NGUITools.SetActive(m_widgets_lineage[i], KingdomManager.is_lineage_available(m_widgets_lineage[i].LineageType));

        UIHelper.set_value(m_label_active_lineage, StringDefinitions.DISPLAY_NAMES_LINEAGE[lineage_type]);
        // Both grids are repositioned after the visibility changes.
        m_grid_kingdom_widgets.Reposition();
        m_grid_lineage_widgets.Reposition();
    }

    #region PopupBase

    protected override void on_show_start()
    {
        base.on_show_start();

        refresh_widgets();
    }

    protected override void Awake()
    {
        base.Awake();

        // If the grids hold no widgets yet, these arrays are empty, which triggers creation in
        // refresh_widgets.
        m_widgets_kingdom = GameHelper.get_sorted_components_in_direct_children<WidgetFastTravelKingdom>(m_grid_kingdom_widgets);
        m_widgets_lineage = GameHelper.get_sorted_components_in_direct_children<WidgetFastTravelLineage>(m_grid_lineage_widgets);
    }

    #endregion
}
