using UnityEngine;

/// <summary>
/// A kingdom button of PopupFastTravel; a click moves the map to its kingdom.
/// </summary>
public class WidgetFastTravelKingdom : MonoBehaviour
{
	[SerializeField] private KingdomType m_kingdom_type = KingdomType.Invalid;

	public KingdomType KingdomType { get { return m_kingdom_type; } }

	public void on_click()
	{
		var popup = GetComponentInParent<PopupFastTravel>();
		if (popup != null)
		{
			popup.on_kingdom_click(m_kingdom_type);
		}
	}
}
