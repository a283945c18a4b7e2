/*
 * Describes a serializable decoration whose ID, display name and sort order all come from its
 * decoration type, paired with a resource reference.
 */
using UnityEngine;

[System.Serializable]
public class DecorationDefinition : DefinitionBase
{
	[SerializeField] ResourceID m_resource_id;
	[SerializeField] DecorationType m_decoration_type = DecorationType.Invalid;

	public override string UniqueID						{ get { return EnumCache.DECORATION_TYPE[m_decoration_type]; } }
	/// <summary>
	/// The sort order is the enum's integer value, and the setter ignores any assigned value.
	/// </summary>
	public override int SortWeight						{ get { return (int)m_decoration_type; } set { } }
	public override string DisplayName					{ get { return UniqueID; } }

	public DecorationType DecorationType				{ get { return m_decoration_type; } }
	public ResourceID ResourceID						{ get { return m_resource_id; } }

	public void editor_validate(FestivalType festival_type)
	{
		// Copies the type-derived name into the editor display field.
		m_editor_display_name = DisplayName;
	}
}
