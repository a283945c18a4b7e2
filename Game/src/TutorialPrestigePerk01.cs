/*
 * Is the second prestige perk step. It waits for TutorialPrestigePerk00 to be dismissed, then
 * highlights the prestige button on the menu screen. When the prestige screen opens it dismisses
 * itself, and that dismissal is the trigger for TutorialPrestigePerk02.
 */
using UnityEngine;

public class TutorialPrestigePerk01 : TutorialInteractionHighlight {
	[SerializeField] private UILabel m_label_description;

	public static void register() {
		if (TutorialManager.is_complete<TutorialPrestigePerk01, TutorialPrestigePerk02>()) {
			return;
		}

		// The static dismiss listener receives every tutorial's dismissal and filters by type.
		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	protected override void on_dismiss_start() {
		base.on_dismiss_start();

		ScreenBase.on_screen_show_event -= on_screen_show_listener;
	}

	protected override void add_listeners() {
		base.add_listeners();

		ScreenBase.on_screen_show_event += on_screen_show_listener;
	}

	protected override Transform fetch_widget_transform() {
		ScreenMenu screen_menu = ScreenManager.get<ScreenMenu>();

		// The menu screen is expected to exist, because step zero ends when ScreenMenu is shown.
		return screen_menu.ButtonPrestigeTransform;
	}

	protected override void on_show_start() {
		base.on_show_start();

		m_label_description.text = Localization.Get(ABVariables.TUTORIAL_PRESTIGE_PERK_STEP_ONE_LOCALIZATION_KEY.Value);
	}

	private void on_screen_show_listener(ScreenBase screen) {
		if (screen is ScreenPrestige) {
			dismiss();
		}
	}

	private static void on_tutorial_dismiss_listener(TutorialBase tutorial) {
		if (tutorial is TutorialPrestigePerk00) {
			unsubscribe_and_show();
		}
	}

	private static void unsubscribe_and_show() {
		// Removed before showing, so a later dismissal of step zero cannot show this step a second
		// time.
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		TutorialManager.show<TutorialPrestigePerk01>();
	}
}
