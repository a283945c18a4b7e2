/*
 * Fills one kingdom row with its name, one franchise widget per franchise, and the advisor claim
 * button. Franchise widgets are rebuilt only when the kingdom's franchises change, and each is
 * then repopulated in order. A claim and a franchise upgrade both end in this row's refresh, so
 * the claim button stays current.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of ScreenGoldEmpire: one kingdom (a KingdomDefinition) with its franchises and the
/// advisor granted for gilding them all.
/// </summary>
public class WidgetScrollableGoldEmpireKingdom : WidgetScrollable
{
	[SerializeField] private UILabel m_label_name;
	[SerializeField] private UIButton m_button_claim;
	[SerializeField] private Transform m_franchises_root;

	private List<WidgetGoldEmpireFranchise> m_widgets_franchise = new List<WidgetGoldEmpireFranchise>();

	/// <summary>
	/// Data must be a KingdomDefinition; any other entry makes this cast throw.
	/// </summary>
	public KingdomType KingdomType { get { return ((KingdomDefinition)Data).KingdomType; } }

	/// <summary>
	/// The advisor can be claimed once, when every franchise of the kingdom is fully gilded.
	/// </summary>
	public bool IsClaimAvailable
	{
		get
		{
			return GoldEmpireManager.get_advisor(KingdomType) != null
				&& !GoldEmpireManager.has_claimed_advisor(KingdomType)
				&& BuildingManager.get_franchises(KingdomType).TrueForAll(x => x.IsMaxedGilded);
		}
	}

	public override void refresh()
	{
		UIHelper.set_value(m_label_name, StringDefinitions.DISPLAY_NAMES_KINGDOM[KingdomType]);

		List<BuildingFranchise> franchises = BuildingManager.get_franchises(KingdomType);
		// Rebuilds when the counts differ or a widget holds a franchise no longer listed. For
		// example, three widgets and four franchises give four new widgets, while a matching list
		// keeps its widgets.
		if (m_widgets_franchise.Count != franchises.Count || m_widgets_franchise.Exists(x => !franchises.Contains(x.Franchise)))
		{
			m_franchises_root.destroy_children_with_component<WidgetGoldEmpireFranchise>();
			m_widgets_franchise.Clear();
			for (int i = 0; i < franchises.Count; i++)
			{
				WidgetGoldEmpireFranchise widget = ResourceManager.create<WidgetGoldEmpireFranchise>(UIPrefabReferences.get_resource_id<WidgetGoldEmpireFranchise>(), m_franchises_root);
				widget.name = EnumCache.FRANCHISE_TYPE[franchises[i].FranchiseType];
				m_widgets_franchise.Add(widget);
			}
		}

		// Widget i shows franchise i; the check above leaves both lists the same length.
		for (int i = 0; i < franchises.Count; i++)
			m_widgets_franchise[i].populate(franchises[i]);

		m_button_claim.IsAvailable = IsClaimAvailable;
	}

	#region Buttons

	public void on_advisor_claim_click()
	{
		if (!IsClaimAvailable)
			return;

		GoldEmpireManager.claim_advisor(KingdomType);
		refresh();
	}

	#endregion
}
