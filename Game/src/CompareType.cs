/// <summary>
/// Designer enum for how to compare two values and get a result.
/// </summary>
public enum CompareType
{
	/// <summary>
	/// Designer-facing order; the enum values are implicit integers, so reordering can change
	/// stored values.
	/// </summary>
	Equal,
	GreaterThan,
	GreaterThanOrEqual,
	LessThan,
	LessThanOrEqual,
}
