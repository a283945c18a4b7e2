/*
 * Highlights a MotoCity house socket after TutorialHouseNew00 is dismissed. A tap on the socket
 * forwards to the focused building's for-sale action and then dismisses the step.
 * unsubscribe_and_show asks TutorialManager to focus that socket, and skips the step when the
 * building's upgrade info is not valid.
 */
using UnityEngine;

public class TutorialHouseNew01 : TutorialInteractionHighlight
{
	private const int HOUSE_INDEX = 5;

	//
	// Static Methods
	//
	public static void register()
	{
		if (TutorialManager.is_complete<TutorialHouseNew01>())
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
		// Forwards only when a building info is focused; the step is dismissed either way.
		if (TutorialManager.FocusBuildingInfo != null)
		{
			TutorialManager.FocusBuildingInfo.on_for_sale_click();
		}
		dismiss();
	}

	//
	// Protected Methods
	//
	protected override void on_show_start()
	{
		base.on_show_start();

		// Shows the focused socket's widgets before the socket is highlighted.
		TutorialManager.FocusMapSocket.toggle_widgets(true);
		UIManager.Toaster.get<ToastHouse>().set_to_ultra_priority();
	}

	protected override Transform fetch_widget_transform()
	{
		return TutorialManager.fetch_socket_transform();
	}

	//
	// Event Listeners
	//
	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		if (tutorial is TutorialHouseNew00)
		{
			unsubscribe_and_show();
		}
	}

	//
	// Private Static Methods
	//
	private static void unsubscribe_and_show()
	{
		// Unsubscribes before the checks below, so if the map is not showing MotoCity, later
		// dismissals do not try again.
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		ScreenMap screen = ScreenManager.get<ScreenMap>();
		if (screen == null)
		{
			return;
		}

		if (screen.VisibleKingdomType != KingdomType.MotoCity)
		{
			return;
		}

		TutorialManager.focus_on_socket<TutorialHouseNew01>(BuildingType.House, KingdomType.MotoCity, false);
		if (TutorialManager.FocusMapSocket == null)
		{
			return;
		}
		// A socket whose building has no valid upgrade cannot be offered for sale, so the step is
		// skipped.
		if (!TutorialManager.FocusMapSocket.Building.get_upgrade_info().IsValid)
		{
			TutorialManager.skip<TutorialHouseNew01>();
			return;
		}

		TutorialManager.show<TutorialHouseNew01>();
	}
}
