/// <summary>
/// Three screen aspect ratios, named 3:4, 9:16 and 9:18.
/// </summary>
public enum AspectRatio
{
	Ratio_3_4,
	Ratio_9_16,
	Ratio_9_18,
}
