using UnityEngine;

/// <summary>
/// A kingdom button of PopupFastTravel; a click moves the map to its kingdom.
/// </summary>
public class WidgetFastTravelKingdom : MonoBehaviour
{
	[SerializeField] private KingdomType m_kingdom_type = KingdomType.Invalid;
	[SerializeField] private UILabel m_label_name;

	public KingdomType KingdomType { get { return m_kingdom_type; } }

	/// <summary>
	/// A widget under the grid for the kingdom, named by its place in its lineage so that the grid
	/// keeps map order.
	/// </summary>
	public static WidgetFastTravelKingdom create(UIGrid grid, KingdomType kingdom_type, int index)
	{
		var go = new GameObject(string.Format("{0:00}{1}", index, EnumCache.KINGDOM_TYPE[kingdom_type]));
		GameHelper.add_child_to_parent(go.transform, grid.transform);
		var widget = go.AddComponent<WidgetFastTravelKingdom>();
		widget.m_kingdom_type = kingdom_type;
		widget.m_label_name = new GameObject("m_label_name").AddComponent<UILabel>();
		GameHelper.add_child_to_parent(widget.m_label_name.transform, go.transform);
		UIHelper.set_value(widget.m_label_name, StringDefinitions.DISPLAY_NAMES_KINGDOM[kingdom_type]);
		go.AddComponent<UIButton>().onClick.Add(new EventDelegate(widget, "on_click"));
		return widget;
	}

	public void on_click()
	{
		var popup = GetComponentInParent<PopupFastTravel>();
		if (popup != null)
		{
			popup.on_kingdom_click(m_kingdom_type);
		}
	}
}
