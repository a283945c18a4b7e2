using UnityEngine;

/// <summary>
/// A lineage button of PopupFastTravel; a click switches to its lineage, or tells what unlocks it.
/// </summary>
public class WidgetFastTravelLineage : MonoBehaviour
{
	[SerializeField] private LineageType m_lineage_type = LineageType.Invalid;

	public LineageType LineageType { get { return m_lineage_type; } }

	public void on_click()
	{
		var popup = GetComponentInParent<PopupFastTravel>();
		if (popup == null)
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
