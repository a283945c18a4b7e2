/*
 * Exercises lucky events by seeding the save and Unity's random state before waiting for
 * PopupLuckyEvent and pressing its accept, dismiss, watch or premium buttons. start_with_event
 * writes an early next-event time into the save so an event is due on load, then searches for a
 * random seed whose first Range draw over TYPES gives the wanted type; this holds only while TYPES
 * keeps the definition order. The tests then check payouts, multipliers, expiry timers and
 * doubling types through LuckyEventManager and PlayerResourceManager, mostly by comparing amounts
 * read before and after a click.
 */
using Xunit;

namespace Tests
{
	/// <summary>
	/// Lucky events: offered on their timer, accepted or declined, paying a lump sum or running a
	/// timed effect, doubled for a video or premium currency.
	/// </summary>
	public class LuckyEventTests
	{
		/// <summary>
		/// Written in before_start, so the game loads with an event already due and, when asked,
		/// the video doubling still cooling down.
		/// </summary>
		private const string SAVE_KEY_TIME_NEXT_EVENT = "LuckyEventManager::TimeNextEvent";
		private const string SAVE_KEY_TIME_INCENT_AVAILABLE = "LuckyEventManager::TimeIncentAvailable";

		/// <summary>
		/// The order of the definitions in Prefabs/LuckyEventManager.json.
		/// </summary>
		private static readonly LuckyEventType[] TYPES =
		{
			LuckyEventType.CurrencySoft, LuckyEventType.CurrencyPremium, LuckyEventType.TokenProfitBoost,
			LuckyEventType.MaturationIncome, LuckyEventType.TapIncome,
		};

		/// <summary>
		/// Starts with an event already due (it fell due while the game was closed) and runs until the
		/// map is free and the event of this type is offered (for premium currency while the video
		/// is on its cooldown).
		/// </summary>
		private static GameHarness start_with_event(LuckyEventType lucky_event_type, bool is_incent_cooling_down = false)
		{
			GameHarness game = GameHarness.start(tutorials_done: true, before_start: () =>
			{
				// An early time of 1 lies long in the past, so the event counts as due when the
				// game loads.
				SaveSystem.set_double(SAVE_KEY_TIME_NEXT_EVENT, 1d);
				// Moves video availability far into the future, so the offered doubling falls back
				// to premium currency.
				if (is_incent_cooling_down) { SaveSystem.set_double(SAVE_KEY_TIME_INCENT_AVAILABLE, 1e12); }
			});
			Assert.True(game.IsPlayable, string.Join("\n", game.Errors));

			// Tries seeds from 1 upward until the first Range(0, TYPES.Length) draw picks the
			// wanted type, then reinitialises with that seed because the search used up the draw.
			// For example, if seed 1 draws index 2 and TokenProfitBoost is wanted, seed 1 is reset
			// and kept.
			int seed = 0;
			do { UnityEngine.Random.InitState(++seed); }
			while (TYPES[UnityEngine.Random.Range(0, TYPES.Length)] != lucky_event_type);
			UnityEngine.Random.InitState(seed);

			BoostTests.settle(game);
			// The condition is false on any step where decline_offer returns true, so the wait
			// only ends on a step where it returned false while PopupLuckyEvent is active.
			Assert.True(game.run_until(() => !game.decline_offer() && PopupManager.is_active<PopupLuckyEvent>(), 10f), game.ui());
			Assert.Equal(lucky_event_type, LuckyEventManager.PendingLuckyEventType);
			return game;
		}

		private static double amount(PlayerResourceType player_resource_type)
		{
			return PlayerResourceManager.get_amount(player_resource_type);
		}

		[Fact]
		public void an_event_appears_on_its_timer_and_pays_when_accepted()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true);
			BoostTests.settle(game);
			// Without a seeded save the first event has to come by its own timer within 310
			// seconds, so it is not flagged as triggered from cache.
			Assert.True(game.run_until(() => !game.decline_offer() && PopupManager.is_active<PopupLuckyEvent>(), 310f), game.ui());
			Assert.False(LuckyEventManager.IsTriggeredFromCache);
			LuckyEvent lucky_event = LuckyEventManager.PendingLuckyEvent;
			// Read before accepting so the payout can be checked as an exact delta on its own
			// resource.
			PlayerResourceDelta lump_sum = LuckyEventManager.get_lump_sum(lucky_event);
			double before = amount(lump_sum.PlayerResourceType);

			Assert.True(game.click("on_accept_click"));
			Assert.Null(LuckyEventManager.PendingLuckyEvent);
			Assert.False(PopupManager.is_active<PopupLuckyEvent>());
			// Accepting counts as one collected event for the Earth lineage.
			Assert.Equal(1, Statistics.get_num_lucky_events_collected(LineageType.Earth));
			Assert.Equal(before + lump_sum.Amount, amount(lump_sum.PlayerResourceType));
			Assert.Empty(game.Errors);
		}

		[Fact]
		public void an_event_due_while_closed_comes_at_the_start_and_a_timed_one_runs_its_time()
		{
			using GameHarness game = start_with_event(LuckyEventType.MaturationIncome);
			Assert.True(LuckyEventManager.IsTriggeredFromCache);
			LuckyEventTimedEffect completed = null;
			// Captures the timed effect passed when the event completes; it stays null if
			// completion never fires.
			LuckyEventManager.on_lucky_event_complete_event += x => completed = x;

			Assert.True(game.click("on_accept_click"));
			Assert.Equal(LuckyEventType.MaturationIncome, LuckyEventManager.CurrentLuckyEventType);
			// While MaturationIncome runs, only its own multiplier is 2, and TapIncome stays at 1.
			Assert.Equal(2d, LuckyEventManager.get_multiplier(LuckyEventType.MaturationIncome));
			Assert.Equal(1d, LuckyEventManager.get_multiplier(LuckyEventType.TapIncome));
			// Buying the foundry gives income to double, so the total can be compared with the
			// income without timed bonus.
			Assert.True(game.click("FireworkFoundry/on_for_sale_click"));
			Assert.Equal(2d * BuildingManager.get_income_per_second_no_timed_bonus(LineageType.Earth), BuildingManager.IncomePerSecond);

			// After 31 seconds the effect has completed, no event is current, and the next one is
			// 590–600 seconds away.
			game.run(31f);
			Assert.NotNull(completed);
			Assert.Equal(LuckyEventType.Invalid, LuckyEventManager.CurrentLuckyEventType);
			Assert.InRange(LuckyEventManager.SecondsUntilNextEvent, 590d, 600d);
		}

		[Fact]
		public void a_tap_income_event_multiplies_what_a_tap_on_the_house_pays()
		{
			using GameHarness game = start_with_event(LuckyEventType.TapIncome);
			Assert.True(game.click("on_accept_click"));
			BuildingHouse.TapInfo tap = null;
			BuildingHouse.on_house_tap_event += x => tap = x;
			// Taps until a tap is not critical, so the amount compares to exactly twice the house
			// income; tap is overwritten by the handler on each click.
			do { Assert.True(game.click("DustValley/on_click")); }
			while (tap.IsCritical);
			Assert.Equal(2d * BuildingManager.get_house(KingdomType.DustValley).Income, tap.Amount);
		}

		[Fact]
		public void a_declined_or_unanswered_event_expires_and_the_next_waits_a_longer_cooldown()
		{
			using GameHarness game = start_with_event(LuckyEventType.CurrencyPremium);
			int expired = 0;
			LuckyEventManager.on_lucky_event_expired_event += x => ++expired;
			double premium = amount(PlayerResourceType.CurrencyPremium);

			// Dismissing fires the expired handler once, clears the pending event, pays nothing
			// and schedules the next event 590–600 seconds out.
			Assert.True(game.click("on_dismiss_click"));
			Assert.Equal(1, expired);
			Assert.Null(LuckyEventManager.PendingLuckyEvent);
			Assert.Equal(premium, amount(PlayerResourceType.CurrencyPremium));
			Assert.InRange(LuckyEventManager.SecondsUntilNextEvent, 590d, 600d);

			// The next event is left unanswered; 61 more seconds make it expire by itself, and the
			// following cooldown lengthens to 890–900 seconds.
			Assert.True(game.run_until(() => !game.decline_offer() && PopupManager.is_active<PopupLuckyEvent>(), 610f));
			game.run(61f);
			Assert.Equal(2, expired);
			Assert.False(PopupManager.is_active<PopupLuckyEvent>());
			Assert.InRange(LuckyEventManager.SecondsUntilNextEvent, 890d, 900d);
		}

		[Fact]
		public void a_video_doubles_the_event_and_the_next_offers_premium_doubling()
		{
			using GameHarness game = start_with_event(LuckyEventType.CurrencyPremium);
			// With no video cooldown saved, the offer doubles by video.
			Assert.Equal(LuckyEventDoubling.IncentVideo, LuckyEventManager.PendingLuckyEvent.DoublingType);
			double premium = amount(PlayerResourceType.CurrencyPremium);

			Assert.True(game.click("on_watch_click"));
			game.frames(5);
			Assert.Null(LuckyEventManager.PendingLuckyEvent);
			// The doubled payout adds 10 premium currency, and watching starts a 590–600 second
			// video cooldown.
			Assert.Equal(premium + 10d, amount(PlayerResourceType.CurrencyPremium));
			Assert.InRange(LuckyEventManager.IncentCooldown, 590d, 600d);

			// While the video cools down, the next event offers premium doubling instead.
			Assert.True(game.run_until(() => !game.decline_offer() && PopupManager.is_active<PopupLuckyEvent>(), 610f));
			Assert.False(LuckyEventManager.IsIncentAvailable);
			Assert.Equal(LuckyEventDoubling.CurrencyPremium, LuckyEventManager.PendingLuckyEvent.DoublingType);
		}

		[Fact]
		public void premium_currency_doubles_the_event_only_when_paid()
		{
			using GameHarness game = start_with_event(LuckyEventType.TokenProfitBoost, true);
			PlayerResourceManager.remove_all(PlayerResourceType.CurrencyPremium, PlayerResourceSource.Debug);

			// With no premium currency the click opens PopupNotEnoughCurrency and leaves the event
			// pending.
			Assert.True(game.click("on_currency_premium_click"));
			game.frames(2);
			Assert.True(PopupManager.is_active<PopupNotEnoughCurrency>(), game.ui());
			Assert.NotNull(LuckyEventManager.PendingLuckyEvent);

			PopupManager.get<PopupNotEnoughCurrency>().dismiss();
			// Of the 15 added, 10 are charged, leaving 5, and the doubled boost pays 2 tokens.
			PlayerResourceManager.add_amount(PlayerResourceType.CurrencyPremium, 15d, PlayerResourceSource.Debug);
			Assert.True(game.click("on_currency_premium_click"));
			Assert.Equal(5d, amount(PlayerResourceType.CurrencyPremium));
			Assert.Equal(2d, amount(PlayerResourceType.TokenProfitBoost));
		}
	}
}
