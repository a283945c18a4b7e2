/*
 * Turns each frame's new primary mouse press into a one-item TouchResult list and sends it to
 * OnTouchResultEvent listeners.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class InputManager : MonoBehaviourSingleton<InputManager>
{
	#region Events

	public static event Action<List<TouchResult>> OnTouchResultEvent = null;

	#endregion

	#region Messages

	private void Update()
	{
		if (!Input.GetMouseButtonDown(0))
		{
			return;
		}

		// Capacity 1, because exactly one result is added.
		List<TouchResult> touch_results = new List<TouchResult>(1);
		touch_results.Add(new TouchResult(Input.mousePosition));

		if (OnTouchResultEvent != null)
		{
			OnTouchResultEvent(touch_results);
		}
	}

	#endregion
}
