/*
 * Highlights the offer wall toast for a player who has no offer wall points yet. register
 * subscribes a static heartbeat listener unless the tutorial is complete or the A/B flag is off.
 * Each heartbeat re-checks the screen and toast state and decides only once, either skipping or
 * showing. Once shown, a click on that toast or the end of its dismiss tweens ends the highlight.
 */
using UnityEngine;

public class TutorialOfferWall : TutorialInteractionHighlight {
	public static void register() {
		if (TutorialManager.is_complete<TutorialOfferWall>()) {
			return;
		}

		if (!ABVariables.OFFER_WALL_TUTORIAL.Value) {
			return;
		}
		
		// The listener stays subscribed across heartbeats until every check in
		// unsubscribe_and_show passes.
		TutorialManager.on_tutorial_heartbeat_event += on_tutorial_heartbeat_listener;
	}

	protected override void on_show_start() {
		base.on_show_start();

		UIManager.Toaster.get<ToastOfferWall>().set_to_ultra_priority();
	}

	protected override void on_dismiss_start() {
		base.on_dismiss_start();

		// These are static ToastBase events, so they are removed here to match add_listeners;
		// otherwise toast events arriving later would still reach this dismissed instance.
		ToastBase.on_dismiss_tweens_finished_event -= on_dismiss_tweens_finished_listener;
		ToastBase.on_toast_click_event -= on_toast_clicked_event;
	}

	protected override void add_listeners() {
		base.add_listeners();

		ToastBase.on_dismiss_tweens_finished_event += on_dismiss_tweens_finished_listener;
		ToastBase.on_toast_click_event += on_toast_clicked_event;
	}

	protected override Transform fetch_widget_transform() {
		ToastOfferWall toast_offer_wall = UIManager.Toaster.get<ToastOfferWall>();
		UIHelper.restore_buttons(toast_offer_wall);

		return toast_offer_wall.transform;
	}

	/// <summary>
	/// Every toast raises this event, so the type check keeps other toasts from ending the
	/// highlight.
	/// </summary>
	private void on_dismiss_tweens_finished_listener(ToastBase toast) {
		if (toast is ToastOfferWall) {
			dismiss();
		}
	}

	private void on_toast_clicked_event(ToastBase toast) {
		if (toast is ToastOfferWall) {
			dismiss();
		}
	}

	private static void on_tutorial_heartbeat_listener() {
		unsubscribe_and_show();
	}

	private static void unsubscribe_and_show() {
		// Each failed check returns while still subscribed, so the same test is retried on the
		// next heartbeat.
		if (TutorialManager.is_ui_busy(true)) {
			return;
		}

		// Don't suggest Offer Wall from other screens, the pop-back animation is distracting.
		if (!ScreenManager.is_active<ScreenMap>()) {
			return;
		}

		if (TutorialManager.is_on_cooldown()) {
			return;
		}

		if (!UIManager.Toaster.is_active<ToastOfferWall>()) {
			return;
		}

		// Unsubscribing only after all checks pass makes the skip-or-show choice happen exactly
		// once.
		TutorialManager.on_tutorial_heartbeat_event -= on_tutorial_heartbeat_listener;

		// The int cast truncates, so 0.7 points becomes 0 and the tutorial is still shown.
		int reward_count = (int)IncentivizeManager.get_points(IncentType.Tapjoy);
		if (reward_count > 0) {
				TutorialManager.skip<TutorialOfferWall>();
				return;
		}

		TutorialManager.show<TutorialOfferWall>();
	}
}
