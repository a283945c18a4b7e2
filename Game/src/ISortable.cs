/// <summary>
/// Exposes the unique ID, display name and integer weight an item is sorted by.
/// </summary>
public interface ISortable
{
	string UniqueID { get; }
	string DisplayName { get; }
	int SortWeight { get; }
}
