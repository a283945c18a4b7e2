/*
 * Lays out one kingdom's building sockets on the map from the KingdomDefinition handed in as its
 * row data. refresh() rebuilds the sockets only when the kingdom changes, then repopulates each
 * socket with its own building so its info updates. get_socket finds a socket by its building's
 * type.
 */
using UnityEngine;

/// <summary>
/// A kingdom on the map, named "Map" and the kingdom: a socket for each of its buildings, the house
/// first.
/// </summary>
public class WidgetMapKingdom : WidgetScrollable
{
    private KingdomType m_kingdom_type = KingdomType.Invalid;

    public KingdomType KingdomType { get { return m_kingdom_type; } }

    #region public methods
    public WidgetMapSocket get_socket(BuildingType building_type)
    {
        // Includes inactive sockets; returns the first match, or null if none matches.
        WidgetMapSocket[] sockets = GetComponentsInChildren<WidgetMapSocket>(true);
        for (int i = 0; i < sockets.Length; ++i)
        {
            if (sockets[i].Building != null && sockets[i].Building.BuildingType == building_type)
                return sockets[i];
        }

        return null;
    }

    public override void refresh()
    {
        KingdomDefinition definition = Data as KingdomDefinition;
        if (definition == null)
            return;

        // Rebuilding only on a kingdom change keeps the existing sockets across refreshes with the
        // same data.
        if (m_kingdom_type != definition.KingdomType)
        {
            m_kingdom_type = definition.KingdomType;
            name = "Map" + EnumCache.KINGDOM_TYPE[m_kingdom_type];
            build_sockets();
        }

        WidgetMapSocket[] sockets = GetComponentsInChildren<WidgetMapSocket>(true);
        for (int i = 0; i < sockets.Length; ++i)
            sockets[i].populate(sockets[i].Building);
    }
    #endregion

    #region internals
    private void build_sockets()
    {
        // The old sockets go first, so switching kingdoms does not mix buildings.
        this.destroy_children_with_component<WidgetMapSocket>();

        add_socket(BuildingManager.get_house(m_kingdom_type));
        foreach (BuildingFranchise franchise in BuildingManager.get_franchises(m_kingdom_type))
            add_socket(franchise);
    }

    private void add_socket(BuildingBase building)
    {
        if (building == null)
            return;

        ResourceManager.create<WidgetMapSocket>(UIPrefabReferences.get_resource_id<WidgetMapSocket>(), transform).populate(building);
    }
    #endregion
}
