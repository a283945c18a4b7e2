using UnityEngine;

/// <summary>
/// Second step: starts only when step zero is dismissed and points at the prestige button on the
/// menu screen.
/// </summary>
public class TutorialPrestigePerk01 : TutorialInteractionHighlight {
	[SerializeField] private UILabel m_label_description;

	public static void register() {
		if (MonoBehaviourSingleton<TutorialManager>.Instance.has_completed_tutorial<TutorialPrestigePerk01, TutorialPrestigePerk02>()) {
			return;
		}

		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	protected override void on_dismiss_start() {
		base.on_dismiss_start();

		PopupBase.on_popup_show_event -= on_popup_show_listener;
	}

	protected override void add_listeners() {
		base.add_listeners();

		PopupBase.on_popup_show_event += on_popup_show_listener;
	}

	protected override Transform fetch_widget_transform() {
		ScreenMenu screen_menu = MonoBehaviourSingleton<ScreenManager>.Instance.get<ScreenMenu>();

		return screen_menu.ButtonPrestigeTransform;
	}

	protected override void on_show_start() {
		base.on_show_start();

		m_label_description.text = Localization.Get(ABVariables.TUTORIAL_PRESTIGE_PERK_STEP_ONE_LOCALIZATION_KEY.Value);
	}

	private void on_popup_show_listener(PopupBase popup) {
		if (popup is PopupPrestige) {
			// With quick buy available, the perk step is marked skipped here, before dismiss
			// raises the event that would start it.
			if ((popup as PopupPrestige).IsQuickBuyAvailable) {
				MonoBehaviourSingleton<TutorialManager>.Instance.skip_tutorial<TutorialPrestigePerk02>();
			}

			dismiss();
		}
	}

	private static void on_tutorial_dismiss_listener(TutorialBase tutorial) {
		if (tutorial is TutorialPrestigePerk00) {
			unsubscribe_and_show();
		}
	}

	/// <summary>
	/// Unsubscribes at once, so a second step-zero dismissal cannot show this step again.
	/// </summary>
	private static void unsubscribe_and_show() {
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		MonoBehaviourSingleton<TutorialManager>.Instance.show_tutorial<TutorialPrestigePerk01>();
	}
}
