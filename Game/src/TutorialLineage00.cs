/*
 * Points at the fast-travel button on the HUD once the Space lineage is unlocked, and dismisses
 * when PopupFastTravel shows. Two triggers run the same checks: a RocketToSpace building purchase
 * and the tutorial heartbeat. The checks require an idle UI, an active map, available fast travel
 * and an unlocked Space lineage. Players who already have a Space kingdom unlocked skip both this
 * step and TutorialLineage01.
 */
using UnityEngine;

public class TutorialLineage00 : TutorialInteractionHighlight
{
	//
	// Static Methods
	//
	public static void register()
	{
		if (TutorialManager.is_complete<TutorialLineage00, TutorialLineage01>())
		{
			return;
		}

		// Both listeners stay attached until every check passes, and then they are removed
		// together.
		BuildingBase.on_building_purchase_event += on_building_purchase_listener;
		TutorialManager.on_tutorial_heartbeat_event += on_tutorial_heartbeat_listener;
	}

	//
	// Protected Methods
	//
	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		PopupBase.on_popup_show_event -= on_popup_show_listener;
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		PopupBase.on_popup_show_event += on_popup_show_listener;
	}

	protected override Transform fetch_widget_transform()
	{
		// Restores the button's state before it is moved under the overlay.
		UIHelper.restore_buttons(UIManager.HUDBottom.ButtonFastTravelTransform);
		return UIManager.HUDBottom.ButtonFastTravelTransform;
	}

	//
	// Event Listeners
	//
	private static void on_building_purchase_listener(BuildingBase building, BuildingBase.UpgradeInfo upgrade_info)
	{
		// From this event, only RocketToSpace purchases lead to a check.
		if (building.KingdomType == KingdomType.RocketToSpace)
		{
			unsubscribe_and_show();
		}
	}

	private static void on_tutorial_heartbeat_listener()
	{
		unsubscribe_and_show();
	}

	private void on_popup_show_listener(PopupBase popup)
	{
		if (popup is PopupFastTravel)
		{
			dismiss();
		}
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

		if (!PopupFastTravel.IsAvailable)
		{
			return;
		}

		if (!KingdomManager.is_lineage_unlocked(LineageType.Space))
		{
			return;
		}

		BuildingBase.on_building_purchase_event -= on_building_purchase_listener;
		TutorialManager.on_tutorial_heartbeat_event -= on_tutorial_heartbeat_listener;

		// Any unlocked Space kingdom, meaning a result other than Invalid, causes both lineage
		// steps to be skipped.
		if (KingdomManager.get_max_kingdom_unlocked(LineageType.Space) != KingdomType.Invalid)
		{
			TutorialManager.skip<TutorialLineage00>();
			TutorialManager.skip<TutorialLineage01>();
			return;
		}

		TutorialManager.show<TutorialLineage00>();
	}
}
