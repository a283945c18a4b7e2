/// <summary>
/// A flyoff that shows a text rising from its origin.
/// </summary>
public class FlyoffTextUpPlayerResource : Choreography
{
}
