/*
 * Shows one row of advisors. refresh reads the row's WidgetData and grows the inspector-assigned
 * widget array to the column count, adding new advisor widgets as children of the row. It then
 * populates every widget with the owner and that column's advisor, or with null for widgets past
 * the last column.
 */
using UnityEngine;

/// <summary>
/// A row of the advisor collection: one advisor widget per column.
/// </summary>
public class WidgetScrollableAdvisorRow : WidgetScrollable
{
	#region Data
	public class WidgetData : ISortable
	{
		public WidgetData(int row, int num_columns)
		{
			Row      = row;
			Advisors = new AdvisorBase[num_columns];
		}

		public int           Row         { get; private set; }
		public AdvisorBase[] Advisors    { get; private set; }
		public string        UniqueID    { get { return Row.ToString(); } }
		public string        DisplayName { get { return UniqueID; } }
		public int           SortWeight  { get { return Row; } }
	}
	#endregion

	#region Inspector
	[SerializeField] private WidgetScrollableAdvisor[] m_widgets_advisor = null;
	#endregion

	#region WidgetScrollable
	public override void refresh()
	{
		WidgetData data = Data as WidgetData;
		// Data that is not WidgetData counts as zero columns, so every existing widget is
		// populated with null.
		int num_columns = (data != null) ? data.Advisors.Length : 0;
		// The row holds one widget per column.
		if (m_widgets_advisor.Length < num_columns)
		{
			// Resize keeps the existing widgets and appends null slots, which the loop fills. The
			// array never shrinks, so widgets left over from a wider row stay and are cleared by
			// the loop below.
			System.Array.Resize(ref m_widgets_advisor, num_columns);
			for (int i = 0; i < num_columns; ++i)
			{
				if (m_widgets_advisor[i] == null)
				{
					m_widgets_advisor[i] = UIPrefabReferences.instantiate<WidgetScrollableAdvisor>(false);
					GameHelper.add_child_to_parent(m_widgets_advisor[i].transform, transform);
				}
			}
		}
		for (int i = 0; i < m_widgets_advisor.Length; ++i)
		{
			// data is read only when i < num_columns, and num_columns is 0 whenever data is null,
			// so a null Data never gets dereferenced here.
			m_widgets_advisor[i].populate(Owner, (i < num_columns) ? data.Advisors[i] : null);
		}
	}
	#endregion
}
