/// <summary>
/// Shows a one-time step after a building purchase, once the count of purchased Earth-lineage
/// franchises reaches TUTORIAL_GREAT_JOB_COUNT. Each purchase retries the check until then.
/// </summary>
public class TutorialGreatJob : TutorialBase
{
	//
	// Static Methods
	//
	public static void register()
	{
		if (TutorialManager.is_complete<TutorialGreatJob>())
		{
			return;
		}

		BuildingBase.on_building_purchase_event += on_building_purchase_listener;
	}

	//
	// Event Listeners
	//
	private static void on_building_purchase_listener(BuildingBase building, BuildingBase.UpgradeInfo upgrade_info)
	{
		// Every purchase reaches the check; the purchased building itself is not inspected.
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

		// The threshold comes from an A/B variable, and the strict less-than means reaching the
		// count exactly is enough.
		if (BuildingManager.get_purchased_count(LineageType.Earth, BuildingType.Franchise) < ABVariables.TUTORIAL_GREAT_JOB_COUNT.Value)
		{
			return;
		}

		BuildingBase.on_building_purchase_event -= on_building_purchase_listener;

		TutorialManager.show<TutorialGreatJob>();
	}
}
