using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The map: the kingdoms of the active lineage side by side, each with its building sockets, and
/// the map buttons (daily gift, starter pack, offer wall).
/// </summary>
public class ScreenMap : ScreenScrollable
{
    public static event Action on_button_refresh_event;
    public static event Action on_load_map_start_event;
    public static event Action on_load_map_complete_event;
    public static new event Action on_tapjoy_clicked_event;

    [SerializeField] private Transform m_transform_daily_gift = null;
    [SerializeField] private Transform m_transform_starter_pack = null;
    [SerializeField] private Transform m_transform_tapjoy = null;

    /// <summary>
    /// True while the map builds the kingdoms of a lineage.
    /// </summary>
    public static bool IsLoading { get; private set; }

    public bool IsApetureShowing { get; private set; }
    public KingdomType VisibleKingdomType { get; private set; }

    public Transform TransformDailyGift { get { return m_transform_daily_gift; } }
    public Transform TransformStarterPack { get { return m_transform_starter_pack; } }
    public Transform TransformTapjoy { get { return m_transform_tapjoy; } }

    private LineageType m_lineage_type = LineageType.Invalid;

    #region public methods
    public WidgetMapSocket get_socket(BuildingType building_type, KingdomType kingdom_type)
    {
        WidgetMapKingdom kingdom = get_kingdom(kingdom_type);
        return kingdom != null ? kingdom.get_socket(building_type) : null;
    }

    /// <summary>
    /// A socket of the active lineage whose building can take upgrade_count levels now, or null.
    /// </summary>
    public WidgetMapSocket get_upgradable_socket(int upgrade_count)
    {
        WidgetMapSocket[] sockets = GetComponentsInChildren<WidgetMapSocket>();
        for (int i = 0; i < sockets.Length; ++i)
        {
            BuildingBase building = sockets[i].Building;
            if (building == null || building.LineageType != KingdomManager.ActiveLineage)
                continue;

            BuildingBase.UpgradeInfo upgrade_info = building.get_upgrade_info();
            if (upgrade_info.IsValid && upgrade_info.Count >= upgrade_count)
                return sockets[i];
        }

        return null;
    }

    /// <summary>
    /// Scrolls to the kingdom, then calls on_complete; a hidden map snaps to it.
    /// </summary>
    public void scroll_to_socket(KingdomType kingdom_type, Action on_complete)
    {
        if (!gameObject.activeInHierarchy)
        {
            snap_to_kingdom(kingdom_type);
            if (on_complete != null)
                on_complete();
            return;
        }
        StartCoroutine(scroll_coroutine(kingdom_type, on_complete));
    }

    public void snap_to_kingdom(KingdomType kingdom_type)
    {
        WidgetMapKingdom kingdom = get_kingdom(kingdom_type);
        if (kingdom == null)
            return;

        m_scrollable_base.snap_to_data(kingdom.Data);
        VisibleKingdomType = kingdom_type;
    }

    /// <summary>
    /// Rebuilds the map for the kingdoms of the lineage.
    /// </summary>
    public void switch_lineage(LineageType lineage_type)
    {
        IsLoading = true;
        if (on_load_map_start_event != null)
            on_load_map_start_event();

        if (KingdomManager.ActiveLineage != lineage_type)
            KingdomManager.set_active_lineage(lineage_type);

        m_lineage_type = lineage_type;
        StartCoroutine(load_map_coroutine(lineage_type));
    }

    /// <summary>
    /// Closes the info of every socket that shows it.
    /// </summary>
    public void shrink_widgets_on_sockets()
    {
        WidgetMapSocket[] sockets = GetComponentsInChildren<WidgetMapSocket>();
        for (int i = 0; i < sockets.Length; ++i)
        {
            if (sockets[i].IsInfoExpanded)
                sockets[i].on_click();
        }
    }

    public void toggle_widgets_on_sockets(bool visible)
    {
        WidgetMapSocket[] sockets = GetComponentsInChildren<WidgetMapSocket>();
        for (int i = 0; i < sockets.Length; ++i)
            sockets[i].toggle_widgets(visible);
    }

    /// <summary>
    /// The map is the bottom screen: going back from it asks to quit the game.
    /// </summary>
    public override bool navigate_backwards()
    {
        PopupManager.show<PopupQuitGame>(UIShowSource.NavigateBackwards);
        return true;
    }

    public void on_starter_pack_click()
    {
        PopupManager.show<PopupStarterPack>(UIShowSource.ToastStarterPack);
    }

    public override void on_tapjoy_click()
    {
        base.on_tapjoy_click();

        if (on_tapjoy_clicked_event != null)
            on_tapjoy_clicked_event();
    }
    #endregion

    #region internals
    private WidgetMapKingdom get_kingdom(KingdomType kingdom_type)
    {
        WidgetScrollable[] widgets = m_scrollable_base.Widgets;
        for (int i = 0; i < widgets.Length; ++i)
        {
            WidgetMapKingdom kingdom = widgets[i] as WidgetMapKingdom;
            if (kingdom != null && kingdom.KingdomType == kingdom_type)
                return kingdom;
        }

        return null;
    }

    /// <summary>
    /// The daily gift button shows once a gift was collected, the starter pack button while the
    /// offer is open, and the offer wall button from its required level. True when one changed.
    /// </summary>
    private bool refresh_buttons()
    {
        bool is_changed = toggle_button(m_transform_daily_gift, DailyGiftManager.ConsecutiveDays > 0);
        is_changed |= toggle_button(m_transform_starter_pack, StarterPack.IsAvailable);
        is_changed |= toggle_button(m_transform_tapjoy, PlayerManager.Level >= ABVariables.TAPJOY_REQUIRED_LEVEL.Value);
        return is_changed;
    }

    private static bool toggle_button(Transform button, bool visible)
    {
        if (button.gameObject.activeSelf == visible)
            return false;

        NGUITools.SetActive(button.gameObject, visible);
        return true;
    }

    private IEnumerator buttons_coroutine()
    {
        while (IsShowing)
        {
            yield return UIManager.WAIT_FOR_TIMER;

            if (refresh_buttons() && on_button_refresh_event != null)
                on_button_refresh_event();
        }
    }

    private IEnumerator load_map_coroutine(LineageType lineage_type)
    {
        // The kingdoms load behind the loading display, once it has taken the HUD away.
        yield return UIManager.WAIT_FOR_UI_REFRESH;

        refresh_scrollable_base(true);
        snap_to_kingdom(KingdomManager.get_max_kingdom_unlocked(lineage_type));

        IsLoading = false;
        if (on_load_map_complete_event != null)
            on_load_map_complete_event();
        if (on_button_refresh_event != null)
            on_button_refresh_event();
    }

    private IEnumerator scroll_coroutine(KingdomType kingdom_type, Action on_complete)
    {
        WidgetMapKingdom kingdom = get_kingdom(kingdom_type);
        if (kingdom != null)
        {
            yield return m_scrollable_base.scroll_to_data(kingdom.Data);
            VisibleKingdomType = kingdom_type;
        }

        if (on_complete != null)
            on_complete();
    }
    #endregion

    #region events
    protected override void on_show_start()
    {
        base.on_show_start();

        refresh_buttons();
        StartCoroutine(buttons_coroutine());

        if (m_lineage_type != KingdomManager.ActiveLineage)
        {
            switch_lineage(KingdomManager.ActiveLineage);
            return;
        }

        refresh();
        if (on_button_refresh_event != null)
            on_button_refresh_event();
    }
    #endregion

    #region ScreenScrollable
    protected override ISortable[] fetch_data()
    {
        List<KingdomType> kingdom_types = KingdomManager.KINGDOMS[m_lineage_type];
        List<ISortable> kingdoms = new List<ISortable>(kingdom_types.Count);
        for (int i = 0; i < kingdom_types.Count; ++i)
        {
            KingdomDefinition definition = KingdomManager.get_kingdom_definition(kingdom_types[i]);
            if (definition != null)
                kingdoms.Add(definition);
        }

        return kingdoms.ToArray();
    }
    #endregion
}
