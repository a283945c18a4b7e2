using UnityEngine;

/// <summary>
/// Tutorial where point show where to buy gem boost.
/// </summary>
public class TutorialGemBoost00 : TutorialInteractionHighlight 
{
	#region TutorialBase

	/// <summary>
	/// Registers the on kingdom progression listener.
	/// </summary>
	public static void register()
	{
		// Check if already completed
		if (TutorialManager.is_complete<TutorialGemBoost00, TutorialGemBoost01>())
		{
			// Checks both this step and the next, so the chain is not restarted once the step
			// after this one has been completed.
			return;
		}
		
		// Register for events
		KingdomManager.on_kingdom_progression_event += on_kingdom_progression_listener;
		// Four different triggers all funnel into one attempt; whichever fires first while the UI
		// is free wins, and the rest are then removed.
		PopupBase.on_popup_dismiss_event += on_popup_dismiss_listener;
		ScreenBase.on_screen_show_event += on_screen_show_listener;
		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	/// <summary>
	/// Adds the listeners associated with the tutorial.
	/// </summary>
	protected override void add_listeners()
	{
		// Classes that inherit should override as necessary and call base first
		base.add_listeners();
		
		// Add popup show event to dither
		PopupBase.on_popup_show_event += on_popup_show_listener;
	}

	/// <summary>
	/// Fetchs and returns the widget tranform.
	/// </summary>
	/// <returns>The widget transform.</returns>
	protected override Transform fetch_widget_transform()
	{
		// Restore buttons
		UIHelper.restore_buttons(UIManager.HUDTop.ButtonGemBoostTransform);

		// Return primary button
		return UIManager.HUDTop.ButtonGemBoostTransform;
	}

	#endregion

	#region Private

	/// <summary>
	/// Dismiss as soon as popup gem boost shows.
	/// </summary>
	private void on_popup_show_listener(PopupBase popup)
	{
		// Check if popup was the popup gem boost
		if (popup is PopupGemBoost)
		{
			// Remove listener
			PopupBase.on_popup_show_event -= on_popup_show_listener;

			// Dismiss tutorial
			dismiss();
		}
	}

	/// <summary>
	/// Removes event and tries to show the tutorial.
	/// </summary>
	private static void on_kingdom_progression_listener(KingdomType kingdom_type)
	{
		// Unsubscribe and try to show
		unsubscribe_and_show();
	}

	/// <summary>
	/// Removes event and tries to show the tutorial.
	/// </summary>
	private static void on_popup_dismiss_listener(PopupBase popup)
	{
		// Unsubscribe and try to show
		unsubscribe_and_show();
	}

	/// <summary>
	/// Removes event and tries to show the tutorial.
	/// </summary>
	private static void on_screen_show_listener(ScreenBase screen)
	{
		// Unsubscribe and try to show
		unsubscribe_and_show();
	}

	/// <summary>
	/// Removes event and tries to show the tutorial.
	/// </summary>
	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		// Unsubscribe and try to show
		unsubscribe_and_show();
	}

	/// <summary>
	/// Tries to unsubscribe and show the tutorial.
	/// </summary>
	private static void unsubscribe_and_show()
	{
		// Check if ui is busy
		if (TutorialManager.is_ui_busy() || PlayerManager.IsPrestigeOccurring)
		{
			// Nothing is unsubscribed on these early returns, so any of the four events can retry
			// later.
			return;
		}

		// Check if gem boost button is active
		if (!UIManager.HUDTop.ButtonGemBoostTransform.gameObject.activeSelf)
		{
			return;
		}

		// Check if on any cooldown
		if (TutorialManager.is_on_cooldown())
		{
			// While a cooldown applies the event subscriptions remain, so a later event retries.
			return;
		}

		// Remove event subscriptions
		KingdomManager.on_kingdom_progression_event -= on_kingdom_progression_listener;
		PopupBase.on_popup_dismiss_event -= on_popup_dismiss_listener;
		ScreenBase.on_screen_show_event -= on_screen_show_listener;
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		// Check if gem boost has already been activated
		if (Statistics.NumGemBoost > 0)
		{
			// Skip tutorial
			TutorialManager.skip<TutorialGemBoost00>();
			// A player who already used a gem boost skips the whole three-step chain, so the later
			// steps never wait on events that would not come.
			TutorialManager.skip<TutorialGemBoost01>();
			TutorialManager.skip<TutorialGemBoost02>();
			return;
		}

		// Show tutorial
		TutorialManager.show<TutorialGemBoost00>();
	}

	#endregion
}
