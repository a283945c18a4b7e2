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
}
