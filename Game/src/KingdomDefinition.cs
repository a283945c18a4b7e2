/*
 * Serializable description of one kingdom: its type, a debug-only flag and an icon sprite name,
 * with display name, sort order and ID all derived from the kingdom type.
 */
using System;
using UnityEngine;

[Serializable]
public class KingdomDefinition : DefintionLineageSpecific
{
    public const int NUM_BUILDINGS = 5;

    public const int INDEX_HOUSE = 0;

    [SerializeField] private KingdomType m_kingdom_type = KingdomType.Invalid;
    [SerializeField] private bool m_debug_only;
    [SerializeField] private string m_sprite_name;

    public bool IsDebugOnly { get { return m_debug_only; } }
    public override string DisplayName
    {
        get { return StringDefinitions.DISPLAY_NAMES_KINGDOM[m_kingdom_type]; }
    }
    /// <summary>
    /// The setter ignores its value, so kingdoms always sort in enum order.
    /// </summary>
    public override int SortWeight { get { return (int)m_kingdom_type; } set { } }
    public override string UniqueID { get { return EnumCache.KINGDOM_TYPE[m_kingdom_type]; } }
    public KingdomType KingdomType { get { return m_kingdom_type; } }
    public string SpriteName { get { return m_sprite_name; } }

    public override void editor_validate()
    {
        // Rebuilds the sprite name from the kingdom's cached enum name, for example "IconKingdom_"
        // followed by that name.
        m_sprite_name = "IconKingdom_" + EnumCache.KINGDOM_TYPE[m_kingdom_type];
    }
}
