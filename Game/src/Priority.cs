/// <summary>
/// Event priority.
/// </summary>
public enum Priority
{
	/// <summary>
	/// Declared lowest to highest, so numeric comparison ranks priority.
	/// </summary>
	Low,
	Medium,
	High,
	VeryHigh,
	Ultra
}
