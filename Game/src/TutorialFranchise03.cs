using System;
using UnityEngine;

/// <summary>
/// The last step of the first-franchise chain, after the house taps: it highlights the first
/// franchise of DustValley, and a click on it buys the franchise. Its completion turns saving on
/// and lets banner ads show.
/// </summary>
public class TutorialFranchise03 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialFranchise03>()) { return; }

		TutorialManager.on_tutorial_heartbeat_event += on_tutorial_heartbeat_listener;
	}

	public void on_socket_click()
	{
		if(TutorialManager.FocusBuildingInfo != null) { TutorialManager.FocusBuildingInfo.on_for_sale_click(); }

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
		if(TutorialManager.is_ui_busy()) { return; }
		if(!ScreenManager.is_active<ScreenMap>()) { return; }
		if(TutorialManager.is_on_cooldown()) { return; }
		if(!TutorialManager.is_complete<TutorialHouseTap01>()) { return; }

		// A player who bought the franchise on their own has done this step: it completes, and saving
		// turns on as its dismissal would.
		BuildingFranchise franchise = BuildingManager.get_franchise(FranchiseType.FireworkFoundry);
		if(franchise == null || franchise.IsPurchased)
		{
			TutorialManager.on_tutorial_heartbeat_event -= on_tutorial_heartbeat_listener;
			TutorialManager.skip<TutorialFranchise03>();
			Main.IsSavingEnabled = true;
			return;
		}

		TutorialManager.focus_on_socket<TutorialFranchise03>(BuildingType.Franchise, KingdomType.DustValley, false);
		if(TutorialManager.FocusMapSocket == null) { return; }

		TutorialManager.on_tutorial_heartbeat_event -= on_tutorial_heartbeat_listener;
		TutorialManager.show<TutorialFranchise03>();
	}
}
