/*
 * A weighted loot table component holds a variant, its own weight for being picked among tables,
 * and weighted entries that each grant one or more player resources. setup recomputes each entry's
 * effective Weight from its serialized default and raises it for entries with premium currency by
 * an A/B multiplier. zero_out_weight sets matching entries to 0 until the next setup. The table's
 * Weight is the raw serialized value, while Entry.Weight is the adjusted one.
 */
using UnityEngine;
using System.Collections.Generic;

public class LootTable : MonoBehaviour, IWeightedObject
{
    [SerializeField]    private LootTableVariant m_variant = LootTableVariant.Invalid;
    [SerializeField]    private List<Entry> m_entries = new List<Entry>();
    [SerializeField]    private int m_weight;

    #region Types
    [System.Serializable]
    public class Entry : IWeightedObject
    {
        [SerializeField]
        List<PlayerResourceChangeData> m_player_resources;

        [SerializeField]
        int m_weight;

        int m_adjusted_weight;     // The m_weight is adjusted based off An A/B variable

        /// <summary>
        /// Calling setup here gives code-built entries a valid Weight immediately.
        /// </summary>
        public Entry(PlayerResourceChangeData player_resource, int weight)
        {
            m_player_resources = new List<PlayerResourceChangeData>() {player_resource};
            m_weight = weight;
            setup();
        }

        public List<PlayerResourceChangeData> PlayerResources
        {
            get { return m_player_resources; }
        }

        public int Weight
        {
            // Serialized entries report 0 here until setup runs, because the adjusted weight is
            // not serialized.
            get { return m_adjusted_weight; }
        }

        public int DefaultWeight
        {
            get { return m_weight; }
        }

        public override string ToString()
        {
            return string.Format("[Entry: DominantPlayerResource={0}, Weight={1}]", get_dominant_player_resource_type(), Weight);
        }

        public PlayerResourceType get_dominant_player_resource_type()
        {
            if (m_player_resources.Count == 0)
            {
                return PlayerResourceType.Invalid;
            }
            // The stored list is sorted in place by descending Amount, so the order of
            // PlayerResources changes after this call.
            m_player_resources.Sort((x, y) => y.Amount.CompareTo(x.Amount));
            return m_player_resources[0].PlayerResourceType;
        }

        public void setup()
        {
            m_adjusted_weight = m_weight;
            // Remove any invalid types
            m_player_resources.RemoveAll(x => x.PlayerResourceType == PlayerResourceType.Invalid);

            // Apply A/B variable to premium currency
            if (m_player_resources.Exists(x => x.PlayerResourceType == PlayerResourceType.CurrencyPremium))
            {
                // With weight 10, a multiplier of 1.5 gives 15, and 0.25 gives CeilToInt(2.5) = 3.
                // Rounding up keeps any positive weight at least 1 when the multiplier is
                // positive.
                m_adjusted_weight = Mathf.CeilToInt(m_adjusted_weight * ABVariables.CURRENCY_PREMIUM_SPAWN_RATE_MULTIPLIER.Value);
            }
        }

        public void zero_out_weight()
        {
            m_adjusted_weight = 0;
        }
    }
    #endregion

    // Properties...

    public LootTableVariant LootTableVariant 
    { 
        get { return m_variant; }
    }

    public int Weight
    {
        get { return m_weight; }
    }

    public List<Entry> Entries 
    {
        get { return m_entries; }
    }

    // Public functions...

    public List<Entry> get_entries(PlayerResourceType player_resource_type)
    {
        var entries = new List<Entry>(m_entries.Count);
        foreach(var entry in m_entries)
        {
            // An entry matches if any of its resources has the type, not only its dominant one.
            if (entry.PlayerResources.Find(x => x.PlayerResourceType == player_resource_type) != null)
            {
                entries.Add(entry);
            }
        }
        return entries;
    }

    public void setup()
    {
        m_entries.ForEach(x => x.setup());
    }

    public void zero_out_weight(PlayerResourceType player_resource_type)
    {
        foreach(var entry in m_entries)
        {
            if (entry.PlayerResources.Find(x => x.PlayerResourceType == player_resource_type) != null)
            {
                entry.zero_out_weight();
            }
        }
    }
}
