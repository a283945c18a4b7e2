using UnityEngine;

/// <summary>
/// Step 8 of the first-prestige chain: back on the map after the perks, it points at the starter
/// house, whose taps now pay with the prestige bonus. A tap on it dismisses it.
/// </summary>
public class TutorialPrestige08 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialPrestige08>()) { return; }

		TutorialManager.on_tutorial_heartbeat_event += on_tutorial_heartbeat_listener;
	}

	public void on_socket_click()
	{
		TutorialManager.FocusMapSocket.on_click();

		dismiss();
	}

	protected override Transform fetch_widget_transform()
	{
		return TutorialManager.FocusMapSocket.transform;
	}

	private static void on_tutorial_heartbeat_listener()
	{
		unsubscribe_and_show();
	}

	private static void unsubscribe_and_show()
	{
		if(!TutorialManager.is_complete<TutorialPrestige07>()) { return; }
		if(TutorialManager.is_ui_busy()) { return; }
		if(!ScreenManager.is_active<ScreenMap>()) { return; }
		if(TutorialManager.is_on_cooldown()) { return; }

		TutorialManager.focus_on_socket<TutorialPrestige08>(BuildingType.House, KingdomType.DustValley, true);
		if(TutorialManager.FocusMapSocket == null) { return; }

		TutorialManager.on_tutorial_heartbeat_event -= on_tutorial_heartbeat_listener;
		TutorialManager.show<TutorialPrestige08>();
	}
}
