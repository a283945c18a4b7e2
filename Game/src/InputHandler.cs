/*
 * Tracks how long, in unscaled seconds, the player has left keys and the primary mouse button
 * alone, and raises static events on Escape (Android back) and Menu presses.
 */
using System;
using UnityEngine;

public class InputHandler : MonoBehaviourSingleton<InputHandler>
{
	#region Variables and Properties

	public float IdleTime { get; private set; }

	#endregion

	#region Events

	public static event Action on_android_back_button_event = null;
	public static event Action on_android_menu_button_event = null;

	#endregion

	#region Messages

	private void Update()
	{
		IdleTime += Time.unscaledDeltaTime;
		// GetMouseButton, unlike GetMouseButtonDown, is true every held frame, so a long press
		// keeps IdleTime at zero.
		if (Input.anyKeyDown || Input.GetMouseButton(0))
		{
			IdleTime = 0.0f;
		}

		if (Input.GetKeyDown(KeyCode.Escape) && on_android_back_button_event != null)
		{
			on_android_back_button_event();
		}

		if (Input.GetKeyDown(KeyCode.Menu) && on_android_menu_button_event != null)
		{
			on_android_menu_button_event();
		}
	}

	#endregion
}
