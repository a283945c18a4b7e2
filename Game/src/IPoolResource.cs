/// <summary>
/// Anything that can be sent back to its pool through return_to_pool.
/// </summary>
public interface IPoolResource
{
	void return_to_pool();
}
