using System;
using UnityEngine;

/// <summary>
/// Runs the functional tests when the DEBUG_FUCNTIONAL_TESTS variable is on: the test driver follows
/// the run through the game events of TestConst.EVENT_PARAMS, written to the log one line each.
/// </summary>
public static class FunctionalTestManager
{
	#region Properties

	public static FunctionalTest CurrentTest { get; private set; }

	#endregion

	#region Public Methods

	public static void start()
	{
		if (CurrentTest != null)
		{
			return;
		}

		CurrentTest = new FunctionalTest();
		PopupBase.on_popup_show_event += (popup) => log(TestConst.ON_POPUP_SHOW, popup);
		PopupBase.on_popup_dismiss_event += (popup) => log(TestConst.ON_POPUP_DISMISS, popup);
		ScreenBase.on_screen_show_event += (screen) => log(TestConst.ON_SCREEN_SHOW, screen);
		ScreenBase.on_screen_dismiss_event += (screen) => log(TestConst.ON_SCREEN_DISMISS, screen);
		TutorialBase.on_tutorial_show_event += (tutorial) => log(TestConst.ON_TUTORIAL_SHOW, tutorial);
		TutorialBase.on_tutorial_dismiss_event += (tutorial) => log(TestConst.ON_TUTORIAL_DISMISS, tutorial);
		BuildingBase.on_building_purchase_event += (building, info) => log(TestConst.ON_BUILDING_PURCHASE, building, building as BuildingFranchise, building as BuildingHouse);
		AdvisorBase.on_advisor_count_changed_event += (advisor, is_new_level, is_new_unlock, source) => log(TestConst.ON_ADVISOR_COUNT_CHANGED, advisor, is_new_level, is_new_unlock, EnumCache.ADVISOR_SOURCE[source]);
		PlayerManager.on_player_prestige_complete_event += (is_reset, delta) => log(TestConst.ON_PLAYER_PRESTIGE_COMPLETE, is_reset, (delta != null) ? delta.Amount : 0d);
	}

	#endregion

	#region Private Methods

	/// <summary>
	/// One line: the event name, then each parameter named as TestConst.EVENT_PARAMS lists them.
	/// </summary>
	private static void log(string event_name, params object[] values)
	{
		System.Text.StringBuilder sb = new System.Text.StringBuilder("FunctionalTest ").Append(event_name);
		for (int i = 0; i < values.Length; ++i)
		{
			sb.Append(' ').Append(TestConst.EVENT_PARAMS[event_name][i]).Append('=').Append(values[i]);
		}
		sb.Append(" time=").Append(CurrentTest.SecondsElapsed.ToString("F2"));
		Debug.Log(sb.ToString());
	}

	#endregion
}
