/*
 * Is the last prestige perk step. It shows after TutorialPrestigePerk01 is dismissed, but only
 * while the prestige screen is still active. It highlights the perk display of a
 * WidgetScrollablePerk found under that screen. The first change in prestige currency ends the
 * step and clears NoticeManager.IsPrestigeSuppressed.
 */
using UnityEngine;

public class TutorialPrestigePerk02 : TutorialInteractionHighlight {
	[SerializeField] private UILabel m_label_description;

	public static void register() {
		if (TutorialManager.is_complete<TutorialPrestigePerk02>()) {
			return;
		}

		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	protected override void on_dismiss_start() {
		base.on_dismiss_start();

		PlayerResource.on_currency_prestige_changed_event -= on_currency_prestige_changed_listener;
	}

	protected override void add_listeners() {
		base.add_listeners();

		PlayerResource.on_currency_prestige_changed_event += on_currency_prestige_changed_listener;
	}

	protected override Transform fetch_widget_transform() {
		// GetComponentInChildren returns the first matching component that Unity finds under the
		// prestige screen, so the display of that widget is the one highlighted.
		WidgetScrollablePerk perk_widget = ScreenManager.get<ScreenPrestige>().GetComponentInChildren<WidgetScrollablePerk>();

		return perk_widget.TransformDisplayPerk;
	}

	protected override void on_show_start() {
		base.on_show_start();

		m_label_description.text = Localization.Get(ABVariables.TUTORIAL_PRESTIGE_PERK_STEP_TWO_LOCALIZATION_KEY.Value);
	}

	private void on_currency_prestige_changed_listener(PlayerResource player_resource, double delta, PlayerResourceSource source) {
		// The handler unsubscribes itself before dismiss; on_dismiss_start removes it again, and
		// removing a delegate that is absent has no effect.
		PlayerResource.on_currency_prestige_changed_event -= on_currency_prestige_changed_listener;

		// The notice flag is cleared before dismissing, so the setting does not depend on the
		// dismissal sequence.
		NoticeManager.IsPrestigeSuppressed = false;

		dismiss();
	}

	private static void on_tutorial_dismiss_listener(TutorialBase tutorial) {
		if (tutorial is TutorialPrestigePerk01) {
			unsubscribe_and_show();
		}
	}

	private static void unsubscribe_and_show() {
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		// The step is dropped for good if the prestige screen is already closed, because the
		// listener has already been removed.
		if (!ScreenManager.is_active<ScreenPrestige>()) {
			return;
		}

		TutorialManager.show<TutorialPrestigePerk02>();
	}
}
