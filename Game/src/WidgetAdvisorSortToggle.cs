/*
 * A tri-state toggle carrying an inspector-set advisor sort type.
 */
using UnityEngine;

public class WidgetAdvisorSortToggle : UIToggleTriState
{
	[SerializeField] private AdvisorSortType m_sort_type = AdvisorSortType.Invalid;

	public AdvisorSortType SortType { get { return m_sort_type; } }
}
