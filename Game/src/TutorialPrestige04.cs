using UnityEngine;

/// <summary>
/// Step 4 of the first-prestige chain: over the rebuild popup that follows the reset, a message
/// tells that the buildings may be rebuilt for a price or started over for free. Closing it or the
/// popup dismisses it; once it is saved, the steps before it no longer register.
/// </summary>
public class TutorialPrestige04 : TutorialBase
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialPrestige04>()) { return; }

		PopupBase.on_popup_show_event += on_popup_show_listener;
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		PopupBase.on_popup_dismiss_event -= on_popup_dismiss_listener;
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		PopupBase.on_popup_dismiss_event += on_popup_dismiss_listener;
	}

	private void on_popup_dismiss_listener(PopupBase popup)
	{
		if(popup is PopupRebuild)
		{	// Rebuilt or declined
			dismiss();
		}
	}

	private static void on_popup_show_listener(PopupBase popup)
	{
		if(popup is PopupRebuild)
		{
			unsubscribe_and_show();
		}
	}

	private static void unsubscribe_and_show()
	{
		if(TutorialManager.is_any_active()) { return; }

		PopupBase.on_popup_show_event -= on_popup_show_listener;

		TutorialManager.show<TutorialPrestige04>();
	}
}
