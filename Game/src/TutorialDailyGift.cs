using UnityEngine;

/// <summary>
/// Show tutorial when receive daily gift for first time.
/// </summary>
public class TutorialDailyGift : TutorialScreenMapButton
{
	#region TutorialScreenMapButton

	/// <summary>
	/// Registers the listeners for this tutorial.
	/// </summary>
	public static void register()
	{
		// Check if tutorial has already been completed
		if (TutorialManager.is_complete<TutorialDailyGift>())
		{
			// Returning before any subscription means a completed tutorial never listens again, so
			// the unsubscribe calls below are only reached on players who still need it.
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
		// The map screen is looked up on every call, so this relies on ScreenManager already
		// holding a ScreenMap when the tutorial is positioned.
		return ScreenManager.get<ScreenMap>().TransformDailyGift;
	}

	#endregion

	/// <summary>
	/// On button refresh triggers the positioning of the widge.
	/// </summary>
	private static void on_button_refresh_listener()
	{
		// Try to unsubscribe and show in case offline gift was colledcted
		unsubscribe_and_show();
	}

	/// <summary>
	/// On popup dismiss triggers the positioning of the widget.
	/// </summary>
	private static void on_popup_dismiss_listener(PopupBase popup)
	{
		// Try to unsubscribe and show
		unsubscribe_and_show();
	}

	/// <summary>
	/// On tutorial dismiss shows the daily gift tutorial.
	/// </summary>
	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		// Try to unsubscribe and show
		unsubscribe_and_show();
	}

	/// <summary>
	/// Unsubscribs to all events and shows the tutorial.
	/// </summary>
	private static void unsubscribe_and_show()
	{
		// Check if daily gift button is active
		if (ScreenManager.get<ScreenMap>() == null || !ScreenManager.get<ScreenMap>().TransformDailyGift.gameObject.activeSelf)
		{
			// Subscriptions stay in place on this early return, so a later refresh, popup dismiss
			// or tutorial dismiss retries once the button becomes active.
			return;
		}

		// Check if ui is busy
		if (TutorialManager.is_ui_busy() || PlayerManager.IsPrestigeOccurring)
		{
			// Bailing out before unsubscribing keeps all three triggers alive, so the tutorial
			// waits for a quiet moment instead of being lost.
			return;
		}

		// Unsubscrive to popup dinsmiss event
		PopupBase.on_popup_dismiss_event -= on_popup_dismiss_listener;

		// Unsubscribe to button refresh event
		ScreenMap.on_button_refresh_event -= on_button_refresh_listener;

		// Unsubscribe to tutorial dismiss event
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		// Check if tutorial is active
		if (!ABVariables.DAILY_GIFT_TUTORIAL.Value)
		{
			// Unsubscribing happens before this flag check, so with the flag off the tutorial is
			// never shown and never retried this session, yet it is not marked completed.
			return;
		}

		// Show tutorial
		TutorialManager.show<TutorialDailyGift>();
	}
}
