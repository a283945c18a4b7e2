/// <summary>
/// Starts the house-tapping steps from the tutorial heartbeat once the map is active and idle and a
/// Dust Valley house socket can be focused. Players with more than TAPS_REQUIRED house taps in the
/// Earth lineage skip both this step and TutorialHouseTap01.
/// </summary>
public class TutorialHouseTap00 : TutorialBase
{
	//
	// Constants
	//
	public const int TAPS_REQUIRED = 20;

	//
	// Static Methods
	//
	public static void register()
	{
		if (TutorialManager.is_complete<TutorialHouseTap00, TutorialHouseTap01>())
		{
			return;
		}

		TutorialManager.on_tutorial_heartbeat_event += on_tutorial_heartbeat_listener;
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

		TutorialManager.focus_on_socket<TutorialHouseTap00>(BuildingType.House, KingdomType.DustValley, true);
		if (TutorialManager.FocusMapSocket == null)
		{
			return;
		}
		// The heartbeat is removed only after a socket has been found, so a missing socket is
		// retried on the next beat.
		TutorialManager.on_tutorial_heartbeat_event -= on_tutorial_heartbeat_listener;

		// The comparison is strictly greater, so exactly 20 recorded taps still shows the step.
		if (Statistics.get_num_taps_house(LineageType.Earth) > TAPS_REQUIRED)
		{
			TutorialManager.skip<TutorialHouseTap00>();
			TutorialManager.skip<TutorialHouseTap01>();
			return;
		}

		TutorialManager.show<TutorialHouseTap00>();
	}
}
