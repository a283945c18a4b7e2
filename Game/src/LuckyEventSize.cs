/// <summary>
/// Size of a lucky event; it selects the small or the big name table.
/// </summary>
public enum LuckyEventSize
{
	Small,
	Big,
}
