/*
 * Follows TutorialGoldEmpire03 by highlighting the same franchise widget until a franchise reaches
 * the Gold or Platinum tier. Its only trigger is the dismissal of step 03, after which it shows
 * without any further checks.
 */
using UnityEngine;

public class TutorialGoldEmpire04 : TutorialInteractionHighlight
{
	//
	// Static Methods
	//
	public static void register()
	{
		if (TutorialManager.is_complete<TutorialGoldEmpire04>())
		{
			return;
		}

		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	//
	// Protected Methods
	//
	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		BuildingFranchise.on_franchise_gilded_tier_event -= on_franchise_gilded_tier_listener;
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		BuildingFranchise.on_franchise_gilded_tier_event += on_franchise_gilded_tier_listener;
	}

	protected override Transform fetch_widget_transform()
	{
		// Relies on step 03 having set the widget. A null result makes position_interaction
		// dismiss this step.
		if (TutorialGoldEmpire03.Widget == null)
		{
			return null;
		}

		return TutorialGoldEmpire03.Widget.transform;
	}

	//
	// Event Listeners
	//
	private void on_franchise_gilded_tier_listener(BuildingFranchise franchise, TierType tier_type)
	{
		// Any other tier change leaves the highlight in place.
		if (tier_type == TierType.Gold ||
			tier_type == TierType.Platinum)
		{
			dismiss();
		}
	}

	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		if (tutorial is TutorialGoldEmpire03)
		{
			unsubscribe_and_show();
		}
	}

	//
	// Private Static Methods
	//
	private static void unsubscribe_and_show()
	{
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		TutorialManager.show<TutorialGoldEmpire04>();
	}
}
