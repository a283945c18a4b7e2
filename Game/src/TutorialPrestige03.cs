using UnityEngine;

/// <summary>
/// Step 3 of the first-prestige chain: over the prestige confirmation popup, it points at the
/// claim-and-reset button. The prestige starting dismisses it.
/// </summary>
public class TutorialPrestige03 : TutorialInteractionHighlight
{
	public static void register()
	{
		// Re-registered until TutorialPrestige04 is complete, as the steps before it
		if(TutorialManager.is_complete<TutorialPrestige03, TutorialPrestige04>()) { return; }

		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		PlayerManager.on_player_prestige_start_event -= on_player_prestige_start_listener;
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		PlayerManager.on_player_prestige_start_event += on_player_prestige_start_listener;
	}

	protected override Transform fetch_widget_transform()
	{
		PopupPrestigeConfirmation popup = PopupManager.get<PopupPrestigeConfirmation>();
		if(popup == null || !popup.IsShowing) { return null; }

		UIHelper.restore_buttons(popup.ButtonResetTransform);
		return popup.ButtonResetTransform;
	}

	private void on_player_prestige_start_listener(bool is_reset)
	{	// Prestige confirmed
		dismiss();
	}

	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		if(tutorial is TutorialPrestige02)
		{
			unsubscribe_and_show();
		}
	}

	private static void unsubscribe_and_show()
	{
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		TutorialManager.show<TutorialPrestige03>();
	}
}
