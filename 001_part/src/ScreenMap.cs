using System;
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

    #region public methods
    public WidgetMapSocket get_socket(BuildingType building_type, KingdomType kingdom_type)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// A socket of the active lineage whose building can take upgrade_count levels now, or null.
    /// </summary>
    public WidgetMapSocket get_upgradable_socket(int upgrade_count)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Scrolls to the kingdom, then calls on_complete.
    /// </summary>
    public void scroll_to_socket(KingdomType kingdom_type, Action on_complete)
    {
        throw new NotImplementedException();
    }

    public void snap_to_kingdom(KingdomType kingdom_type)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// Rebuilds the map for the kingdoms of the lineage.
    /// </summary>
    public void switch_lineage(LineageType lineage_type)
    {
        throw new NotImplementedException();
    }

    public void shrink_widgets_on_sockets()
    {
        throw new NotImplementedException();
    }

    public void toggle_widgets_on_sockets(bool visible)
    {
        throw new NotImplementedException();
    }

    /// <summary>
    /// The map is the bottom screen: going back from it asks to quit the game.
    /// </summary>
    public override bool navigate_backwards()
    {
        PopupManager.show<PopupQuitGame>(UIShowSource.NavigateBackwards);
        return true;
    }

    public override void on_tapjoy_click()
    {
        base.on_tapjoy_click();

        if (on_tapjoy_clicked_event != null)
            on_tapjoy_clicked_event();
    }
    #endregion

    #region ScreenScrollable
    protected override ISortable[] fetch_data()
    {
        throw new NotImplementedException();
    }
    #endregion
}
