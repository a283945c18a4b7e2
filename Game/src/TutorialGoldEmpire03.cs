/*
 * Highlights the franchise widget on the gold-empire screen once TutorialGoldEmpire02 is complete,
 * and dismisses when a franchise reaches a gilded level of 9 or more. Showing is triggered either
 * by the gold-empire screen appearing or by the previous step's dismissal. The widget found here
 * is kept in the static Widget, so TutorialGoldEmpire04 can highlight the same one.
 */
using UnityEngine;

public class TutorialGoldEmpire03 : TutorialInteractionHighlight
{
	/// <summary>
	/// Set only in fetch_widget_transform; it stays null until this step has looked it up.
	/// </summary>
	public static WidgetGoldEmpireFranchise Widget
	{
		get;
		private set;
	}

	//
	// Static Methods
	//
	public static void register()
	{
		if (TutorialManager.is_complete<TutorialGoldEmpire03>())
		{
			return;
		}

		ScreenBase.on_screen_show_event += on_screen_show_listener;
		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	//
	// Protected Methods
	//
	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		BuildingFranchise.on_franchise_gilded_level_event -= on_franchise_gilded_level_listener;
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		// Attached per instance and detached in on_dismiss_start, unlike the static triggers
		// attached in register.
		BuildingFranchise.on_franchise_gilded_level_event += on_franchise_gilded_level_listener;
	}

	protected override Transform fetch_widget_transform()
	{
		ScreenGoldEmpire screen_gold_empire = ScreenManager.get<ScreenGoldEmpire>();
		if (screen_gold_empire == null)
		{
			return null;
		}

		// Takes the first franchise widget that GetComponentInChildren finds under the screen.
		Widget = screen_gold_empire.GetComponentInChildren<WidgetGoldEmpireFranchise>();
		if (Widget == null)
		{
			return null;
		}

		return Widget.transform;
	}

	//
	// Event Listeners
	//
	private void on_franchise_gilded_level_listener(BuildingFranchise franchise, double cost, int gilded_level)
	{
		// Lower gilded levels leave the highlight up.
		if (gilded_level >= 9)
		{
			dismiss();
		}
	}

	private static void on_screen_show_listener(ScreenBase screen)
	{
		if (screen is ScreenGoldEmpire)
		{
			unsubscribe_and_show();
		}
	}

	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		if (tutorial is TutorialGoldEmpire02)
		{
			unsubscribe_and_show();
		}
	}

	//
	// Private Static Methods
	//
	private static void unsubscribe_and_show()
	{
		if (!TutorialManager.is_complete<TutorialGoldEmpire02>() || TutorialManager.is_any_active())
		{
			return;
		}

		ScreenGoldEmpire screen = ScreenManager.get<ScreenGoldEmpire>();
		if (screen == null)
		{
			return;
		}

		// Both triggers are removed once the screen exists, so later screen shows or dismissals no
		// longer reach this method.
		ScreenBase.on_screen_show_event -= on_screen_show_listener;
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		if (Statistics.get_num_spent(PlayerResourceType.CurrencyGoldEmpire) > 0)
		{
			TutorialManager.skip<TutorialGoldEmpire00>();
			TutorialManager.skip<TutorialGoldEmpire01>();
			TutorialManager.skip<TutorialGoldEmpire02>();
			TutorialManager.skip<TutorialGoldEmpire03>();
			TutorialManager.skip<TutorialGoldEmpire04>();
		}

		TutorialManager.show<TutorialGoldEmpire03>();
	}
}
