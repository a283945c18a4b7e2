using UnityEngine;

/// <summary>
/// Step 11 of the first-prestige chain: once the starter house can be upgraded, it points at its
/// socket, and a click on it upgrades the house.
/// </summary>
public class TutorialPrestige11 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialPrestige11>()) { return; }

		TutorialManager.on_tutorial_heartbeat_event += on_tutorial_heartbeat_listener;
	}

	public void on_socket_click()
	{
		if(TutorialManager.FocusBuildingInfo != null)
		{
			TutorialManager.FocusBuildingInfo.on_press();
			TutorialManager.FocusBuildingInfo.on_release();
		}

		dismiss();
	}

	protected override void on_show_start()
	{
		base.on_show_start();

		TutorialManager.FocusMapSocket.toggle_widgets(true);
	}

	protected override Transform fetch_widget_transform()
	{
		return TutorialManager.fetch_socket_transform();
	}

	private static void on_tutorial_heartbeat_listener()
	{
		unsubscribe_and_show();
	}

	private static void unsubscribe_and_show()
	{
		if(!TutorialManager.is_complete<TutorialPrestige10>()) { return; }
		if(TutorialManager.is_ui_busy()) { return; }
		if(!ScreenManager.is_active<ScreenMap>()) { return; }
		if(TutorialManager.is_on_cooldown()) { return; }

		BuildingHouse house = BuildingManager.get_house(KingdomType.DustValley);
		if(house == null || !house.IsPurchased) { return; }
		if(!house.get_upgrade_info().IsValid) { return; }	// Waits until the player can afford it

		TutorialManager.focus_on_socket<TutorialPrestige11>(BuildingType.House, KingdomType.DustValley, true);
		if(TutorialManager.FocusMapSocket == null) { return; }

		TutorialManager.on_tutorial_heartbeat_event -= on_tutorial_heartbeat_listener;
		TutorialManager.show<TutorialPrestige11>();
	}
}
