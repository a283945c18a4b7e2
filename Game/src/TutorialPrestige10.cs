using UnityEngine;

/// <summary>
/// Step 10 of the first-prestige chain: once the first franchise can be upgraded, it points at its
/// socket, and a click on it upgrades the franchise.
/// </summary>
public class TutorialPrestige10 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialPrestige10>()) { return; }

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
		if(!TutorialManager.is_complete<TutorialPrestige09>()) { return; }
		if(TutorialManager.is_ui_busy()) { return; }
		if(!ScreenManager.is_active<ScreenMap>()) { return; }
		if(TutorialManager.is_on_cooldown()) { return; }

		BuildingFranchise franchise = BuildingManager.get_franchise(FranchiseType.FireworkFoundry);
		if(franchise == null || !franchise.IsPurchased) { return; }
		if(!franchise.get_upgrade_info().IsValid) { return; }	// Waits until the player can afford it

		TutorialManager.focus_on_socket<TutorialPrestige10>(BuildingType.Franchise, KingdomType.DustValley, true);
		if(TutorialManager.FocusMapSocket == null) { return; }

		TutorialManager.on_tutorial_heartbeat_event -= on_tutorial_heartbeat_listener;
		TutorialManager.show<TutorialPrestige10>();
	}
}
