using UnityEngine;

/// <summary>
/// An animated object that appears at an origin after a delay and moves along a bezier path, such
/// as a flyoff.
/// </summary>
public class Choreography : MonoBehaviour
{
	/// <summary>
	/// How one choreography is shown: from where, after what delay, with what text and path.
	/// </summary>
	public class Options
	{
		public Transform ChoreographyOrigin { get; set; }
		public float ShowDelay { get; set; }
		public string Text { get; set; }
		public BezierPath.Options BezierOptions { get; set; }
	}
}
