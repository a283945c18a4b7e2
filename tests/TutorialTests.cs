/*
 * Plays the tutorial chains in a started game where only the tutorials under test are left undone.
 * The start helper skips every other tutorial type by reflection before the game loads, logs each
 * tutorial as it shows, and closes the start's popups. Tests mostly advance with wait_for, which
 * runs the game while declining lucky events and offers, and with click, which gives the UI two
 * frames after each click, and check each step with TutorialManager.is_active and is_complete. The
 * why helper builds the failure message from the shown tutorials, the errors and the screen.
 */
using System;
using System.Linq;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The tutorial chains: each registers, shows over its target when the game is free, is
	/// dismissed by what it asks for, and is saved as done.
	/// </summary>
	public class TutorialTests
	{
		private const PlayerResourceType SOFT = PlayerResourceType.CurrencySoftA;

		private static void add(PlayerResourceType type, double value) { PlayerResourceManager.add_amount(type, value, PlayerResourceSource.Debug); }

		/// <summary>
		/// A started game where every tutorial but those whose names start with one of the prefixes
		/// is saved as done, with the popups of the start closed.
		/// </summary>
		private static GameHarness start(Action before_start, params string[] prefixes)
		{
			GameHarness game = GameHarness.start(before_start: () =>
			{
				// Every concrete TutorialBase subclass in the game's assembly is visited, so a new
				// tutorial type is skipped by default without being named here.
				foreach (Type type in typeof(TutorialBase).Assembly.GetTypes())
				{
					if (type.IsAbstract || !typeof(TutorialBase).IsAssignableFrom(type)) { continue; }
					// Matching is by name prefix: "TutorialPrestige0" keeps TutorialPrestige00 to
					// 09 pending and "TutorialPrestige1" adds 10 to 12, while
					// TutorialPrestigeReminder matches neither.
					if (prefixes.Any(x => type.Name.StartsWith(x))) { continue; }
					// skip is generic and the type is only known at run time, so it is found by
					// name and closed over the type with MakeGenericMethod; the two nulls are the
					// static target and the empty argument list.
					typeof(TutorialManager).GetMethod("skip").MakeGenericMethod(type).Invoke(null, null);
				}
				// The caller's action runs after the skips, so it can change saved state the skips
				// wrote.
				if (before_start != null) { before_start(); }
			});
			// Added after the start, so only tutorials shown from here on are logged; why and the
			// no-show check read these lines.
			TutorialBase.on_tutorial_show_event += x => UnityEngine.Debug.Log("Tutorial shown: " + x.GetType().Name);
			close_popups(game);
			return game;
		}

		private static void close_popups(GameHarness game)
		{
			// Runs at least 4 rounds, 2 seconds, even with nothing showing, so popups the start
			// queues late are caught, then keeps going while any popup is active, at most 20
			// rounds or 10 seconds.
			for (int i = 0; i < 20 && (i < 4 || PopupManager.is_any_active()); ++i)
			{
				game.run(0.5f);
				if (PopupManager.get_active() != null) { PopupManager.get_active().dismiss(); }
			}
		}

		/// <summary>
		/// Runs until T shows (at most the time the tutorial cooldown takes and some); the lucky
		/// events and offers that come meanwhile are declined.
		/// </summary>
		private static bool wait_for<T>(GameHarness game) where T : TutorialBase
		{
			return game.run_until(() =>
			{
				// Checked on every poll of run_until, so lucky events and offers are turned away
				// as soon as they come; the wait gives up after 100 seconds.
				if (PopupManager.is_active<PopupLuckyEvent>()) { PopupManager.get<PopupLuckyEvent>().dismiss(); }
				game.decline_offer();
				return TutorialManager.is_active<T>();
			}, 100f);
		}

		/// <summary>
		/// What a failed check shows: the tutorials shown so far, the errors and the screen.
		/// </summary>
		private static string why(GameHarness game)
		{
			// Keeps only the log lines of shown tutorials or errors, in log order, then appends
			// the screen dump.
			return string.Join("\n", game.Log.Where(x => x.StartsWith("Tutorial shown") || game.Errors.Contains(x))) + "\n" + game.ui();
		}

		private static bool click(GameHarness game, string name)
		{
			// Two frames after the click let the tutorial step react before the caller checks it.
			bool clicked = game.click(name);
			game.frames(2);
			return clicked;
		}

		/// <summary>
		/// Leaves the house tap, franchise and daily gift tutorials to play in order; saving stays
		/// off until the franchise step is done, and after a restart no tutorial is active after 90
		/// seconds.
		/// </summary>
		[Fact]
		public void a_new_player_is_led_through_the_first_session_and_not_again_on_the_next_start()
		{
			using GameHarness game = start(null, "TutorialHouseTap", "TutorialFranchise", "TutorialDailyGift");
			Assert.False(Main.IsSavingEnabled);

			Assert.True(wait_for<TutorialHouseTap00>(game), why(game));
			Assert.True(click(game, "TutorialHouseTap00/on_dismiss_click"));
			// The chain's next step shows before the map-button tutorials that follow any dismissal.
			Assert.True(TutorialManager.is_active<TutorialHouseTap01>(), why(game));
			Assert.Equal("DustValley", TutorialManager.FocusMapSocket.name);
			// All taps are clicked in a row with no frames between, and the house tap count must
			// then equal TAPS_REQUIRED.
			for (int i = 0; i < TutorialHouseTap00.TAPS_REQUIRED; ++i) { Assert.True(game.click("TutorialHouseTap01/on_socket_click")); }
			game.frames(2);
			Assert.Equal(TutorialHouseTap00.TAPS_REQUIRED, Statistics.get_num_taps_house());
			Assert.True(TutorialManager.is_complete<TutorialHouseTap01>());

			// The daily gift button's tutorial takes the free moment; the franchise waits its cooldown.
			Assert.True(TutorialManager.is_active<TutorialDailyGift>(), why(game));
			Assert.True(click(game, "TutorialDailyGift/on_dismiss_click"));
			Assert.True(wait_for<TutorialFranchise03>(game), why(game));
			Assert.True(click(game, "TutorialFranchise03/on_socket_click"));
			Assert.True(BuildingManager.get_franchise(FranchiseType.FireworkFoundry).IsPurchased);
			Assert.True(TutorialManager.is_complete<TutorialFranchise03>());
			Assert.True(Main.IsSavingEnabled);

			using GameHarness again = game.restart();
			again.run(90f);
			Assert.Null(TutorialManager.debug_get_active());
			Assert.True(TutorialManager.is_complete<TutorialHouseTap00>());
			Assert.True(Main.IsSavingEnabled);
			Assert.Empty(again.Errors);
		}

		/// <summary>
		/// Only the daily gift button shows on the map at first; with the menu open no tutorial
		/// shows even after a popup closes, and raising the saved franchise tier shows the starter
		/// pack and offer wall buttons along with the starter pack tutorial.
		/// </summary>
		[Fact]
		public void the_map_buttons_show_by_their_rules_and_their_tutorials_wait_for_them()
		{
			using GameHarness game = start(null, "TutorialStarterPack", "TutorialTapjoy");
			ScreenMap map = ScreenManager.get<ScreenMap>();
			Assert.True(map.TransformDailyGift.gameObject.activeSelf);
			Assert.False(map.TransformStarterPack.gameObject.activeSelf);
			Assert.False(map.TransformTapjoy.gameObject.activeSelf);
			// A popup closed over the menu, with the map under it, leaves the tutorials waiting.
			Assert.True(click(game, "on_menu_click"));
			PopupManager.show<PopupGenericMessage>("A", "B");
			game.run(1f);
			PopupManager.dismiss_all();
			game.run(20f);
			Assert.Null(TutorialManager.debug_get_active());
			Assert.True(click(game, "ScreenMenu/on_dismiss_click"));
			// decline_offer returns true once it has declined an offer, so this waits up to 10
			// seconds for an offer to come and be turned away.
			Assert.True(game.run_until(() => game.decline_offer(), 10f));
			game.run(1f);

			// At level 5 the starter pack offer opens and the offer wall is offered.
			SaveSystem.set_int("Statistics::MaxFranchiseTier::Earth", 4);
			ProductManager.refresh();
			Assert.True(StarterPack.IsAvailable);
			Assert.True(wait_for<TutorialStarterPack>(game), why(game));
			Assert.True(map.TransformStarterPack.gameObject.activeSelf && map.TransformTapjoy.gameObject.activeSelf);
			Assert.Empty(game.Errors);
		}

		/// <summary>
		/// Follows the prestige chain from its menu step through the reset confirmation, the
		/// rebuild popup, the first perk and the new run's first tap, purchase and upgrades; each
		/// step is clicked on its own target and the next one checked at once or waited for.
		/// </summary>
		[Fact]
		public void the_first_prestige_chain_walks_from_the_menu_to_the_new_run()
		{
			using GameHarness game = start(null, "TutorialPrestige0", "TutorialPrestige1");
			make_prestige_due(game);
			Assert.True(TutorialPrestige00.AreRequirementsMet);

			Assert.True(wait_for<TutorialPrestige00>(game), why(game));
			Assert.True(click(game, "on_menu_click"));
			game.run(1f);
			Assert.True(TutorialManager.is_active<TutorialPrestige01>(), why(game));
			Assert.True(click(game, "ScreenMenu/on_prestige_click"));
			game.run(1f);
			Assert.True(TutorialManager.is_active<TutorialPrestige02>(), why(game));
			Assert.True(click(game, "ScreenPrestige/on_prestige_click"));
			game.run(0.5f);
			Assert.True(TutorialManager.is_active<TutorialPrestige03>(), why(game));
			// The reset button completes step 03 at once; the steps after it wait for the map to
			// come back.
			Assert.True(click(game, "m_button_reset"));
			Assert.True(TutorialManager.is_complete<TutorialPrestige03>());
			// The reset closes the menu left under the confirmation and scrolls the map back.
			Assert.True(game.run_until(() => !UIManager.IsWaitingForMap && UIManager.HUDBottom.IsShowing, 10f), why(game));
			Assert.False(ScreenManager.is_on_stack<ScreenMenu>());
			Assert.True(game.run_until(() => PopupManager.is_active<PopupRebuild>(), 10f));
			Assert.True(TutorialManager.is_active<TutorialPrestige04>(), why(game));
			Assert.True(click(game, "PopupRebuild/on_decline_click"));
			Assert.True(TutorialManager.is_complete<TutorialPrestige04>());

			// The prestige screen shows the currency earned, then the first perk is bought.
			Assert.True(wait_for<TutorialPrestige05>(game), why(game));
			Assert.Contains("boosted by", game.ui());
			Assert.True(click(game, "TutorialPrestige05/on_dismiss_click"));
			Assert.True(TutorialManager.is_active<TutorialPrestige06>(), why(game));
			Assert.True(click(game, "EarthIncome01/on_click"));
			Assert.True(PerkManager.get_perks(LineageType.Earth).Find(x => x.UniqueID == "EarthIncome01").IsActive);

			// Back to the map, where the new run starts with a tap, then a purchase and upgrades.
			Assert.True(TutorialManager.is_active<TutorialPrestige07>(), why(game));
			game.run(5f);
			Assert.True(click(game, "ScreenPrestige/on_dismiss_click"));
			Assert.True(TutorialManager.is_complete<TutorialPrestige07>());
			Assert.True(wait_for<TutorialPrestige08>(game), why(game));
			Assert.True(click(game, "TutorialPrestige08/on_socket_click"));
			Assert.Equal(1, Statistics.get_num_taps_house(LineageType.Earth));
			Assert.True(wait_for<TutorialPrestige09>(game), why(game));
			Assert.True(click(game, "TutorialPrestige09/on_socket_click"));
			Assert.True(BuildingManager.get_franchise(FranchiseType.FireworkFoundry).IsPurchased);
			add(SOFT, 100);
			Assert.True(wait_for<TutorialPrestige10>(game), why(game));
			Assert.True(click(game, "TutorialPrestige10/on_socket_click"));
			Assert.Equal(2, BuildingManager.get_franchise(FranchiseType.FireworkFoundry).Level);
			Assert.True(wait_for<TutorialPrestige11>(game), why(game));
			Assert.True(click(game, "TutorialPrestige11/on_socket_click"));
			Assert.Equal(2, BuildingManager.get_house(KingdomType.DustValley).Level);
			Assert.True(TutorialManager.is_active<TutorialPrestige12>(), why(game));
			// The expected text is built with StringDefinitions.build_percent from the current
			// prestige income bonus, so it must match the game's own formatting.
			Assert.Contains("boosted by " + StringDefinitions.build_percent(PlayerManager.get_prestige_income_bonus(LineageType.Earth)), game.ui());
			Assert.True(click(game, "TutorialPrestige12/on_dismiss_click"));
			Assert.True(TutorialManager.is_complete<TutorialPrestige12>());
			Assert.Empty(game.Errors);
		}

		/// <summary>
		/// Buys the first franchise and adds 1 gold empire currency to open the feature; the chain
		/// then pays a gift of more than 100, and its upgrade step ends with the franchise at
		/// gilded level 9.
		/// </summary>
		[Fact]
		public void the_gold_empire_chain_leads_to_the_screen_gives_the_gilding_gift_and_points_at_the_franchise()
		{
			using GameHarness game = start(null, "TutorialGoldEmpire");
			game.click("FireworkFoundry/on_for_sale_click");
			add(PlayerResourceType.CurrencyGoldEmpire, 1);
			Assert.True(GoldEmpireManager.IsAvailable);

			Assert.True(wait_for<TutorialGoldEmpire00>(game), why(game));
			Assert.True(click(game, "on_menu_click"));
			game.run(1f);
			Assert.True(TutorialManager.is_active<TutorialGoldEmpire01>(), why(game));
			Assert.True(click(game, "ScreenMenu/on_gold_empire_click"));
			game.run(1f);
			Assert.True(TutorialManager.is_active<TutorialGoldEmpire02>(), game.ui());
			// The 1 added above is taken off, so gift holds only what the tutorial paid.
			double gift = PlayerResourceManager.get_amount(PlayerResourceType.CurrencyGoldEmpire) - 1;
			Assert.True(gift > 100);
			// {0:N0} formats with group separators and no decimals under the current culture, as
			// the tutorial's text is expected to show it.
			Assert.Contains(string.Format("Here is {0:N0} Gold", gift), game.ui());
			Assert.True(click(game, "TutorialGoldEmpire02/on_dismiss_click"));

			// The gift gilds the first franchise to its second tier.
			Assert.True(TutorialManager.is_active<TutorialGoldEmpire03>(), why(game));
			BuildingFranchise franchise = BuildingManager.get_franchise(FranchiseType.FireworkFoundry);
			// Clicks upgrade until the step ends, dismissing the popups each upgrade brings; the
			// cap of 10 stops the loop if the step never ends, and the step must end at level 9.
			while (TutorialManager.is_active<TutorialGoldEmpire03>() && franchise.GildedLevel < 10)
			{
				Assert.True(game.click("TutorialGoldEmpire03/on_upgrade_click"));
				PopupManager.dismiss_all();
				game.frames(2);
			}
			Assert.Equal(9, franchise.GildedLevel);
			Assert.True(TutorialManager.is_active<TutorialGoldEmpire04>(), why(game));
			Assert.True(click(game, "ScreenGoldEmpire/on_dismiss_click"));
			game.run(1f);
			Assert.True(TutorialManager.is_complete<TutorialGoldEmpire04>(), why(game));
			Assert.Null(TutorialManager.debug_get_active());
		}

		/// <summary>
		/// After 60 seconds the chain shows only once a screen is closed; its second step pays the
		/// first boost's cost and the activate step spends it again, leaving premium where it was.
		/// </summary>
		[Fact]
		public void the_gem_boost_chain_points_at_the_button_pays_the_first_boost_and_points_at_activate()
		{
			using GameHarness game = start(null, "TutorialGemBoost");
			game.run(60f);
			// A screen closed (or a popup, another tutorial) lets the chain try again.
			Assert.True(click(game, "on_menu_click"));
			game.run(1f);
			Assert.True(click(game, "ScreenMenu/on_dismiss_click"));
			Assert.True(TutorialManager.is_active<TutorialGemBoost00>(), why(game));
			Assert.True(click(game, "on_gem_boost_click"));
			Assert.True(TutorialManager.is_active<TutorialGemBoost01>(), why(game));
			double premium = PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium);
			Assert.True(click(game, "TutorialGemBoost01/on_button_click"));
			// Premium rises by exactly ActivateCost, e.g. 50 held and a cost of 30 give 80, which
			// the activation then takes back.
			Assert.Equal(premium + GemBoostManager.Instance.ActivateCost, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium));
			Assert.True(game.run_until(() => TutorialManager.is_active<TutorialGemBoost02>(), 5f));
			Assert.True(click(game, "on_activate_click"));
			Assert.Equal(1, Statistics.NumGemBoost);
			Assert.Equal(premium, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium));
			Assert.True(TutorialManager.is_complete<TutorialGemBoost02>());
		}

		/// <summary>
		/// The lucky event steps arrive with the first event: dismissing 00 brings 01 on the
		/// popup's accept button, and accepting completes it and counts one event collected on
		/// Earth.
		/// </summary>
		[Fact]
		public void the_lucky_event_message_comes_with_the_first_event_and_the_accept_button_follows()
		{
			// The event is due at once, and offers no video doubling.
			using GameHarness game = start(() =>
			{
				SaveSystem.set_double("LuckyEventManager::TimeNextEvent", 1);
				SaveSystem.set_double("LuckyEventManager::TimeIncentAvailable", 1e12);
			}, "TutorialLuckyEvent");
			Assert.True(game.run_until(() => PopupManager.is_active<PopupLuckyEvent>(), 30f));
			Assert.True(TutorialManager.is_active<TutorialLuckyEvent00>(), why(game));
			Assert.Contains("Lucky Events come by", game.ui());
			Assert.True(click(game, "TutorialLuckyEvent00/on_dismiss_click"));
			Assert.True(TutorialManager.is_active<TutorialLuckyEvent01>(), why(game));
			Assert.True(click(game, "PopupLuckyEvent/on_accept_click"));
			Assert.True(TutorialManager.is_complete<TutorialLuckyEvent01>());
			Assert.Equal(1, Statistics.get_num_lucky_events_collected(LineageType.Earth));
		}

		/// <summary>
		/// Without the far-off incent time the event offers a video doubling, so after step 00 is
		/// dismissed no step shows and 01 stays incomplete.
		/// </summary>
		[Fact]
		public void the_accept_step_waits_while_the_event_offers_a_video_doubling()
		{
			using GameHarness game = start(() => SaveSystem.set_double("LuckyEventManager::TimeNextEvent", 1), "TutorialLuckyEvent");
			Assert.True(game.run_until(() => PopupManager.is_active<PopupLuckyEvent>(), 30f));
			Assert.True(LuckyEventManager.IsIncentAvailable);
			Assert.True(click(game, "TutorialLuckyEvent00/on_dismiss_click"));
			Assert.Null(TutorialManager.debug_get_active());
			Assert.False(TutorialManager.is_complete<TutorialLuckyEvent01>());
		}

		[Fact]
		public void the_lineage_chain_points_at_fast_travel_then_at_the_new_lineage()
		{
			using GameHarness game = start(null, "TutorialLineage");
			// Resets Earth to SkyForceOne and adds 1e31 soft currency so the rocket can be bought,
			// which brings on the lineage chain.
			KingdomManager.reset_progression(LineageType.Earth, KingdomType.SkyForceOne);
			add(SOFT, 1e31);
			Assert.True(click(game, "RocketToSpace/on_for_sale_click"));
			game.run(2f);
			Assert.True(TutorialManager.is_active<TutorialLineage00>(), game.ui());
			Assert.True(click(game, "on_fast_travel_click"));
			Assert.True(TutorialManager.is_active<TutorialLineage01>(), why(game));
			// Once its delay passes, the tutorial holds the lineage button over the popup.
			game.run(1f);
			// The dump must show the Space button held under the tutorial's m_interaction,
			// indented as the dump nests it.
			Assert.Contains("tutorial TutorialLineage01\n  m_interaction:\n    button Space", game.ui());
			Assert.True(click(game, "Space"));
			game.run(1f);
			Assert.Equal(LineageType.Space, KingdomManager.ActiveLineage);
			Assert.True(TutorialManager.is_complete<TutorialLineage01>());
			Assert.Null(TutorialManager.debug_get_active());
		}

		/// <summary>
		/// Leaves the reward crate and IronSource tutorials pending and gives exactly the Bronze
		/// price in keys; opening the Bronze crate completes step 08 and counts that price as
		/// spent.
		/// </summary>
		[Fact]
		public void the_reward_crates_step_shows_on_the_first_visit_and_a_crate_opened_dismisses_it()
		{
			using GameHarness game = start(null, "TutorialRewardCrates", "TutorialIronSource");
			ProductRewardCrate crate = ProductManager.ProductsRewardCrate.First(x => x.TierType == TierType.Bronze);
			add(PlayerResourceType.CrateKey, crate.Price.Amount);
			ScreenManager.show<ScreenRewardCrates>(UIShowSource.ScreenMenuButtonRewardCrates);
			game.run(1f);
			Assert.True(TutorialManager.is_active<TutorialRewardCrates08>(), why(game));
			Assert.True(click(game, "WidgetProductRewardCrateBronze/on_purchase_click"));
			Assert.True(TutorialManager.is_complete<TutorialRewardCrates08>());
			Assert.Equal(crate.Price.Amount, Statistics.get_num_spent(PlayerResourceType.CrateKey));
		}

		/// <summary>
		/// Holds more soft currency than a prestige needs, after spending most of the most ever held,
		/// as the prestige tutorials require.
		/// </summary>
		private static void make_prestige_due(GameHarness game)
		{
			game.click("FireworkFoundry/on_for_sale_click");
			add(SOFT, 4e12);
			// With nothing held before, this leaves 1e12 after a peak of 4e12.
			PlayerResourceManager.remove_amount(new PlayerResourceDelta(SOFT, 3e12), PlayerResourceSource.Debug);
		}

		/// <summary>
		/// Step 00 waits through 80 seconds while the profit boost popup stays open and shows
		/// within 2 seconds of its dismissal; after the house tap chain, 55 seconds pass with no
		/// tutorial before the franchise step shows.
		/// </summary>
		[Fact]
		public void tutorials_wait_while_a_popup_shows_and_for_the_cooldown_after_the_last_one()
		{
			using GameHarness game = start(null, "TutorialHouseTap", "TutorialFranchise");
			Assert.True(click(game, "on_profit_boost_click"));
			game.run(80f);
			Assert.Null(TutorialManager.debug_get_active());
			PopupManager.get_active().dismiss();
			Assert.True(game.run_until(() => TutorialManager.is_active<TutorialHouseTap00>(), 2f), why(game));

			Assert.True(click(game, "TutorialHouseTap00/on_dismiss_click"));
			for (int i = 0; i < TutorialHouseTap00.TAPS_REQUIRED; ++i) { game.click("TutorialHouseTap01/on_socket_click"); }
			game.run(55f);
			Assert.Null(TutorialManager.debug_get_active());
			Assert.True(wait_for<TutorialFranchise03>(game));
		}

		/// <summary>
		/// before_start skips 00, 01 and 03 again after the helper left them pending, yet once the
		/// game is up all three read as incomplete and the chain starts at 00.
		/// </summary>
		[Fact]
		public void a_chain_stopped_before_its_saved_step_starts_over_on_the_next_start()
		{
			using GameHarness game = start(() =>
			{
				TutorialManager.skip<TutorialPrestige00>();
				TutorialManager.skip<TutorialPrestige01>();
				TutorialManager.skip<TutorialPrestige03>();
			}, "TutorialPrestige0", "TutorialPrestige1");
			Assert.False(TutorialManager.is_complete<TutorialPrestige00>());
			Assert.False(TutorialManager.is_complete<TutorialPrestige01>());
			Assert.False(TutorialManager.is_complete<TutorialPrestige03>());

			make_prestige_due(game);
			Assert.True(wait_for<TutorialPrestige00>(game));
		}

		/// <summary>
		/// One saved prestige on Earth makes the whole chain, 00 through 12, complete without any
		/// tutorial shown in the 70 seconds run.
		/// </summary>
		[Fact]
		public void a_player_who_has_prestiged_skips_the_whole_prestige_chain()
		{
			using GameHarness game = start(() => SaveSystem.set_int("Statistics::NumPrestiges::Earth", 1), "TutorialPrestige0", "TutorialPrestige1");
			make_prestige_due(game);
			game.run(70f);
			Assert.Null(TutorialManager.debug_get_active());
			Assert.True(TutorialManager.is_complete<TutorialPrestige00>());
			Assert.True(TutorialManager.is_complete<TutorialPrestige12>());
			Assert.DoesNotContain(game.Log, x => x.StartsWith("Tutorial shown"));
		}

		/// <summary>
		/// Adding 1e5 soft currency brings on the house chain: step 00 holds the house toast, whose
		/// click leads to step 01, and its socket click buys the MotoCity house.
		/// </summary>
		[Fact]
		public void the_new_house_chain_holds_the_house_toast_then_points_at_the_house()
		{
			using GameHarness game = start(null, "TutorialHouseNew");
			add(SOFT, 1e5);
			Assert.True(wait_for<TutorialHouseNew00>(game), why(game));
			game.frames(2);
			Assert.Empty(game.Errors);
			Assert.True(click(game, "ToastHouse/on_click"));
			Assert.True(wait_for<TutorialHouseNew01>(game), why(game));
			Assert.True(click(game, "TutorialHouseNew01/on_socket_click"));
			Assert.True(BuildingManager.get_house(KingdomType.MotoCity).IsPurchased);
			Assert.True(TutorialManager.is_complete<TutorialHouseNew01>());
			Assert.Empty(game.Errors);
		}

		[Fact]
		public void the_prestige_reminder_comes_back_after_its_cooldown_until_its_count_is_used()
		{
			// Moves the reminder's saved show date a day back, making it due again.
			Action due = () => SaveSystem.set_date("TutorialPrestigeReminder::DateCanShow", DateTime.UtcNow.AddDays(-1));
			using GameHarness game = start(null, "TutorialPrestigeReminder");
			make_prestige_due(game);
			// Two showings in this session, each dismissed, followed by 70 seconds with none
			// before the date is made due.
			for (int shown = 1; shown <= 2; ++shown)
			{
				Assert.True(wait_for<TutorialPrestigeReminder>(game));
				Assert.Equal(shown, TutorialPrestigeReminder.ShowCount);
				Assert.True(click(game, "TutorialPrestigeReminder/on_dismiss_click"));
				game.run(70f);
				Assert.Null(TutorialManager.debug_get_active());
				due();
			}

			// The last showing comes in a later session.
			using GameHarness again = game.restart(before_start: due);
			close_popups(again);
			Assert.True(wait_for<TutorialPrestigeReminder>(again));
			// The third showing, in the restarted game, is claimed and opens ScreenPrestige.
			Assert.True(click(again, "TutorialPrestigeReminder/on_claim_click"));
			again.run(1f);
			Assert.True(ScreenManager.is_active<ScreenPrestige>());
			Assert.Equal(0, TutorialPrestigeReminder.RemainingShowCount);
			Assert.True(click(again, "ScreenPrestige/on_dismiss_click"));
			due();
			// With no showings left, making the date due again brings no tutorial in 90 seconds.
			again.run(90f);
			Assert.Null(TutorialManager.debug_get_active());
		}
	}
}
