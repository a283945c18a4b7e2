using UnityEngine;

/// <summary>
/// Step 7 of the first-prestige chain: it points at the dismiss button of the prestige screen, and
/// leaving the screen dismisses it.
/// </summary>
public class TutorialPrestige07 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialPrestige07>()) { return; }

		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		ScreenBase.on_screen_dismiss_event -= on_screen_dismiss_listener;
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		ScreenBase.on_screen_dismiss_event += on_screen_dismiss_listener;
	}

	protected override Transform fetch_widget_transform()
	{
		ScreenPrestige screen = ScreenManager.get<ScreenPrestige>();
		if(screen == null || !screen.IsShowing) { return null; }

		UIHelper.restore_buttons(screen.ButtonDismissTransform);
		return screen.ButtonDismissTransform;
	}

	private void on_screen_dismiss_listener(ScreenBase screen)
	{
		if(screen is ScreenPrestige)
		{	// Left the prestige screen
			dismiss();
		}
	}

	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		if(tutorial is TutorialPrestige06)
		{
			unsubscribe_and_show();
		}
	}

	private static void unsubscribe_and_show()
	{
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		TutorialManager.show<TutorialPrestige07>();
	}
}
