/*
 * Keeps advisor definitions tagged with kingdom types and resolves a kingdom type to its runtime
 * advisor through AdvisorManager by unique ID. Editor validation refreshes each definition from
 * its advisor, then logs any kingdom type that has more than one definition.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Associates advisors with kingdom types.
/// </summary>
[Serializable]
public class GoldEmpireLineageDefinition : DefintionLineageSpecific {
	[SerializeField] private List<AdvisorDefinition> m_advisor_definitions;

	//============================================================================================================//
	public List<AdvisorDefinition> AdvisorsUniqueIDs {
		get { return m_advisor_definitions; }
	}

	//============================================================================================================//
	public override void editor_validate() {
		m_advisor_definitions.ForEach(x => x.editor_validate());
		// Starts at 1, skipping the first entry of EnumList.KINGDOM_TYPE.
		for(int i = 1; i < EnumList.KINGDOM_TYPE.Length; ++i) {
			KingdomType kingdom_type = EnumList.KINGDOM_TYPE[i];
			// A duplicate is only logged, not removed; get_advisor will then use the first
			// definition in list order.
			if(m_advisor_definitions.FindAll(x => x.KingdomType == kingdom_type).Count > 1) {
				Debug.LogFormat("More than one Advisor for KingdomType.{0}.", kingdom_type);
			}
		}
	}

	/// <summary>
	/// Returns the runtime instance for the given kingdom type.
	/// </summary>
	public AdvisorBase get_advisor(KingdomType kingdom_type) {
		for(int i = 0; i < m_advisor_definitions.Count; ++i) {
			AdvisorDefinition def = m_advisor_definitions[i];
			if(def.KingdomType != kingdom_type) {
				continue;
			}
			// Returns the first matching definition's advisor; null comes back when no definition
			// matches.
			return AdvisorManager.get_advisor(def.UniqueID);
		}
		return null;
	}

	/// <summary>
	/// Advisor definition.
	/// </summary>
	[Serializable]
	public class AdvisorDefinition : DefinitionBase
	{
		[SerializeField] private string m_unique_id;
		[SerializeField] private KingdomType m_kingdom_type = KingdomType.Invalid;

		public override string UniqueID {
			get { return m_unique_id; }
		}
		public override int SortWeight {
			get { return 0; }
			set { }
		}
		
		public KingdomType KingdomType {
			get { return m_kingdom_type; }
		}
		
		public override void editor_validate() {
			AdvisorBase advisor = AdvisorManager.editor_get_advisor(m_unique_id);
			m_editor_display_name = string.Format("[{0}] {1}", EnumCache.KINGDOM_TYPE[m_kingdom_type],
				advisor != null ? advisor.DisplayNameSimplified : "ERROR"
			);
			// When no advisor is found, the stored ID is kept and the display name shows "ERROR".
			m_unique_id = advisor != null ? advisor.UniqueID : m_unique_id;
		}
	}
}
