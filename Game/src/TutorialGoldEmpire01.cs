using UnityEngine;

/// <summary>
/// The second step of the gold-empire chain: it points at the gold empire button of the menu, and
/// opening the gold empire screen dismisses it (TutorialGoldEmpire02 then gives the gilding gift).
/// </summary>
public class TutorialGoldEmpire01 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialGoldEmpire01>()) { return; }

		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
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
		ScreenMenu screen_menu = ScreenManager.get<ScreenMenu>();
		if(screen_menu == null) { return null; }

		return screen_menu.ButtonGoldEmpireTransform;
	}

	private void on_screen_show_listener(ScreenBase screen)
	{
		if(screen is ScreenGoldEmpire)
		{	// User opened the gold empire, dismiss
			dismiss();
		}
	}

	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		if(tutorial is TutorialGoldEmpire00)
		{
			unsubscribe_and_show();
		}
	}

	private static void unsubscribe_and_show()
	{
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		TutorialManager.show<TutorialGoldEmpire01>();
	}
}
