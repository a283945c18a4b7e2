/*
 * Gathers LootTable components and picks loot in two weighted steps: first a table by its weight,
 * then an entry within that table. Callers narrow the choice by LootTableVariant,
 * PlayerResourceType or both, and Invalid in either one means no filter, so the overloads fall
 * through from most to least specific. The LootTables getter fills the list lazily and runs each
 * table's setup. The selection methods use m_loot_tables directly, so they depend on LootTables
 * having been read earlier.
 */
using System.Collections.Generic;
using UnityEngine;

public class LootManager : MonoBehaviourSingleton<LootManager>
{
    private List<LootTable> m_loot_tables;

    public List<LootTable> LootTables
    {
        get
        {
            // In play mode the tables are set up once. Outside play mode every read reruns each
            // table's setup, so entry weights follow edits made in the editor.
            if ((m_loot_tables == null) || (m_loot_tables.Count == 0) || (!Application.isPlaying))
            {
                setup_loot_tables();
            }
            return m_loot_tables;
        }
    }

    // Public functions...    

    public List<LootTable.Entry> fetch_matching_entries(LootTableVariant loot_table_variant, List<PlayerResourceType> player_resources)
    {
        // Only the first table with the variant is used. Entries match by their dominant resource,
        // the one with the largest amount, and duplicate types in player_resources add the same
        // entries again. An unknown variant returns an empty list.
        var entries = new List<LootTable.Entry>(10);
        var loot_table = m_loot_tables.Find(x => x.LootTableVariant == loot_table_variant);
        if (loot_table == null)
        {
            return entries;
        }
        foreach (var player_resource_type in player_resources)
        {
            entries.AddRange(loot_table.Entries.FindAll(x => (x.get_dominant_player_resource_type() == player_resource_type)));
        }

        return entries;
    }

    public LootTable.Entry get_random_entry(LootTableEntryData loot_data)
    {
        if (loot_data == null)
        {
            return null;
        }

        return get_random_entry(loot_data.PlayerResourceType, loot_data.LootTableVariant);
    }

    public LootTable.Entry get_random_entry(LootTableEntryData loot_data, PlayerResourceType player_resource_type)
    {
        if (loot_data == null)
        {
            return null;
        }

        return get_random_entry(player_resource_type, loot_data.LootTableVariant);
    }

    public LootTable.Entry get_random_entry(PlayerResourceType player_resource_type, LootTableVariant loot_table_variant)
    {
        if (player_resource_type == PlayerResourceType.Invalid)
        {
            return get_random_entry(loot_table_variant);
        }
        // Tables with no entry holding the resource are dropped first, so the second pick has at
        // least one candidate. That pick uses entries holding the resource anywhere, not only as
        // the dominant one.
        var loot_table = WeightedObjectHelper.get_random_weighted_entry(get_tables(player_resource_type, loot_table_variant));
        if (loot_table == null)
        {
            return null;
        }
        return WeightedObjectHelper.get_random_weighted_entry(loot_table.get_entries(player_resource_type));
    }

    public LootTable.Entry get_random_entry(LootTableVariant loot_table_variant)
    {
        if (loot_table_variant == LootTableVariant.Invalid)
        {
            return get_random_entry();
        }
        var loot_table = WeightedObjectHelper.get_random_weighted_entry(m_loot_tables.FindAll(x => x.LootTableVariant == loot_table_variant));
        if (loot_table == null)
        {
            return null;
        }
        return WeightedObjectHelper.get_random_weighted_entry(loot_table.Entries);
    }

    // Private functions...

    private LootTable.Entry get_random_entry()
    {
        var loot_table = WeightedObjectHelper.get_random_weighted_entry(m_loot_tables);
        if (loot_table == null)
        {
            return null;
        }

        return WeightedObjectHelper.get_random_weighted_entry(loot_table.Entries);
    }

    private List<LootTable> get_tables(PlayerResourceType player_resource_type, LootTableVariant loot_table_variant)
    {
        // An Invalid variant keeps every table, so a valid resource type alone still filters.
        var loot_tables = loot_table_variant == LootTableVariant.Invalid ? m_loot_tables : m_loot_tables.FindAll(x => x.LootTableVariant == loot_table_variant);
        var tables = new List<LootTable>();
        foreach (var table in loot_tables)
        {
            if (table.get_entries(player_resource_type).Count > 0)
            {
                tables.Add(table);
            }
        }
        return tables;
    }

    private void setup_loot_tables()
    {
        if (m_loot_tables == null)
        {
            m_loot_tables = new List<LootTable>();
        }

        if (m_loot_tables.Count == 0)
        {
            // The list is filled only while empty, so repeated calls do not add duplicates. setup
            // still runs on every call.
            m_loot_tables.AddRange(this.get_sorted_component_list<LootTable>());
        }
        m_loot_tables.ForEach(x => x.setup());
    }

    // Messages...

    private void Awake()
    {
        // Registering in Awake makes the singleton available before other objects' Start runs.
        MonoBehaviourSingleton<LootManager>.Instance = this;
    }
}
