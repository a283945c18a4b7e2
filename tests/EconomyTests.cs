/*
 * Checks the economy by starting a game with its tutorials done and the opening popups closed,
 * clicking buildings and buttons by name, and reading amounts back from the static managers.
 * Resume cases quit through restart, which keeps the save folder. They often move saved times back
 * an hour in before_start, so offline income or a clock cheat shows on the next start. The figures
 * come from the game's tuning: a starting 5 of soft currency, and a first franchise that costs 4,
 * pays 1 per second and makes each level cost 1.07 times the one before.
 */
using System;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Tapping, buildings and kingdoms, currencies, time, saving and resuming.
	/// </summary>
	public class EconomyTests
	{
		/// <summary>
		/// The soft currency of the Earth lineage. Space uses CurrencySoftB instead.
		/// </summary>
		private const PlayerResourceType SOFT = PlayerResourceType.CurrencySoftA;

		private static double amount(PlayerResourceType type) { return PlayerResourceManager.get_amount(type); }
		/// <summary>
		/// Amounts added here are tagged with the Debug source.
		/// </summary>
		private static void add(PlayerResourceType type, double value) { PlayerResourceManager.add_amount(type, value, PlayerResourceSource.Debug); }
		private static BuildingFranchise franchise(FranchiseType type) { return BuildingManager.get_franchise(type); }

		/// <summary>
		/// A started game with the tutorials done (saving on) and the popups of the start closed.
		/// </summary>
		internal static GameHarness start(Action before_start = null)
		{
			// One second of game time, then every popup dismissed, then two frames before the test
			// starts clicking.
			GameHarness game = GameHarness.start(tutorials_done: true, before_start: before_start);
			game.run(1f);
			PopupManager.dismiss_all();
			game.frames(2);
			return game;
		}

		[Fact]
		public void tapping_the_house_earns_its_income_and_counts_the_tap()
		{
			using GameHarness game = start();
			double before = amount(SOFT);
			Assert.True(game.click("DustValley/on_click"));
			Assert.Equal(1, Statistics.get_num_taps_house(LineageType.Earth));
			// One tap on the Dust Valley house counts one Earth house tap and pays at least the
			// house's income.
			Assert.True(amount(SOFT) >= before + BuildingManager.get_house(KingdomType.DustValley).Income);
		}

		[Fact]
		public void critical_drops_stop_at_the_daily_limit_and_reset_at_the_daily_reset()
		{
			using GameHarness game = start();
			// Cycles the debug tap override to premium currency, so taps drop premium currency.
			TapManager.debug_cycle_tap_override();
			Assert.Equal(PlayerResourceType.CurrencyPremium, TapManager.DebugPlayerResourceType);
			double premium = amount(PlayerResourceType.CurrencyPremium);
			double limit = PlayerResourceManager.get_limit_daily_tap(PlayerResourceType.CurrencyPremium);
			// Taps three times past the limit (a limit of 10 means 13 taps), yet premium currency
			// rises by exactly the limit.
			for (int i = 0; i < limit + 3; ++i) { game.click("DustValley/on_click"); }

			Assert.Equal(premium + limit, amount(PlayerResourceType.CurrencyPremium));
			Assert.True(PlayerResourceManager.is_at_daily_limit_tap(PlayerResourceType.CurrencyPremium));
			Assert.True(Statistics.NumCritTaps >= limit);

			// The daily reset (04:00 UTC) comes due: the next start clears the daily amounts.
			PlayerResourceManager.TimeDailyCurrencyReset = Main.InstallTime;
			using GameHarness next = game.restart(tutorials_done: true);
			// A reset time equal to the install time is already due. The restarted game clears the
			// daily tap amount within ten seconds and schedules the next reset in the future.
			Assert.True(next.run_until(() => PlayerResourceManager.get_amount_daily_tap(PlayerResourceType.CurrencyPremium) == 0d, 10f));
			Assert.False(PlayerResourceManager.is_at_daily_limit_tap(PlayerResourceType.CurrencyPremium));
			Assert.True(PlayerResourceManager.TimeDailyCurrencyReset > Main.CurrentTime);
			// To the second: a sum of seconds in a double may fall a hair short of 04:00.
			Assert.Equal(4, Main.DEFAULT_DATE.AddSeconds(Math.Round(PlayerResourceManager.TimeDailyCurrencyReset)).Hour);
		}

		[Fact]
		public void a_midas_tier_costs_premium_currency_and_multiplies_tap_income()
		{
			using GameHarness game = start();
			double premium = amount(PlayerResourceType.CurrencyPremium);
			PopupManager.show<PopupMidasTap>(UIShowSource.Untracked);
			game.frames(2);
			// The first purchase sets tier 0 and takes its price. The tap income coefficient
			// becomes 0.04, twice 0.02, checked to six places.
			Assert.True(game.click("PopupMidasTap/on_purchase_click"));
			Assert.Equal(0, TapManager.MidasTierCurrent);
			Assert.Equal(premium - TapManager.get_midas_tap_price(0), amount(PlayerResourceType.CurrencyPremium));
			Assert.Equal(0.02 * 2, TapManager.TapIncomeCoefficient, 6);

			// The next tier costs more than is left: the not-enough-currency popup offers premium currency.
			PlayerResourceManager.remove_all(PlayerResourceType.CurrencyPremium, PlayerResourceSource.Debug);
			game.run(1f);
			PopupManager.show<PopupMidasTap>(UIShowSource.Untracked);
			game.frames(2);
			// With no premium currency left, the purchase leaves the tier at 0. It opens the
			// not-enough-currency popup in its premium variant.
			Assert.True(game.click("PopupMidasTap/on_purchase_click"));
			Assert.Equal(0, TapManager.MidasTierCurrent);
			Assert.True(PopupManager.is_active<PopupNotEnoughCurrency>());
			Assert.Equal(PopupNotEnoughCurrency.Variant.CurrencyPremium, PopupManager.get<PopupNotEnoughCurrency>().get_active_variant());
		}

		[Fact]
		public void the_currency_counters_follow_what_is_earned_and_spent()
		{
			using GameHarness game = start();
			// With 123456789 added, the soft counter shows $123.46M: millions rounded to two
			// places.
			add(SOFT, 123456789d);
			Assert.True(game.click("on_shop_click"));
			game.run(1f);
			// Buys the first crate key offer in the shop. The crate screen's key counter then
			// shows 5.
			Assert.True(game.click("CrateKeyOne/on_purchase_click"));
			game.run(3f);
			ScreenManager.show<ScreenRewardCrates>(UIShowSource.ScreenMenuButtonRewardCrates);
			game.run(1f);

			string ui = game.ui();
			// \s+ allows any whitespace between the widget name and its label.
			Assert.Matches(@"m_widget_currency_soft:\s+label m_label: \$123\.46M\n", ui);
			Assert.Matches(@"m_widget_currency_premium:\s+label m_label: " + amount(PlayerResourceType.CurrencyPremium) + "\n", ui);
			Assert.Matches(@"m_widget_crate_key:\s+label m_label: 5\n", ui);
		}

		[Fact]
		public void buying_a_franchise_starts_its_income_and_upgrades_follow_the_mode()
		{
			using GameHarness game = start();
			BuildingFranchise foundry = franchise(FranchiseType.FireworkFoundry);
			// Buying the foundry gives level 1 and leaves 5 - 4 = 1, with income of 1 per second.
			Assert.True(game.click("FireworkFoundry/on_for_sale_click"));
			Assert.Equal(1, foundry.Level);
			Assert.Equal(5d - 4d, amount(SOFT), 6);
			Assert.Equal(1d, BuildingManager.IncomePerSecond, 6);

			double before = amount(SOFT);
			game.run(10f);
			// Ten seconds of game time add 10, checked to one decimal place.
			Assert.Equal(before + 10d, amount(SOFT), 1);

			// One level, with its cost 1.07 times the one before.
			add(SOFT, 1000);
			before = amount(SOFT);
			game.click("FireworkFoundry/on_click");
			// The building is clicked before its upgrade button. Level 2 costs 4 × 1.07 = 4.28,
			// checked to three places.
			Assert.True(game.click("FireworkFoundry/m_button_upgrade"));
			Assert.Equal(2, foundry.Level);
			Assert.Equal(before - 4d * 1.07, amount(SOFT), 3);

			// Max: every level the currency buys; Auto: up to the next milestone (25), which doubles income.
			game.click("FireworkFoundry/on_upgrade_mode_click");
			Assert.Equal(UpgradeMode.Max, BuildingManager.UpgradeMode);
			BuildingBase.UpgradeInfo info = foundry.get_upgrade_info();
			// Max offers more than one level; the offer is valid and affordable, and one more
			// level would cost more than is held.
			Assert.True(info.Count > 1 && info.IsValid && info.Cost.Amount <= amount(SOFT));
			Assert.True(foundry.get_cost(info.Count + 1) > amount(SOFT));
			game.click("FireworkFoundry/on_upgrade_mode_click");
			add(SOFT, 1e6);
			// A second mode click selects Auto. With a million added, one press stops at level 25,
			// where income is 25 × 2 = 50.
			game.click("FireworkFoundry/m_button_upgrade");
			Assert.Equal(25, foundry.Level);
			Assert.Equal(25d * 2d, foundry.Income, 6);
			// Upgrades do not count as purchases: only the first purchase is recorded.
			Assert.Equal(1, Statistics.get_num_purchases(FranchiseType.FireworkFoundry));
		}

		[Fact]
		public void holding_the_upgrade_button_upgrades_again_and_again_until_it_is_released()
		{
			using GameHarness game = start();
			BuildingFranchise foundry = franchise(FranchiseType.FireworkFoundry);
			game.click("FireworkFoundry/on_for_sale_click");
			game.click("FireworkFoundry/on_click");
			add(SOFT, 1000);
			WidgetMapBuildingInfo info = game.find<ScreenMap>().get_socket(BuildingType.Franchise, KingdomType.DustValley).WidgetMapBuildingInfo;
			// Held for two seconds, the info widget's button keeps upgrading past level 10. After
			// release, two more seconds leave the level unchanged.
			info.on_press();
			game.run(2f);
			Assert.True(WidgetMapBuildingInfo.IsMultiUpgradeActive);
			Assert.True(foundry.Level > 10);
			info.on_release();
			int level = foundry.Level;
			game.run(2f);
			Assert.False(WidgetMapBuildingInfo.IsMultiUpgradeActive);
			Assert.Equal(level, foundry.Level);
		}

		[Fact]
		public void a_price_the_player_cannot_pay_buys_nothing_and_offers_the_currency()
		{
			using GameHarness game = start();
			// Payday Pawn costs more than the starting 5. Nothing is bought, the 5 remain, and the
			// popup offers soft currency.
			game.click("PaydayPawn/on_for_sale_click");
			Assert.False(franchise(FranchiseType.PaydayPawn).IsPurchased);
			Assert.Equal(5d, amount(SOFT));
			Assert.True(PopupManager.is_active<PopupNotEnoughCurrency>());
			Assert.Equal(PopupNotEnoughCurrency.Variant.CurrencySoft, PopupManager.get<PopupNotEnoughCurrency>().get_active_variant());
		}

		[Fact]
		public void a_locked_kingdom_opens_with_its_house_and_then_sells_its_franchises()
		{
			using GameHarness game = start();
			add(SOFT, 1e6);
			// Even with a million, a franchise of a locked kingdom and the house two kingdoms
			// ahead cannot be upgraded. Only Moto City's house, the next one, can.
			Assert.False(franchise(FranchiseType.BassetHoundBuses).get_upgrade_info().IsValid);
			Assert.False(BuildingManager.get_house(KingdomType.CapitalistHill).get_upgrade_info().IsValid);
			Assert.Equal(KingdomType.MotoCity, ToastHouse.NextHouse.KingdomType);
			Assert.True(ToastHouse.NextHouse.get_upgrade_info().IsValid);

			// Buying Moto City's house unlocks that kingdom. Its bus franchise can then be bought,
			// and it becomes Earth's top earner.
			game.click("MotoCity/on_for_sale_click");
			Assert.Equal(KingdomType.MotoCity, KingdomManager.get_max_kingdom_unlocked());
			Assert.True(KingdomManager.is_kingdom_unlocked(KingdomType.MotoCity));
			game.click("BassetHoundBuses/on_for_sale_click");
			Assert.True(franchise(FranchiseType.BassetHoundBuses).IsPurchased);
			Assert.Equal(KingdomType.MotoCity, Statistics.get_max_income_per_second_kingdom_type(LineageType.Earth));
		}

		[Fact]
		public void fast_travel_moves_the_map_to_an_unlocked_kingdom_and_switches_to_an_unlocked_lineage()
		{
			using GameHarness game = start();
			add(SOFT, 1e6);
			game.click("MotoCity/on_for_sale_click");
			Assert.True(game.click("on_fast_travel_click"));
			game.frames(2);
			// Fast travel lists only unlocked kingdoms. Capitalist Hill is absent, and picking
			// Moto City moves the map there.
			Assert.False(game.ui().Contains("02CapitalistHill"));
			Assert.True(game.click("01MotoCity"));
			game.run(1f);
			Assert.Equal(KingdomType.MotoCity, game.find<ScreenMap>().VisibleKingdomType);

			// Space stays locked until the rocket house of Earth is bought: a click tells its price.
			game.click("on_fast_travel_click");
			game.frames(2);
			game.click("Space");
			// Clicking Space while it is locked leaves Earth active.
			Assert.Equal(LineageType.Earth, KingdomManager.ActiveLineage);

			// Progression is reset to Sky Force One so the rocket house is for sale, and 1e31
			// covers its price.
			KingdomManager.reset_progression(LineageType.Earth, KingdomType.SkyForceOne);
			add(SOFT, 1e31);
			game.click("RocketToSpace/on_for_sale_click");
			Assert.True(KingdomManager.is_lineage_unlocked(LineageType.Space));
			game.click("Space");
			game.run(1f);
			// Moving to Space switches the soft currency to CurrencySoftB, owns Moonwaukee's house
			// and shows the HUD and toaster.
			Assert.Equal(LineageType.Space, KingdomManager.ActiveLineage);
			Assert.True(BuildingManager.get_house(KingdomType.Moonwaukee).IsPurchased);
			Assert.Equal(PlayerResourceType.CurrencySoftB, KingdomManager.ActiveCurrencySoft);
			Assert.True(UIManager.HUDTop.IsShowing && UIManager.HUDBottom.IsShowing && UIManager.Toaster.IsShowing);
		}

		[Fact]
		public void a_figure_that_rounds_up_to_the_next_suffix_shows_with_that_suffix()
		{
			using GameHarness game = start();
			// 999999999 rounds to one billion and shows as $1B. 9.9999999999987e17 rounds up to
			// the next suffix in the same way and shows as $1ab.
			foreach (var (value, text) in new[] { (999999999d, "$1B"), (9.9999999999987e17, "$1ab") })
			{
				// Adds the value minus the current amount, bringing the soft amount to that value.
				add(SOFT, value - amount(SOFT));
				game.frames(1);
				// Regex.Escape keeps the dollar sign literal.
				Assert.Matches(@"m_widget_currency_soft:\s+label m_label: " + Regex.Escape(text) + "\n", game.ui());
			}
		}

		[Fact]
		public void the_game_saves_on_quit_and_the_next_start_resumes_with_offline_income()
		{
			using GameHarness first = start();
			first.click("FireworkFoundry/on_for_sale_click");
			// 31 seconds of income before quitting.
			first.run(31f);
			double soft = amount(SOFT);

			using GameHarness game = first.restart(before_start: () =>
				SaveSystem.set_double("BuildingManager::TimeIncome", SaveSystem.get_double("BuildingManager::TimeIncome") - 3600));
			// Moving the saved income time back 3600 seconds counts as an hour away. The new
			// session is 2, the foundry is still level 1, and collecting pays at least 3600 at 1
			// per second.
			Assert.Equal(2, Main.Session);
			Assert.Equal(1, franchise(FranchiseType.FireworkFoundry).Level);
			Assert.True(game.run_until(() => PopupManager.is_active<PopupOfflineIncome>(), 30f));
			Assert.True(game.click("PopupOfflineIncome/on_collect_click"));
			Assert.False(PopupOfflineIncome.IsPending);
			Assert.True(amount(SOFT) >= soft + 3600d);
		}

		[Fact]
		public void a_return_from_the_background_pays_the_income_of_the_time_away()
		{
			using GameHarness game = start();
			game.click("FireworkFoundry/on_for_sale_click");
			game.pause(true);
			// The income time in the save is moved back an hour while the game is paused. Resuming
			// brings up the offline income popup.
			SaveSystem.set_double("BuildingManager::TimeIncome", SaveSystem.get_double("BuildingManager::TimeIncome") - 3600);
			game.pause(false);

			Assert.True(game.run_until(() => PopupManager.is_active<PopupOfflineIncome>(), 30f));
			double soft = amount(SOFT);
			Assert.True(game.click("PopupOfflineIncome/on_collect_click"));
			Assert.True(amount(SOFT) >= soft + 3600d);
		}

		[Fact]
		public void a_clock_set_back_counts_as_a_cheat_and_earns_no_offline_income()
		{
			using GameHarness first = start();
			first.click("FireworkFoundry/on_for_sale_click");
			using GameHarness game = first.restart(before_start: () =>
			{
				// A logout saved two days in the future makes the clock look set back. One time
				// cheat is counted, and no offline income is pending although the income time was
				// moved back.
				SaveSystem.set_date("Main::LogOut", DateTime.UtcNow.AddDays(2));
				SaveSystem.set_double("BuildingManager::TimeIncome", SaveSystem.get_double("BuildingManager::TimeIncome") - 3600);
			});
			Assert.Equal(1, Main.TimeCheatCounter);
			Assert.True(Main.IsTimeCheater);
			Assert.False(PopupOfflineIncome.IsPending);
		}

		[Fact]
		public void a_first_session_played_through_the_first_franchise_tutorial_saves_and_resumes()
		{
			// Only these three tutorials stay undone. Every other concrete tutorial type is
			// skipped through TutorialManager.skip, called by reflection before the start.
			Type[] chain = { typeof(TutorialHouseTap00), typeof(TutorialHouseTap01), typeof(TutorialFranchise03) };
			using GameHarness first = GameHarness.start(before_start: () =>
			{
				foreach (Type type in typeof(TutorialBase).Assembly.GetTypes())
				{
					if (type.IsAbstract || !typeof(TutorialBase).IsAssignableFrom(type) || Array.IndexOf(chain, type) >= 0) { continue; }
					typeof(TutorialManager).GetMethod("skip").MakeGenericMethod(type).Invoke(null, null);
				}
			});
			Assert.False(Main.IsSavingEnabled);
			// The player closes each popup that comes up while waiting.
			Func<Func<bool>, bool> wait_for = condition => first.run_until(() =>
			{
				// Runs up to 120 seconds of game time, dismissing every popup each time the
				// condition is checked.
				if (PopupManager.is_any_active()) { PopupManager.dismiss_all(); }
				return condition();
			}, 120f);

			// Tap the house twenty times, then buy the first franchise as the tutorials point out.
			Assert.True(wait_for(() => TutorialManager.is_active<TutorialHouseTap00>()));
			first.click("TutorialHouseTap00/on_dismiss_click");
			Assert.True(TutorialManager.is_active<TutorialHouseTap01>());
			// Dismissing the first tutorial brings up the next one, and its socket is tapped
			// TAPS_REQUIRED times.
			for (int i = 0; i < TutorialHouseTap00.TAPS_REQUIRED; ++i) { first.click("TutorialHouseTap01/on_socket_click"); }
			Assert.Equal(TutorialHouseTap00.TAPS_REQUIRED, Statistics.get_num_taps_house());
			// Saving stays off after the taps and turns on only once the first franchise is
			// bought.
			Assert.False(Main.IsSavingEnabled);
			Assert.True(wait_for(() => TutorialManager.is_active<TutorialFranchise03>()));
			Assert.True(first.click("TutorialFranchise03/on_socket_click"));
			Assert.True(franchise(FranchiseType.FireworkFoundry).IsPurchased);
			Assert.True(Main.IsSavingEnabled);

			using GameHarness game = first.restart();
			// The resumed second session keeps saving on, the foundry's level and the house tap
			// count.
			Assert.Equal(2, Main.Session);
			Assert.True(Main.IsSavingEnabled);
			Assert.Equal(1, franchise(FranchiseType.FireworkFoundry).Level);
			Assert.Equal(TutorialHouseTap00.TAPS_REQUIRED, Statistics.get_num_taps_house());
		}
	}
}
