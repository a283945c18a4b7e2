/*
 * Highlights the IronSource toast on the map and dismisses when the toast is clicked or finishes
 * its dismiss tweens. Registration requires two A/B flags. A heartbeat listener then waits for an
 * idle UI, an active map, no cooldown, a completed TutorialRewardCrates08 and an active IronSource
 * toast. Players who already have IronSource points skip the step instead.
 */
using UnityEngine;

public class TutorialIronSource00 : TutorialInteractionHighlight
{
	//
	// Static Methods
	//
	public static void register()
	{
		if (TutorialManager.is_complete<TutorialIronSource00>())
		{
			return;
		}

		// Both the offer wall flag and this step's flag must be on; otherwise no listener is
		// attached.
		if (!ABVariables.IRON_SOURCE_OFFER_WALL_ENABLED.Value ||
			!ABVariables.IRON_SOURCE_OFFER_WALL_TUTORIAL_00.Value)
		{
			return;
		}

		TutorialManager.on_tutorial_heartbeat_event += on_tutorial_heartbeat_listener;
	}

	//
	// Protected Methods
	//
	protected override void on_show_start()
	{
		base.on_show_start();

		// Raises the toast's priority while this step is showing.
		UIManager.Toaster.get<ToastIronSource>().set_to_ultra_priority();
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		ToastBase.on_dismiss_tweens_finished_event -= on_dismiss_tweens_finished_listener;
		ToastBase.on_toast_click_event -= on_toast_clicked_event;
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		ToastBase.on_dismiss_tweens_finished_event += on_dismiss_tweens_finished_listener;
		ToastBase.on_toast_click_event += on_toast_clicked_event;
	}

	protected override Transform fetch_widget_transform()
	{
		ToastIronSource iron_source_toast = UIManager.Toaster.get<ToastIronSource>();
		// Restores the toast's buttons before the toast becomes the highlight target.
		UIHelper.restore_buttons(iron_source_toast);
		return iron_source_toast.transform;
	}

	//
	// Event Listeners
	//
	private void on_dismiss_tweens_finished_listener(ToastBase toast)
	{
		if (toast is ToastIronSource)
		{
			dismiss();
		}
	}

	private void on_toast_clicked_event(ToastBase toast)
	{
		if (toast is ToastIronSource)
		{
			dismiss();
		}
	}

	//
	// Event Listeners
	//
	private static void on_tutorial_heartbeat_listener()
	{
		unsubscribe_and_show();
	}

	//
	// Private Static Methods
	//
	private static void unsubscribe_and_show()
	{
		if (TutorialManager.is_ui_busy())
		{
			return;
		}

		if (!ScreenManager.is_active<ScreenMap>())
		{
			return;
		}

		if (TutorialManager.is_on_cooldown())
		{
			return;
		}

		if (!TutorialManager.is_complete<TutorialRewardCrates08>())
		{
			return;
		}

		if (!UIManager.Toaster.is_active<ToastIronSource>())
		{
			return;
		}

		// The heartbeat is removed before the points check, so both the skip path and the show
		// path end further attempts.
		TutorialManager.on_tutorial_heartbeat_event -= on_tutorial_heartbeat_listener;

		if (IncentivizeManager.has_points(IncentType.IronSource))
		{
			TutorialManager.skip<TutorialIronSource00>();
			return;
		}

		TutorialManager.show<TutorialIronSource00>();
	}
}
