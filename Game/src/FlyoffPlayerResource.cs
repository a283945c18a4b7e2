/// <summary>
/// Base of the flyoffs that carry player resource icons from an origin to their HUD counter.
/// </summary>
public class FlyoffPlayerResource : Choreography
{
}
