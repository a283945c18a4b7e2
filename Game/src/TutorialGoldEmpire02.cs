/*
 * Grants enough gold-empire currency for the player's first gilded upgrade and shows how much was
 * granted. register attaches two static triggers, ScreenGoldEmpire being shown and
 * TutorialGoldEmpire01 being dismissed, and both lead to unsubscribe_and_show. That method
 * computes the shared static s_upgrade_price and shows the step only when the player cannot
 * already afford that price. on_show_start then credits the amount, plays resource flyoffs and
 * keeps the continue button unavailable until they finish.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialGoldEmpire02 : TutorialBase
{
	//
	// Constants
	//
	private const double EXTRA_CURRENCY_GOLD_EMPIRE = 100d;

	[SerializeField] private UIButton m_button_continue;
	[SerializeField] private UILabel m_label_currency;
	[SerializeField] private Transform m_flyoff_origin;

	/// <summary>
	/// Written by unsubscribe_and_show and read by on_show_start, so it has to be computed before
	/// show is called.
	/// </summary>
	private static double s_upgrade_price = 0d;

	//
	// Static Methods
	//
	public static void register()
	{
		if (TutorialManager.is_complete<TutorialGoldEmpire02>())
		{
			return;
		}

		ScreenBase.on_screen_show_event += on_screen_show_listener;
		TutorialBase.on_tutorial_dismiss_event += on_tutorial_dismiss_listener;
	}

	//
	// Protected Methods
	//
	protected override void on_show_start()
	{
		base.on_show_start();

		// Stays unavailable until on_flyoffs_complete runs, so the player cannot continue while
		// the currency is still flying.
		m_button_continue.IsAvailable = false;

		UIHelper.set_loc(m_label_currency, "TUTORIAL_GOLD_EMPIRE_02", s_upgrade_price);

		TutorialManager.skip<TutorialGoldEmpire02>();
		PlayerResourceManager.add_amount(PlayerResourceType.CurrencyGoldEmpire, s_upgrade_price, PlayerResourceSource.Tutorial);

		// The returned duration becomes the delay before the continue button is enabled.
		float time_to_finish = FlyoffManager.show_popup_resource_flyoffs(this, PlayerResourceType.CurrencyGoldEmpire, s_upgrade_price, 1.0f, m_flyoff_origin);
		GameHelperTycoon.wait_to_call(this, on_flyoffs_complete, time_to_finish);
	}

	//
	// Private Methods
	//
	private void on_flyoffs_complete()
	{
		m_button_continue.IsAvailable = true;
	}

	//
	// Event Listeners
	//
	private static void on_screen_show_listener(ScreenBase screen)
	{
		if (screen is ScreenGoldEmpire)
		{
			unsubscribe_and_show();
		}
	}

	private static void on_tutorial_dismiss_listener(TutorialBase tutorial)
	{
		if (tutorial is TutorialGoldEmpire01)
		{
			unsubscribe_and_show();
		}
	}

	//
	// Private Static Methods
	//
	private static void unsubscribe_and_show()
	{
		if (TutorialManager.is_any_active())
		{
			return;
		}

		// Only the first franchise of the active lineage's first kingdom is considered.
		KingdomType kingdom_type = KingdomManager.KINGDOMS[KingdomManager.ActiveLineage].first();
		List<BuildingFranchise> franchises = BuildingManager.get_franchises(kingdom_type);
		if (franchises.Count == 0)
		{
			return;
		}

		BuildingFranchise franchise = franchises[0];
		// Needs at least one purchase of that franchise and a second gold-empire tier, because
		// index 1 is read below.
		if (Statistics.get_num_purchases(franchise.FranchiseType) == 0 || franchise.Definition.TiersGoldEmpire.Length < 2)
		{
			return;
		}

		if (Statistics.get_num_spent(PlayerResourceType.CurrencyGoldEmpire) > 0)
		{
			TutorialManager.skip<TutorialGoldEmpire00>();
			TutorialManager.skip<TutorialGoldEmpire01>();
			TutorialManager.skip<TutorialGoldEmpire02>();
			TutorialManager.skip<TutorialGoldEmpire03>();
			TutorialManager.skip<TutorialGoldEmpire04>();
			return;
		}

		s_upgrade_price = EXTRA_CURRENCY_GOLD_EMPIRE;
		// Sums costs from the second tier's level down to just above the current gilded level.
		// With a tier level of 10 and a gilded level of 7, it adds the costs for 10, 9 and 8 to
		// 100. If the gilded level already reaches the tier level, the price stays at 100.
		for (int level = franchise.Definition.TiersGoldEmpire[1].Level; level > franchise.GildedLevel; --level)
		{
			s_upgrade_price += franchise.Definition.get_gilded_upgrade_cost(level);
		}
		// The early returns above come before the unsubscribe, so a later screen show or dismissal
		// tries again.
		if (PlayerResourceManager.has_amount(PlayerResourceType.CurrencyGoldEmpire, s_upgrade_price))
		{
			return;
		}

		ScreenBase.on_screen_show_event -= on_screen_show_listener;
		TutorialBase.on_tutorial_dismiss_event -= on_tutorial_dismiss_listener;

		TutorialManager.skip<TutorialGoldEmpire00>();
		TutorialManager.skip<TutorialGoldEmpire01>();

		TutorialManager.show<TutorialGoldEmpire02>();
	}
}
