using UnityEngine;

/// <summary>
/// The first step of the gold-empire chain: once the gold empire is available, it points at the
/// menu button on the map. Leaving the map dismisses it, and TutorialGoldEmpire01 follows.
/// </summary>
public class TutorialGoldEmpire00 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialGoldEmpire00>()) { return; }

		TutorialManager.on_tutorial_heartbeat_event += on_tutorial_heartbeat_listener;
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		ScreenBase.on_screen_show_event -= on_screen_show_listener;
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		ScreenBase.on_screen_show_event += on_screen_show_listener;
	}

	protected override Transform fetch_widget_transform()
	{
		UIHelper.restore_buttons(UIManager.HUDTop.ButtonMenuTransform);
		return UIManager.HUDTop.ButtonMenuTransform;
	}

	private void on_screen_show_listener(ScreenBase screen)
	{	// User left the map: dismiss the tutorial
		dismiss();
	}

	private static void on_tutorial_heartbeat_listener()
	{
		unsubscribe_and_show();
	}

	private static void unsubscribe_and_show()
	{
		if(TutorialManager.is_ui_busy(true)) { return; }
		if(!ScreenManager.is_active<ScreenMap>()) { return; }
		if(TutorialManager.is_on_cooldown()) { return; }
		if(!GoldEmpireManager.IsAvailable) { return; }

		TutorialManager.on_tutorial_heartbeat_event -= on_tutorial_heartbeat_listener;

		if(Statistics.get_num_spent(PlayerResourceType.CurrencyGoldEmpire) > 0 || TutorialManager.is_complete<TutorialGoldEmpire02>())
		{	// The player has already found the gold empire
			TutorialManager.skip<TutorialGoldEmpire00>();
			TutorialManager.skip<TutorialGoldEmpire01>();
			return;
		}

		TutorialManager.show<TutorialGoldEmpire00>();
	}
}
