using UnityEngine;

/// <summary>
/// Direct attention to button.
/// </summary>
public class TutorialGemBoost02 : TutorialInteractionHighlight 
{
	#region TutorialBase

	/// <summary>
	/// Registers the on tutorial dismiss listener.
	/// </summary>
	public static void register()
	{
		// Check if already completed
		if (TutorialManager.is_complete<TutorialGemBoost02>())
		{
			// This step relies only on TutorialGemBoost01 dismissing, with no UI-busy check before
			// showing.
			return;
		}
		
		// Register for tutorial dismiss event
		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	/// <summary>
	/// Fetchs and returns the widget tranform.
	/// </summary>
	/// <returns>The widget transform.</returns>
	protected override Transform fetch_widget_transform()
	{
		// Grab button
		Transform button_activate_transform = PopupManager.get<PopupGemBoost>().ButtonActivateTransform;

		// Restore buttons
		UIHelper.restore_buttons(button_activate_transform);

		// Return transform
		return button_activate_transform;
	}

	/// <summary>
	/// Adds the listeners associated with the tutorial.
	/// </summary>
	protected override void add_listeners()
	{
		// Classes that inherit should override as necessary and call base first
		base.add_listeners();

		// Register for event
		GemBoostManager.on_gem_boost_changed_event += on_gem_boost_changed_listener;
	}

	#endregion

	/// <summary>
	/// Dismiss when gem boost has changed.
	/// </summary>
	private void on_gem_boost_changed_listener(bool is_active)
	{
		// Remove event
		GemBoostManager.on_gem_boost_changed_event -= on_gem_boost_changed_listener;

		// Dismiss
		dismiss();
	}

	/// <summary>
	/// Triggers attempt to show when killing tutorial highlight.
	/// </summary>
	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		// Check if tutorial is TutorialGemBoost01
		if (tutorial is TutorialGemBoost01)
		{
			// Only TutorialGemBoost01 moves the chain on; other tutorial dismissals are ignored.
			unsubscribe_and_show();
		}
	}

	/// <summary>
	/// Unsubscribes to event and tries to show the tutorial.
	/// </summary>
	private static void unsubscribe_and_show()
	{
		// Remove event subscriptions
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;
		
		// Check if gem boost has already been activated
		if (Statistics.NumGemBoost > 0)
		{
			// Skip tutorial
			TutorialManager.skip<TutorialGemBoost02>();
			// Unsubscribing before this check means the step is attempted exactly once, either
			// skipped or shown.
			return;
		}

		// Show tutorial
		TutorialManager.show<TutorialGemBoost02>();
	}
}
