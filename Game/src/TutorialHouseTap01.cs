/*
 * Highlights the house socket focused by TutorialHouseTap00 after that step is dismissed. Each tap
 * is passed on to the socket, and the step dismisses after TAPS_REQUIRED taps.
 */
using UnityEngine;

public class TutorialHouseTap01 : TutorialInteractionHighlight
{
	//
	// Private Attributes
	//
	private int m_tap_counter = 0;

	//
	// Static Methods
	//
	public static void register()
	{
		if (TutorialManager.is_complete<TutorialHouseTap01>())
		{
			return;
		}

		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	//
	// Button Methods
	//
	public void on_socket_click()
	{
		TutorialManager.FocusMapSocket.on_click();
		// The pre-increment counts the current tap, so the 20th click dismisses the step.
		if (++m_tap_counter >= TutorialHouseTap00.TAPS_REQUIRED)
		{
			dismiss();
		}
	}

	//
	// Protected Methods
	//
	protected override Transform fetch_widget_transform()
	{
		return TutorialManager.FocusMapSocket.transform;
	}

	//
	// Event Listeners
	//
	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		if (tutorial is TutorialHouseTap00)
		{
			unsubscribe_and_show();
		}
	}

	//
	// Private Static Methods
	//
	private static void unsubscribe_and_show()
	{
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		// With no focused socket there is nothing to tap, so the step is skipped.
		if (TutorialManager.FocusMapSocket == null)
		{
			TutorialManager.skip<TutorialHouseTap01>();
			return;
		}

		TutorialManager.show<TutorialHouseTap01>();
	}
}
