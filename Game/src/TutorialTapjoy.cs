using UnityEngine;

/// <summary>
/// Tutorial interaction highlight for showing new tapjoy to map screen.
/// </summary>
public class TutorialTapjoy : TutorialScreenMapButton
{
	#region TutorialScreenMapButton

	/// <summary>
	/// Registers the listeners for this tutorial.
	/// </summary>
	public static void register()
	{
		// Check if tutorial has already been completed
		if (TutorialManager.is_complete<TutorialTapjoy>())
		{
			// Completed players never subscribe to the map triggers.
			return;
		}
		
		// Register for on popup dismiss event
		PopupBase.on_popup_dismiss_event += on_popup_dismiss_listener;

		// Register for on button refresh event
		ScreenMap.on_button_refresh_event += on_button_refresh_listener;

		// Register for on tutorial dismiss event
		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	/// <summary>
	/// Returns button transform that should be added as a widget, otherwise returns null.
	/// </summary>
	/// <returns>The widget transform.</returns>
	protected override Transform fetch_widget_transform()
	{
		// Highlights the map's tapjoy transform; ScreenMap must be present in ScreenManager.
		return ScreenManager.get<ScreenMap>().TransformTapjoy;
	}

	/// <summary>
	/// Adds the listeners associated with the tutorial.
	/// </summary>
	protected override void add_listeners()
	{
		// Classes that inherit should override as necessary and call base first
		base.add_listeners();

		// Attach to event telling us when tapjoy is clicked
		ScreenMap.on_tapjoy_clicked_event += on_tapjoy_clicked_listener;
	}

	#endregion

	/// <summary>
	/// Dismisses this tutorial since tapjoy was clicked.
	/// </summary>
	private void on_tapjoy_clicked_listener()
	{
		// Remove event subscription
		ScreenMap.on_tapjoy_clicked_event -= on_tapjoy_clicked_listener;

		// Dismiss
		dismiss();
	}

	/// <summary>
	/// On button refresh triggers the positioning of the widge.
	/// </summary>
	private static void on_button_refresh_listener()
	{
		// Shows tutorial
		unsubscribe_and_show();
	}

	/// <summary>
	/// On popup dismiss triggers the positioning of the widget.
	/// </summary>
	private static void on_popup_dismiss_listener(PopupBase popup)
	{
		// Shows tutorial
		unsubscribe_and_show();
	}

	/// <summary>
	/// On tutorial dismiss shows the tapjoy tutorial.
	/// </summary>
	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		// Shows tutorial
		unsubscribe_and_show();
	}

	/// <summary>
	/// Unsubscribs to all events and shows the tutorial.
	/// </summary>
	private static void unsubscribe_and_show()
	{
		// Check if button is active
		if (ScreenManager.get<ScreenMap>() == null || !ScreenManager.get<ScreenMap>().TransformTapjoy.gameObject.activeSelf)
		{
			// Hidden button leaves subscriptions active for a later retry.
			return;
		}

		// Check if ui is busy
		if (TutorialManager.is_ui_busy() || PlayerManager.IsPrestigeOccurring)
		{
			// Busy UI or prestige also leaves subscriptions active.
			return;
		}

		// Unsubscrive to popup dismiss event
		PopupBase.on_popup_dismiss_event -= on_popup_dismiss_listener;

		// Unsubscribe to button refresh event
		ScreenMap.on_button_refresh_event -= on_button_refresh_listener;

		// Unsubscribe to tutorial dismiss event
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		// Check if tutorial is active
		if (!ABVariables.TAPJOY_TUTORIAL.Value)
		{
			// With the flag false the tutorial is dropped after unsubscribing and will not retry
			// until registered again.
			return;
		}

		// Show tutorial
		TutorialManager.show<TutorialTapjoy>();
	}
}
