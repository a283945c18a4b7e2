using System;
using UnityEngine;

/// <summary>
/// Base of every serialized definition: an id, a display name and a sort weight.
/// </summary>
[Serializable]
public abstract class DefinitionBase : ISortable
{
	[SerializeField] protected string m_editor_display_name;

	public abstract string UniqueID { get; }
	public abstract int SortWeight { get; set; }
	public virtual string DisplayName { get { return UniqueID; } }
	public string EditorDisplayName { get { return m_editor_display_name; } }

	public virtual void editor_validate() {}
}
