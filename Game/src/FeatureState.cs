/// <summary>
/// The phase of a timed feature such as a festival or a tournament.
/// </summary>
public enum FeatureState
{
	Invalid = -1,
	Active,
	Preview,
	Scoring,
	Concluding,
}
