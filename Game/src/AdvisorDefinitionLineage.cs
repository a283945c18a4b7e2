/*
 * Serializable data pairing a lineage type with its list of advisors, plus a lookup of one advisor
 * by unique ID.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class AdvisorDefinitionLineage
{
	[SerializeField] private LineageType       m_lineage_type = LineageType.Invalid;
	[SerializeField] private List<AdvisorBase> m_advisors     = null;

	public LineageType       LineageType { get { return m_lineage_type; } }
	public List<AdvisorBase> Advisors    { get { return m_advisors; } }

	public AdvisorBase editor_get_advisor(string unique_id)
	{
		// Returns the first advisor whose ID matches, or null when none does.
		return m_advisors.Find(x => x.UniqueID == unique_id);
	}
}
