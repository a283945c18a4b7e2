using UnityEngine;

/// <summary>
/// The last step of the reward-crates chain: the first time the reward crates screen opens, it
/// points at the crates that crate keys open. Opening a crate or leaving the screen dismisses it.
/// The ironSource offer-wall chain waits for it.
/// </summary>
public class TutorialRewardCrates08 : TutorialInteractionHighlight
{
	public static void register()
	{
		if(TutorialManager.is_complete<TutorialRewardCrates08>()) { return; }

		ScreenBase.on_screen_show_event += on_screen_show_listener;
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();

		ProductBase.on_product_purchased_event -= on_product_purchased_listener;
	}

	protected override void add_listeners()
	{
		base.add_listeners();

		ProductBase.on_product_purchased_event += on_product_purchased_listener;
	}

	protected override Transform fetch_widget_transform()
	{
		ScreenRewardCrates screen = ScreenManager.get<ScreenRewardCrates>();
		if(screen == null) { return null; }

		UIHelper.restore_buttons(screen.DisplayProductTransform);
		return screen.DisplayProductTransform;
	}

	private void on_product_purchased_listener(ProductBase product, ProductSource source)
	{
		if(product is ProductRewardCrate)
		{	// Opened a crate
			dismiss();
		}
	}

	private static void on_screen_show_listener(ScreenBase screen)
	{
		if(screen is ScreenRewardCrates)
		{
			unsubscribe_and_show();
		}
	}

	private static void unsubscribe_and_show()
	{
		if(TutorialManager.is_any_active()) { return; }

		ScreenBase.on_screen_show_event -= on_screen_show_listener;

		if(Statistics.get_num_spent(PlayerResourceType.CrateKey) > 0)
		{	// The player has already opened a crate
			TutorialManager.skip<TutorialRewardCrates08>();
			return;
		}

		TutorialManager.show<TutorialRewardCrates08>();
	}
}
