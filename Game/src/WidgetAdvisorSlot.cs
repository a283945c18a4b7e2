using UnityEngine;

/// <summary>
/// A slot of the active lineage's advisors (its place among the slots beside it gives its index):
/// shows the advisor in it, and a tap opens the advisor selection for it.
/// </summary>
public class WidgetAdvisorSlot : MonoBehaviour
{
	#region Inspector
	[SerializeField] private UILabel m_label_name = null;
	#endregion

	#region Properties
	public int Slot
	{
		get { return (transform.parent != null) ? System.Array.IndexOf(transform.parent.get_components_in_direct_children<WidgetAdvisorSlot>(true), this) : 0; }
	}
	#endregion

	#region Methods
	public void refresh()
	{
		AdvisorBase advisor = AdvisorManager.get_active_advisor(KingdomManager.ActiveLineage, Slot);
		if (advisor != null)
		{
			UIHelper.set_value(m_label_name, advisor.DisplayName);
		}
		else
		{
			UIHelper.set_loc(m_label_name, "LABEL_ADVISOR_SLOT_EMPTY");
		}
	}
	#endregion

	#region Listeners
	private void on_advisor_passive_bonus_changed_listener()
	{
		refresh();
	}

	private void on_lineage_changed_listener(LineageType previous_lineage_type, LineageType new_lineage_type)
	{
		refresh();
	}
	#endregion

	#region MonoBehaviour
	private void OnClick()
	{
		PopupAdvisors popup = PopupManager.get<PopupAdvisors>();
		if (popup != null)
		{
			popup.show(Slot);
		}
	}

	private void OnEnable()
	{
		// The bonus changes with every change of the slots, and once the advisors are set up.
		AdvisorManager.on_advisor_passive_bonus_changed_event += on_advisor_passive_bonus_changed_listener;
		KingdomManager.on_lineage_changed_event               += on_lineage_changed_listener;
		if (Main.IsGameInitialized)
		{
			refresh();
		}
	}

	private void OnDisable()
	{
		AdvisorManager.on_advisor_passive_bonus_changed_event -= on_advisor_passive_bonus_changed_listener;
		KingdomManager.on_lineage_changed_event               -= on_lineage_changed_listener;
	}
	#endregion
}
