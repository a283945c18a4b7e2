/// <summary>
/// The curved path a choreography moves along.
/// </summary>
public class BezierPath
{
	/// <summary>
	/// How the path behaves: whether its end point follows a moving target.
	/// </summary>
	public class Options
	{
		public bool IsEndMoving { get; set; }
	}
}
