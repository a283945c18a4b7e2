/*
 * Ties a serialized definition to one lineage, which gives both its unique id (the lineage's
 * cached name) and its sort weight (the lineage's enum value).
 */
using System;
using UnityEngine;

/// <summary>
/// A definition that belongs to one lineage.
/// </summary>
[Serializable]
public abstract class DefintionLineageSpecific : DefinitionBase
{
	[SerializeField] protected LineageType m_lineage_type = LineageType.Invalid;

	public LineageType LineageType { get { return m_lineage_type; } }
	public override string UniqueID { get { return EnumCache.LINEAGE_TYPE[m_lineage_type]; } }
	/// <summary>
	/// Assigning a weight does nothing, so sorting always follows lineage order; Invalid sorts as
	/// -1.
	/// </summary>
	public override int SortWeight { get { return (int)m_lineage_type; } set {} }
}
