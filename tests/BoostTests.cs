/*
 * Each test starts a game past its tutorials and closes the queued popups with settle. It then
 * buys or extends a profit boost or gem boost through the HUD popups or their handlers. The effect
 * is read back as DustValley's income per second, compared with the income measured before the
 * purchase, and as the counts and timers the boost managers keep for the Earth lineage. Debug
 * setters cut a boost's remaining time so frames or run can carry it to its end. restart checks
 * what survives a reload of the saved game.
 */
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Profit boost and gem boost: bought from their popups on the HUD, raising the income the
	/// buildings earn for their time.
	/// </summary>
	public class BoostTests
	{
		/// <summary>
		/// Profit boost counts and timers are kept per lineage; the tests read them for Earth.
		/// </summary>
		private const LineageType EARTH = LineageType.Earth;

		private static double income()
		{
			return BuildingManager.get_income_per_second(KingdomType.DustValley);
		}

		private static double amount(PlayerResourceType player_resource_type)
		{
			return PlayerResourceManager.get_amount(player_resource_type);
		}

		/// <summary>
		/// Closes the popups the start queues (daily gift, festival, ...) until the map is free; a
		/// lucky event offered meanwhile is left showing.
		/// </summary>
		internal static void settle(GameHarness game)
		{
			// At most 20 rounds of half a second, so settling stops after 10 seconds of game time
			// even if popups keep coming.
			for (int i = 0; i < 20; i++)
			{
				game.run(0.5f);
				PopupBase popup = PopupManager.get_active();
				if (popup == null || popup is PopupLuckyEvent)
					return;
				popup.dismiss();
			}
		}

		private static GameHarness start()
		{
			GameHarness game = GameHarness.start(tutorials_done: true);
			// On failure, the message lists the errors the harness collected during start.
			Assert.True(game.IsPlayable, string.Join("\n", game.Errors));
			settle(game);
			return game;
		}

		private static void open_profit_boost(GameHarness game)
		{
			// The UI dump is the failure message, showing what was on screen when the click or
			// popup check failed.
			Assert.True(game.click("on_profit_boost_click"), game.ui());
			game.frames(2);
			Assert.True(PopupManager.is_active<PopupProfitBoost>(), game.ui());
		}

		/// <summary>
		/// What the popup's purchase button calls. The popup hides that button while it offers its
		/// video (the A/B default; the variable that turns the video off shows it).
		/// </summary>
		private static void purchase()
		{
			// Calling the handler directly buys even while the button is hidden, and nothing
			// checks that a click landed.
			PopupManager.get<PopupProfitBoost>().on_purchase_click();
		}

		[Fact]
		public void profit_boost_doubles_income_until_it_ends()
		{
			using GameHarness game = start();
			double premium = amount(PlayerResourceType.CurrencyPremium);
			double base_income = income();
			int expired = 0;
			ProfitBoostManager.on_profit_boost_expired_event += x => ++expired;

			open_profit_boost(game);
			purchase();

			// One purchase costs 20 premium and runs four hours, 14400 seconds. The range allows
			// up to ten seconds of game time already spent.
			Assert.Equal(premium - 20d, amount(PlayerResourceType.CurrencyPremium));
			Assert.InRange(ProfitBoostManager.get_seconds_remaining(EARTH), 14390d, 14400d);
			Assert.Equal(1, ProfitBoostManager.get_num_purchases_made(EARTH));
			// Compared to 6 decimal places, since income is a double derived from the buildings.
			Assert.Equal(2d * base_income, income(), 6);

			// Setting the timer to 0 and running five frames lets the manager see the end, raise
			// the expiry event once and drop income back.
			ProfitBoostManager.debug_set_seconds_remaining(EARTH, 0d);
			game.frames(5);
			Assert.Equal(1, expired);
			Assert.Equal(base_income, income(), 6);
			Assert.Empty(game.Errors);
		}

		[Fact]
		public void profit_boost_token_is_spent_before_premium_and_counted_as_a_token()
		{
			using GameHarness game = start();
			double premium = amount(PlayerResourceType.CurrencyPremium);
			PlayerResourceManager.add_amount(PlayerResourceType.TokenProfitBoost, 1d, PlayerResourceSource.Debug);

			open_profit_boost(game);
			Assert.True(game.click("on_purchase_click"));

			// With a token held, the purchase takes the token and no premium currency. It counts
			// neither as a video nor against the videos left.
			Assert.Equal(0d, amount(PlayerResourceType.TokenProfitBoost));
			Assert.Equal(premium, amount(PlayerResourceType.CurrencyPremium));
			Assert.Equal(1, ProfitBoostManager.get_num_tokens_used(EARTH));
			Assert.Equal(0, ProfitBoostManager.get_num_videos_watched(EARTH));
			Assert.Equal(ABVariables.PROFIT_BOOST_MAX_VIDEOS.Value, ProfitBoostManager.get_num_videos_remaining(EARTH));
		}

		[Fact]
		public void profit_boost_videos_are_counted_as_videos_and_the_popup_refuses_a_fourth_the_same_day()
		{
			using GameHarness game = start();
			double premium = amount(PlayerResourceType.CurrencyPremium);
			open_profit_boost(game);

			for (int i = 1; i <= 3; i++)
			{
				Assert.True(game.click("on_watch_video_click"));
				game.run(2f);
				// Each video adds four hours. After video i the timer lies between i times 14400
				// less ten seconds and i times 14400. The label shows 4*i-1 hours, 59 minutes and
				// fifty-odd seconds, such as 03:59:5 after the first and 11:59:5 after the third.
				Assert.InRange(ProfitBoostManager.get_seconds_remaining(EARTH), i * 14400d - 10d, i * 14400d);
				Assert.Contains($"label m_label_timer: {4 * i - 1:00}:59:5", game.ui());
				Assert.Equal(i, ProfitBoostManager.get_num_videos_watched(EARTH));
			}
			// After the third video the button is shown as unavailable, yet its handler can still
			// be clicked.
			Assert.Contains("button m_button_video (unavailable)", game.ui());

			Assert.True(game.click("on_watch_video_click"));
			game.run(2f);
			// The fourth click changes nothing: still three videos, the timer near three times
			// 14400, and no premium spent.
			Assert.Equal(3, ProfitBoostManager.get_num_videos_watched(EARTH));
			Assert.InRange(ProfitBoostManager.get_seconds_remaining(EARTH), 43190d, 43200d);
			Assert.Equal(premium, amount(PlayerResourceType.CurrencyPremium));
		}

		[Fact]
		public void profit_boost_extends_by_four_hours_within_the_daily_limits()
		{
			using GameHarness game = start();
			// Extra premium currency so the repeated purchases are not stopped by their cost.
			PlayerResourceManager.add_amount(PlayerResourceType.CurrencyPremium, 100d, PlayerResourceSource.Debug);
			open_profit_boost(game);

			purchase();
			purchase();
			// The second purchase extends the running boost to eight hours and counts as the first
			// addition, so one addition fewer remains.
			Assert.InRange(ProfitBoostManager.get_seconds_remaining(EARTH), 28790d, 28800d);
			Assert.Equal(1, ProfitBoostManager.get_num_additions_done(EARTH));
			Assert.Equal(ABVariables.PROFIT_BOOST_MAX_ADDITIONS.Value - 1, ProfitBoostManager.get_num_additions_remaining(EARTH));

			purchase();
			// After three purchases none remain for the day, and the popup's purchase button is no
			// longer available.
			Assert.Equal(0, ProfitBoostManager.get_num_purchases_remaining(EARTH));
			Assert.False(PopupManager.get<PopupProfitBoost>().transform.Find("m_button_purchase").GetComponent<UIButton>().IsAvailable);
		}

		[Fact]
		public void profit_boost_with_no_premium_currency_offers_more_and_buys_nothing()
		{
			using GameHarness game = start();
			PlayerResourceManager.remove_all(PlayerResourceType.CurrencyPremium, PlayerResourceSource.Debug);
			open_profit_boost(game);

			// With no premium currency, the purchase opens the not-enough-currency popup and
			// starts no boost.
			purchase();
			game.frames(2);
			Assert.True(PopupManager.is_active<PopupNotEnoughCurrency>(), game.ui());
			Assert.Equal(0d, ProfitBoostManager.get_seconds_remaining(EARTH));
			Assert.Equal(0, ProfitBoostManager.get_num_purchases_made(EARTH));
		}

		[Fact]
		public void profit_boost_bonus_tier_gives_its_multiplier_once_then_expires()
		{
			using GameHarness game = start();
			double base_income = income();
			ProfitBoostManager.debug_start_bonus(0d);
			game.frames(3);

			// The first bonus a player gets is the forced Bronze tier, five times the income.
			Assert.Equal(TierType.Bronze, ProfitBoostManager.ProfitBoostBonus.TierType);
			Assert.Equal(ProfitBoostBonus.State.Available, ProfitBoostManager.get_bonus_state(EARTH));
			open_profit_boost(game);
			purchase();
			Assert.Equal(ProfitBoostBonus.State.Active, ProfitBoostManager.get_bonus_state(EARTH));
			// The bonus purchase gives five times the income and leaves no additions to extend it.
			Assert.Equal(5d * base_income, income(), 6);
			Assert.Equal(0, ProfitBoostManager.get_num_additions_remaining(EARTH));

			ProfitBoostManager.debug_set_seconds_remaining(EARTH, 0d);
			game.frames(5);
			// Once the bonus expires, the multiplier reads 2, the regular profit boost's.
			Assert.Equal(ProfitBoostBonus.State.Expired, ProfitBoostManager.get_bonus_state(EARTH));
			Assert.Equal(2d, ProfitBoostManager.get_multiplier(EARTH));
		}

		[Fact]
		public void a_running_profit_boost_keeps_its_multiplier_while_a_bonus_waits_unclaimed()
		{
			using GameHarness game = start();
			Assert.True(game.click("FireworkFoundry/on_for_sale_click"));
			double base_income = income();
			open_profit_boost(game);
			purchase();

			ProfitBoostManager.debug_start_bonus(0d);
			game.frames(3);
			// A bonus offered while a boost runs leaves the running multiplier alone until it is
			// claimed, so income stays double.
			Assert.Equal(ProfitBoostBonus.State.Available, ProfitBoostManager.get_bonus_state(EARTH));
			Assert.Equal(2d * base_income, income(), 6);
		}

		[Fact]
		public void profit_boost_runs_on_after_a_restart()
		{
			using GameHarness first = start();
			open_profit_boost(first);
			purchase();

			using GameHarness game = first.restart(tutorials_done: true);
			Assert.True(game.IsPlayable, string.Join("\n", game.Errors));
			// The boost timer kept running across the restart, hence the wider range of 14000 to
			// 14400 seconds. The buildings' timed coefficient is still 2.
			Assert.InRange(ProfitBoostManager.get_seconds_remaining(EARTH), 14000d, 14400d);
			Assert.Equal(2d, BuildingManager.get_timed_coefficient(EARTH));
		}

		[Fact]
		public void gem_boost_multiplies_income_refills_a_tier_up_and_ends()
		{
			using GameHarness game = start();
			PlayerResourceManager.add_amount(PlayerResourceType.CurrencyPremium, 200d, PlayerResourceSource.Debug);
			double premium = amount(PlayerResourceType.CurrencyPremium);
			double base_income = income();
			bool? changed = null;
			// changed holds the value of the latest event: null until the boost first changes,
			// then false once it stops.
			GemBoostManager.on_gem_boost_changed_event += x => changed = x;

			Assert.True(game.click("on_gem_boost_click"), game.ui());
			game.frames(2);
			Assert.True(PopupManager.is_active<PopupGemBoost>(), game.ui());
			Assert.True(game.click("on_activate_click"));
			// The first activation costs 50 premium, doubles income and runs an hour, 3600
			// seconds.
			Assert.Equal(premium - 50d, amount(PlayerResourceType.CurrencyPremium));
			Assert.Equal(2d * base_income, income(), 6);
			Assert.InRange(GemBoostManager.Instance.SecondsRemaining, 3590d, 3600d);
			Assert.True(changed);

			// A refill waits until a tenth of the boost has run, then plays its refill.
			GemBoostManager.Instance.debug_set_seconds_remaining(3000f);
			game.run(2f);
			Assert.True(game.click("on_activate_click"));
			// The refill costs 100 more, 150 in total, and raises income to three times its base.
			Assert.Equal(premium - 150d, amount(PlayerResourceType.CurrencyPremium));
			Assert.Equal(3d * base_income, income(), 6);

			game.run(2f);
			GemBoostManager.Instance.debug_set_seconds_remaining(0f);
			// At zero seconds left, the next second of game time ends the boost: the event reports
			// false and income returns to its base.
			game.run(1f);
			Assert.False(changed);
			Assert.Equal(base_income, income(), 6);

			// After the boost has ended, the next one starts again from the first tier.
			Assert.True(game.click("on_activate_click"));
			// Starting again costs 50, for 200 in total, with a coefficient of 2 and the next step
			// priced at 100.
			Assert.Equal(premium - 200d, amount(PlayerResourceType.CurrencyPremium));
			Assert.Equal(2d, GemBoostManager.Instance.IncomeCoefficientCurrent);
			Assert.Equal(100d, GemBoostManager.Instance.ActivateCost);
			Assert.Empty(game.Errors);
		}

		[Fact]
		public void a_gem_boost_that_ran_out_while_closed_starts_again_from_the_first_tier()
		{
			using GameHarness first = start();
			PlayerResourceManager.add_amount(PlayerResourceType.CurrencyPremium, 200d, PlayerResourceSource.Debug);
			// Two activations made directly, without the popup, leave the boost on its second tier
			// at three times.
			GemBoostManager.Instance.activate_boost();
			GemBoostManager.Instance.activate_boost();
			Assert.Equal(3d, GemBoostManager.Instance.IncomeCoefficientCurrent);

			using GameHarness game = first.restart(tutorials_done: true, before_start: () =>
				SaveSystem.set_double("GemBoostManager::IncomeMultiplierEffect::TimeEnd", SaveSystem.get_double("GemBoostManager::IncomeMultiplierEffect::TimeBegin")));
			settle(game);
			double premium = amount(PlayerResourceType.CurrencyPremium);
			Assert.True(game.click("on_gem_boost_click"), game.ui());
			game.frames(2);
			Assert.True(game.click("on_activate_click"));
			// The next activation costs the first tier's 50 and gives 2, rather than continuing
			// from 3.
			Assert.Equal(premium - 50d, amount(PlayerResourceType.CurrencyPremium));
			Assert.Equal(2d, GemBoostManager.Instance.IncomeCoefficientCurrent);
		}

		[Fact]
		public void gem_boost_without_enough_premium_currency_opens_the_premium_offer()
		{
			using GameHarness game = start();
			PlayerResourceManager.remove_all(PlayerResourceType.CurrencyPremium, PlayerResourceSource.Debug);

			Assert.True(game.click("on_gem_boost_click"));
			game.frames(2);
			Assert.True(game.click("on_activate_click"));
			game.frames(2);
			// Without enough premium currency, activation opens the premium offer and no boost
			// time starts.
			Assert.True(PopupManager.is_active<PopupCurrencyPremium>(), game.ui());
			Assert.Equal(0d, GemBoostManager.Instance.SecondsRemaining);
		}
	}
}
