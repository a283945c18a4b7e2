/*
 * Serializable list of kingdom definitions for a lineage; editor_validate passes validation to
 * each definition in the list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class KingdomDefinitionLineage : DefintionLineageSpecific
{
    [SerializeField] private List<KingdomDefinition> m_definitions;

    public List<KingdomDefinition> Definitions { get { return m_definitions; } }

    public override void editor_validate()
    {
        m_definitions.ForEach(x => x.editor_validate());
    }
}
