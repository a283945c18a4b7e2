/*
 * Per-object loot settings: a variant, a resource type and the entry last rolled for this object.
 * improve_pending_loot asks the LootManager singleton for a random entry of this object's variant
 * but with the caller's resource type. When nothing is found, it keeps the previous
 * PendingLootEntry.
 */
using UnityEngine;

public class LootTableEntryData : MonoBehaviour 
{
    [SerializeField] private LootTableVariant m_loot_table_variant = LootTableVariant.Invalid;
    [SerializeField] private PlayerResourceType m_player_resource_type = PlayerResourceType.Invalid;

    // Properties...

    public LootTable.Entry PendingLootEntry { get; private set;  }
    
    public LootTableVariant LootTableVariant
    {
        get { return m_loot_table_variant; }
        // Outside the editor's edit mode, assignments are silently ignored.
        set { if (Application.isEditor && !Application.isPlaying) { m_loot_table_variant = value; } }   // Hack for editor only.
    }

    public PlayerResourceType PlayerResourceType
    {
        get { return m_player_resource_type; }
    }

    public override string ToString()
    {
        return string.Format("[LootTableEntryData: PendingLootEntry={0}, Variant={1}, PlayerResourceType={2}]", PendingLootEntry, LootTableVariant, PlayerResourceType);
    }

    // Public functions...

    public bool improve_pending_loot(PlayerResourceType player_resource_type)
    {
        // This overload ignores m_player_resource_type. An Invalid argument falls back to any
        // entry of the variant.
        var loot = MonoBehaviourSingleton<LootManager>.Instance.get_random_entry(this, player_resource_type);
        if (loot == null)
        {
            return false;
        }

        PendingLootEntry = loot;
        return true;
    }
}
