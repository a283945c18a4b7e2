/// <summary>
/// Exposes an integer weight; cache_weight is a hook that does nothing unless overridden.
/// </summary>
public interface IWeightedObject
{
	int Weight { get; }

	void cache_weight()
	{
	}
}
