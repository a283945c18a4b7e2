/*
 * Points at the house toast on the map while that toast is showing. The step dismisses when the
 * toast finishes its dismiss tweens, stops being relevant, or the map shows the MotoCity kingdom.
 * A heartbeat listener keeps trying to show the step until the UI is idle, the map is active, no
 * cooldown applies and the house toast is active. If a MotoCity house has already been bought,
 * both this step and TutorialHouseNew01 are skipped.
 */
using UnityEngine;

public class TutorialHouseNew00 : TutorialInteractionHighlight
{
	/// <summary>
	/// Hidden on the first click on the house toast, while the step itself stays up until the toast
	/// goes away.
	/// </summary>
	[SerializeField] private GameObject m_display;

	//
	// Static Methods
	//
	public static void register()
	{
		if (TutorialManager.is_complete<TutorialHouseNew00, TutorialHouseNew01>())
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
		UIManager.Toaster.get<ToastHouse>().set_to_ultra_priority();
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		ToastBase.on_dismiss_tweens_finished_event -= on_dismiss_tweens_finished_listener;
		ToastBase.on_toast_click_event -= on_toast_click_listener;
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		ToastBase.on_dismiss_tweens_finished_event += on_dismiss_tweens_finished_listener;
		ToastBase.on_toast_click_event += on_toast_click_listener;
	}

	protected override Transform fetch_widget_transform()
	{
		ToastHouse house_toast = UIManager.Toaster.get<ToastHouse>();
		// Restores the toast's buttons before the toast becomes the highlight target.
		UIHelper.restore_buttons(house_toast);
		return house_toast.transform;
	}

	//
	// Event Listeners
	//
	private void on_dismiss_tweens_finished_listener(ToastBase toast)
	{
		if (toast is ToastHouse)
		{
			dismiss();
		}
	}

	private void on_toast_click_listener(ToastBase toast)
	{
		if (!(toast is ToastHouse))
		{
			return;
		}

		// Unsubscribes after the first house-toast click, so later clicks do nothing here.
		ToastBase.on_toast_click_event -= on_toast_click_listener;
		NGUITools.SetActive(m_display, false);
	}

	//
	// Private Methods
	//
	private void Update()
	{
		// Unity calls Update every frame while this component is enabled, so these checks poll
		// continuously.
		if (!UIManager.Toaster.get<ToastHouse>().is_relevant())
		{
			dismiss();
		}

		ScreenMap map_screen = ScreenManager.get<ScreenMap>();
		// TutorialHouseNew01 only shows when the map is showing MotoCity, so this dismissal hands
		// over to it.
		if (map_screen != null && map_screen.VisibleKingdomType == KingdomType.MotoCity)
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

		if (!UIManager.Toaster.is_active<ToastHouse>())
		{
			return;
		}

		// The heartbeat is removed before the purchase check, so the skip path also stops any
		// further attempts.
		TutorialManager.on_tutorial_heartbeat_event -= on_tutorial_heartbeat_listener;

		if (Statistics.get_num_house_purchases(KingdomType.MotoCity) > 0)
		{
			TutorialManager.skip<TutorialHouseNew00>();
			TutorialManager.skip<TutorialHouseNew01>();
			return;
		}

		TutorialManager.show<TutorialHouseNew00>();
	}
}
