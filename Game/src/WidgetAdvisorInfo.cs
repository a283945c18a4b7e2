/// <summary>
/// Adds a settable advisor to the data that WidgetFeatureInfo holds.
/// </summary>
public class WidgetAdvisorInfo : WidgetFeatureInfo
{
	public AdvisorBase Advisor { get; set; }
}
