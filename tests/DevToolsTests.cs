/*
 * Checks the developer tools by driving a started game through GameHarness. The debug menu is
 * opened by clicking the menu button and then the debug button twice, and each test walks its
 * items by name, with short runs of game time between clicks. Results are read from the static
 * state of the game's managers, from the UI text and from the log. Each start resets the game's
 * static state. The cross-promotion test serves files from a local HTTP listener on the game's
 * base URL, set up before the game starts.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Threading;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The debug menu, the in-game unit-test suite, the auto-player, analytics and cross-promotion.
	public class DevToolsTests
	{
		/// <summary>
		/// Fails first, with the logged errors as the message, if the game never became playable.
		/// The debug button is clicked twice, with a second of game time after each click. The
		/// returned popup list must be open, so a change in how the menu opens fails here rather
		/// than inside each test.
		/// </summary>
		private static GCPopupList open_debug_menu(GameHarness game)
		{
			Assert.True(game.IsPlayable, string.Join("\n", game.Errors));
			Assert.True(game.click("on_menu_click"));
			game.run(1f);
			Assert.True(game.click("on_debug_click"));
			game.run(1f);
			Assert.True(game.click("on_debug_click"));
			game.run(1f);
			GCPopupList list = game.find<DebugMenu>().GetComponentInChildren<GCPopupList>();
			Assert.True(list.isOpen);
			return list;
		}

		/// <summary>
		/// Clicks each item in order, with half a second of game time after each click. The item's
		/// name is the assertion message, so a failure names the item that could not be clicked.
		/// </summary>
		private static void select(GameHarness game, params string[] items)
		{
			foreach (string item in items)
			{
				Assert.True(game.click(item), item);
				game.run(0.5f);
			}
		}

		[Fact]
		public void the_debug_menu_opens_from_the_menu_counts_frames_and_keeps_a_tutorial_reset()
		{
			using GameHarness game = MenuSettingsTests.start_playing();
			// The top level lists the submenus. The UI text names the menu and labels each item
			// with its own text.
			GCPopupList list = open_debug_menu(game);
			Assert.Contains("Automation...", list.items);
			Assert.Contains("Unit Tests...", list.items);
			Assert.Contains("debug DebugMenu", game.ui());
			Assert.Contains("label Unit Tests...: Unit Tests...", game.ui());

			// Info then FPS turns on the info label. Three seconds of game time give it frames to
			// report the rate and its average.
			select(game, "System...", "Info...", "FPS");
			game.run(3f);
			// Passing true includes inactive children, so the label is found even while hidden,
			// and the next assert can check that it is now active.
			UILabel info = game.find<DebugMenu>().GetComponentsInChildren<UILabel>(true).First(x => x.name == "m_label_info");
			Assert.True(info.gameObject.activeInHierarchy);
			Assert.Contains("Fps: ", info.text);
			Assert.Contains("Avg: ", info.text);

			// A tutorial reset is saved: the next start leads the player through the first session again.
			select(game, "...Go Back", "...Go Back", "UI...", "Reset All Tutorials");
			using GameHarness again = game.restart();
			// The restarted game has its first tutorial not done and saving off, as in a fresh
			// first session.
			Assert.False(TutorialManager.is_complete<TutorialHouseTap00>());
			Assert.False(Main.IsSavingEnabled);
		}

		[Fact]
		public void a_day_added_from_the_debug_menu_makes_the_daily_gift_due_again()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true);
			RewardPlay.dismiss_popups(game, "PopupDailyGift");
			Assert.True(game.click("on_collect_click"));
			RewardPlay.dismiss_popups(game);
			// Collecting the gift makes the time until the next gift positive.
			Assert.True(DailyGiftManager.SecondsUntilGiftReady > 0d);

			// The Time submenu's 1 Day item makes the gift due again: after three seconds no time
			// is left and its popup shows.
			open_debug_menu(game);
			select(game, "Time...", "1 Day");
			game.run(3f);
			Assert.Equal(0d, DailyGiftManager.SecondsUntilGiftReady);
			RewardPlay.dismiss_popups(game, "PopupDailyGift");
			Assert.Contains("popup PopupDailyGift", game.ui());
		}

		/// <summary>
		/// Holds one private static method that returns false. Inserted at the head of
		/// UnitTestManager.TYPES, it gives the suite a failing test before all the others.
		/// </summary>
		private class FailingTests
		{
			private static bool unit_test_fails() { return false; }
		}

		[Fact]
		public void the_unit_test_suite_runs_from_the_debug_menu_and_reports_its_counts()
		{
			using GameHarness game = GameHarness.start();
			// A failing test first: the suite still runs every test after it.
			UnitTestManager.TYPES.Insert(0, typeof(FailingTests));
			// The suite is accepted here because this game starts with its tutorials not done,
			// which leaves saving off.
			GCPopupList list = open_debug_menu(game);
			select(game, "Unit Tests...", "Enter Test Suite");
			Assert.True(UnitTestManager.IsTestSuiteEnabled);
			Assert.Contains("Run All", list.items);

			select(game, "Run All");
			// Waits up to 120 seconds of game time for the suite to finish, then 1.5 seconds more
			// before the counts are read.
			Assert.True(game.run_until(() => !UnitTestManager.IsSuiteRunning, 120f));
			game.run(1.5f);
			Assert.True(UnitTestManager.NumTestsFound > 100);
			// Every test found ran, and each one ended as passed or failed. The inserted failing
			// test therefore counts among the failures without stopping the run.
			Assert.Equal(UnitTestManager.NumTestsFound, UnitTestManager.NumTestsRan);
			Assert.Equal(UnitTestManager.NumTestsRan, UnitTestManager.NumTestsPassed + UnitTestManager.NumTestsFailed);
			Assert.True(UnitTestManager.NumTestsFailed >= 1);
			Assert.InRange(UnitTestManager.PercentCoverage, 0.01, 1.0);
			// The menu shows found and ran with the same number, e.g. "Found: 120 Ran: 120" for
			// 120 tests.
			Assert.Contains(string.Format("Found: {0} Ran: {0}", UnitTestManager.NumTestsFound), list.items);
		}

		[Fact]
		public void the_in_game_tests_of_the_save_the_currencies_and_the_gold_empire_pass()
		{
			// Each test starts from a cleared save: the currencies follow it, a save while saving is
			// off leaves the timers alone, and every kingdom has its gold-empire advisor.
			using GameHarness game = GameHarness.start();
			// Keeps only these three types in the suite, then enters and runs it directly, without
			// the menu.
			UnitTestManager.TYPES.RemoveAll(x => x != typeof(Main) && x != typeof(PlayerResourceManager) && x != typeof(GoldEmpireManager));
			UnitTestManager.enter_test_suite();
			UnitTestManager.run_test_suite();
			Assert.True(game.run_until(() => !UnitTestManager.IsSuiteRunning, 120f));
			Assert.True(UnitTestManager.NumTestsRan > 80);
			// The joined target type and test names are empty, so no single type or test is still
			// set as the target after the run.
			Assert.Equal(string.Empty, UnitTestManager.TargetTypeName + UnitTestManager.TargetTestName);
		}

		[Fact]
		public void the_suite_is_refused_once_the_game_saves()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true);
			// Starting with the tutorials done turns saving on. With saving on, the suite stays
			// disabled and the menu still offers to enter it.
			Assert.True(Main.IsSavingEnabled);
			GCPopupList list = open_debug_menu(game);
			select(game, "Unit Tests...", "Enter Test Suite");
			Assert.False(UnitTestManager.IsTestSuiteEnabled);
			Assert.Contains("Enter Test Suite", list.items);
		}

		[Fact]
		public void the_auto_player_plays_through_touches_until_stopped_and_analytics_log_the_run()
		{
			using GameHarness game = MenuSettingsTests.start_playing();
			open_debug_menu(game);
			select(game, "Automation...", "Automate");
			Assert.True(GameplayAutomation.IsActive);

			int touches = 0;
			// Up to 600 rounds of five frames each, ending early if the auto-player stops. A round
			// counts once if UICamera.DebugTouch is set, so the count is rounds with a touch
			// rather than touches.
			for (int i = 0; i < 600 && GameplayAutomation.IsActive; ++i)
			{
				game.frames(5);
				touches += (UICamera.DebugTouch != null) ? 1 : 0;
			}
			// The auto-player must still be active after every round, because an error stops it
			// (see the next test). The errors are the message.
			Assert.True(GameplayAutomation.IsActive, string.Join("\n", game.Errors));
			Assert.True(touches > 10);
			// It bought a franchise and held its upgrade button.
			Assert.True(BuildingManager.get_franchise(FranchiseType.FireworkFoundry).Level > 1);

			// Stopped from the same item: the debug menu reopens where it was.
			select(game, "DebugMenu/on_debug_click", "[92CD00]Automate");
			// Clicking the highlighted Automate item after reopening the menu turns the
			// auto-player off.
			Assert.False(GameplayAutomation.IsActive);

			// The analytics log must begin with an initialize line and hold a Displayed line. The
			// bytes sent must equal the log file's size.
			string[] log = File.ReadAllLines(Metrics.LogPath);
			Assert.StartsWith("initialize ", log[0]);
			Assert.Contains(log, x => x.StartsWith("Displayed "));
			Assert.Equal(new FileInfo(Metrics.LogPath).Length, (long)GameMetrics.NumBytesSent);
		}

		[Fact]
		public void the_auto_player_stops_on_an_error()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true);
			// Started directly, without the menu.
			GameplayAutomation.start();
			game.run(1f);
			Assert.True(GameplayAutomation.IsActive);
			// One logged error is enough: a second later the auto-player is off.
			Debug.LogError("automation test error");
			game.run(1f);
			Assert.False(GameplayAutomation.IsActive);
		}

		[Fact]
		public void cross_promotion_reads_its_server_and_records_a_download()
		{
			using HttpListener server = new HttpListener();
			// Listens on the game's cross-promotion base URL. Each request is answered with the
			// file of the same path under a CrossPromo folder beside the test binaries, or with
			// 404.
			server.Prefixes.Add(CrossPromo.BASE_URL);
			server.Start();
			Thread thread = new Thread(() =>
			{
				while (server.IsListening)
				{
					HttpListenerContext context;
					// GetContext throws once the listener stops, and that ends the thread.
					try { context = server.GetContext(); }
					catch (Exception) { return; }
					// The leading slash is removed, so e.g. /pkg/pkg_button_01.png maps to
					// CrossPromo/pkg/pkg_button_01.png.
					string file = Path.Combine(AppContext.BaseDirectory, "CrossPromo", context.Request.Url.AbsolutePath.TrimStart('/'));
					if (File.Exists(file))
					{
						byte[] bytes = File.ReadAllBytes(file);
						context.Response.OutputStream.Write(bytes, 0, bytes.Length);
					}
					else { context.Response.StatusCode = 404; }
					context.Response.Close();
				}
			}) { IsBackground = true };
			thread.Start();

			using GameHarness game = GameHarness.start(tutorials_done: true, before_start: () =>
				typeof(ABVariable<string>).GetProperty("Value").SetValue(ABVariables.CROSS_PROMO_WATERFALL, "com.example.othergame|com.example.thirdgame"));
			// The waterfall A/B variable was set through reflection before the start to two
			// package names separated by a bar. The first name becomes both the package and the
			// game name.
			game.run(3f);
			Assert.Equal("com.example.othergame", CrossPromo.PackageName);
			Assert.Equal("com.example.othergame", CrossPromo.GameName);
			// The parsed list ends with an empty entry after the two names.
			Assert.Equal(new[] { "com.example.othergame", "com.example.thirdgame", "" }, CrossPromo.PackageNameList);
			Assert.Equal("market://details?id=com.example.othergame", CrossPromo.MarketURL);
			// The button image URL is the base URL, then the package's folder, then its button_01
			// image.
			Assert.Equal(CrossPromo.BASE_URL + "com.example.othergame/com.example.othergame_button_01.png", CrossPromo.ButtonURL);

			string downloaded = null, declined = null;
			// Each handler records the package name its event carries.
			CrossPromo.on_cross_promo_download_event += x => downloaded = x;
			CrossPromo.on_cross_promo_decline_event += x => declined = x;
			// Dismisses popups half a second apart while one is active and its dismiss button can
			// be clicked, so the cross-promotion toast can show.
			while (PopupManager.is_any_active() && game.click("on_dismiss_click")) { game.run(0.5f); }
			Assert.True(game.run_until(() => game.find<Toaster>().is_active<ToastCrossPromo>(), 10f));
			Assert.True(game.click("ToastCrossPromo/on_click"));
			Assert.Equal("com.example.othergame", downloaded);
			// The download is remembered in the save under CrossPromo::Download followed by the
			// package name, and the store URL is opened.
			Assert.True(SaveSystem.get_bool("CrossPromo::Downloadcom.example.othergame"));
			Assert.True(game.logged("OpenURL: market://details?id=com.example.othergame"));
			// Dismissing the toast raises the decline event for the same package.
			Assert.True(game.click("ToastCrossPromo/on_dismiss_click"));
			Assert.Equal("com.example.othergame", declined);
			server.Stop();
		}
	}
}
