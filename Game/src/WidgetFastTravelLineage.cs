using UnityEngine;

/// <summary>
/// A lineage button of PopupFastTravel; a click switches to its lineage, or tells what unlocks it.
/// </summary>
public class WidgetFastTravelLineage : MonoBehaviour
{
	[SerializeField] private LineageType m_lineage_type = LineageType.Invalid;
	[SerializeField] private UILabel m_label_name;

	public LineageType LineageType { get { return m_lineage_type; } }

	/// <summary>
	/// A widget under the grid for the lineage, named after it.
	/// </summary>
	public static WidgetFastTravelLineage create(UIGrid grid, LineageType lineage_type)
	{
		var go = new GameObject(EnumCache.LINEAGE_TYPE[lineage_type]);
		GameHelper.add_child_to_parent(go.transform, grid.transform);
		var widget = go.AddComponent<WidgetFastTravelLineage>();
		widget.m_lineage_type = lineage_type;
		widget.m_label_name = new GameObject("m_label_name").AddComponent<UILabel>();
		GameHelper.add_child_to_parent(widget.m_label_name.transform, go.transform);
		UIHelper.set_value(widget.m_label_name, StringDefinitions.DISPLAY_NAMES_LINEAGE[lineage_type]);
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(widget, "on_click"));
		return widget;
	}

	public void on_click()
	{
		// A tutorial may hold this widget outside the popup while it points at it.
		var popup = PopupManager.get<PopupFastTravel>();
		if (popup == null || !popup.IsShowing)
		{
			return;
		}

		if (KingdomManager.is_lineage_unlocked(m_lineage_type))
		{
			popup.on_lineage_click(m_lineage_type);
		}
		else
		{
			popup.on_lineage_unavailable_click(this);
		}
	}
}
