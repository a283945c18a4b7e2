/*
 * Holds the screen position of one touch, set once at construction.
 */
using UnityEngine;

public class TouchResult
{
	#region Variables and Properties

	public Vector2 ScreenPosition { get; private set; }

	#endregion

	#region Constructors

	public TouchResult(Vector2 screen_position)
	{
		ScreenPosition = screen_position;
	}

	#endregion
}
