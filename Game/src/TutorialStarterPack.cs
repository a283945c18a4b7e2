using UnityEngine;

/// <summary>
/// Tutorial interaction highlight for showing new starter pack button to map screen.
/// </summary>
public class TutorialStarterPack : TutorialScreenMapButton
{
	#region TutorialScreenMapButton

	/// <summary>
	/// Registers the listeners for this tutorial.
	/// </summary>
	public static void register()
	{
		// Check if tutorial has already been completed
		if (TutorialManager.is_complete<TutorialStarterPack>())
		{
			// Same flow as the daily gift tutorial: a completed tutorial never subscribes.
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
		// Assumes ScreenMap exists in ScreenManager whenever positioning happens.
		return ScreenManager.get<ScreenMap>().TransformStarterPack;
	}

	#endregion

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
	/// On tutorial dismiss shows the starter pack tutorial.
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
		if (ScreenManager.get<ScreenMap>() == null || !ScreenManager.get<ScreenMap>().TransformStarterPack.gameObject.activeSelf)
		{
			// Stays subscribed while the starter pack button is hidden, so a later refresh can
			// show it.
			return;
		}

		// Check if ui is busy
		if (TutorialManager.is_ui_busy() || PlayerManager.IsPrestigeOccurring)
		{
			// Keeps listeners attached while the UI is busy or a prestige is running.
			return;
		}

		// Unsubscrive to popup dismiss event
		PopupBase.on_popup_dismiss_event -= on_popup_dismiss_listener;

		// Unsubscribe to button refresh event
		ScreenMap.on_button_refresh_event -= on_button_refresh_listener;

		// Unsubscribe to tutorial dismiss event
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		// Check if tutorial is active
		if (!ABVariables.STARTER_PACK_TUTORIAL.Value)
		{
			// Listeners are already removed, so a false flag drops the tutorial for this session
			// without completing it.
			return;
		}

		// Show tutorial
		TutorialManager.show<TutorialStarterPack>();
	}
}
