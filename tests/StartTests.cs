/*
 * Starts, restarts, pauses and navigates the game, checking sessions, saving, back navigation, the
 * popup queue, the video limit and the toaster. A fresh GameHarness.start counts as session 1, and
 * a restart of the same harness as session 2 once saving is on. The close_popups helper lets
 * queued popups appear and dismisses them within a bounded time.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

namespace Tests
{
	/// <summary>
	/// The start, the resume, and the UI framework the jobs run through.
	/// </summary>
	public class StartTests
	{
		/// <summary>
		/// Closes the popups the start queued (and any it queues next), as the player would.
		/// </summary>
		private static void close_popups(GameHarness game)
		{
			// Each of up to 20 rounds runs half a second before looking, so a popup queued late
			// still shows; the first round that finds none returns, and the bound caps the wait at
			// 10 seconds.
			for (int i = 0; i < 20; ++i)
			{
				game.run(0.5f);
				PopupBase popup = PopupManager.get_active();
				if (popup == null) { return; }
				popup.dismiss();
			}
		}

		/// <summary>
		/// A first start without tutorials_done gives session 1, a level 1 starter house placed in
		/// its map socket, and both HUD bars showing.
		/// </summary>
		[Fact]
		public void first_start_builds_the_starter_house_and_shows_the_map_and_hud()
		{
			using GameHarness game = GameHarness.start();

			Assert.True(game.IsPlayable, string.Join("\n", game.Errors));
			Assert.Equal(1, Main.Session);
			Assert.True(Main.IsFirstSession);
			BuildingHouse house = BuildingManager.get_house(KingdomManager.ActiveLineageKingdomFirst);
			Assert.Equal(1, house.Level);
			Assert.True(ScreenManager.is_active<ScreenMap>());
			Assert.Same(house, ScreenManager.get<ScreenMap>().get_socket(BuildingType.House, house.KingdomType).Building);
			Assert.True(UIManager.HUDTop.IsShowing);
			Assert.True(UIManager.HUDBottom.IsShowing);

			string ui = game.ui();
			Assert.Contains("screen ScreenMap", ui);
			Assert.Contains("hud HUDTop", ui);
			Assert.Contains("label m_label: $", ui);
		}

		/// <summary>
		/// The game's clock is the machine's, so amounts and timers shown differ by the time a run
		/// takes: the views, labels and buttons must be the same.
		/// </summary>
		[Fact]
		public void two_starts_in_a_row_compute_the_same()
		{
			string first;
			using (GameHarness game = GameHarness.start(tutorials_done: true))
			{
				game.run(5f);
				// Digits become #, so "m_label: 1234.5" and "m_label: 987.0" both read "m_label:
				// #.#" and only layout and text are compared between runs.
				first = Regex.Replace(game.ui(), "[0-9]+", "#");
			}

			using (GameHarness game = GameHarness.start(tutorials_done: true))
			{
				game.run(5f);
				Assert.Equal(first, Regex.Replace(game.ui(), "[0-9]+", "#"));
				// A second harness starts from none of the first one's saved state, so it is
				// session 1 again.
				Assert.Equal(1, Main.Session);
			}
		}

		[Fact]
		public void a_restart_resumes_the_saved_game()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true);
			game.run(2f);
			double soft = PlayerResourceManager.get_amount(KingdomManager.ActiveCurrencySoft);

			using GameHarness again = game.restart();

			Assert.True(again.IsPlayable, string.Join("\n", again.Errors));
			Assert.Equal(2, Main.Session);
			Assert.False(Main.IsFirstSession);
			Assert.Equal(1, BuildingManager.get_house(KingdomManager.ActiveLineageKingdomFirst).Level);
			// The restart keeps the saved soft currency, so the amount is at least the one read
			// before it.
			Assert.True(PlayerResourceManager.get_amount(KingdomManager.ActiveCurrencySoft) >= soft);
		}

		/// <summary>
		/// Without tutorials_done, a pause and resume leave no saved game, so the restart is still
		/// session 1.
		/// </summary>
		[Fact]
		public void before_the_first_tutorials_are_done_nothing_is_saved()
		{
			using GameHarness game = GameHarness.start();
			game.pause(true);
			game.pause(false);
			using GameHarness again = game.restart();

			Assert.Equal(1, Main.Session);
		}

		[Fact]
		public void going_to_the_background_saves_and_coming_back_unpauses_in_the_same_session()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true);
			game.run(1f);
			string save = Path.Combine(game.DataPath, "TycoonSave.sav");
			// The save file is deleted first, so its existence after the pause shows the pause
			// wrote it.
			File.Delete(save);

			game.pause(true);
			Assert.True(Main.IsPaused);
			Assert.True(File.Exists(save));

			game.pause(false);
			// Two frames let the resume take effect before IsPaused is read.
			game.frames(2);
			Assert.False(Main.IsPaused);
			Assert.Equal(1, Main.Session);
		}

		/// <summary>
		/// Each back press removes the topmost layer: the popup over the menu, then the menu
		/// itself, and only on the bare map does it raise the quit popup.
		/// </summary>
		[Fact]
		public void back_closes_the_top_popup_then_the_top_screen_then_asks_to_quit()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true);
			close_popups(game);

			Assert.True(game.click("on_menu_click"));
			game.run(1f);
			Assert.True(ScreenManager.is_active<ScreenMenu>());
			Assert.False(ScreenManager.is_active<ScreenMap>());
			PopupManager.show<PopupNoInternet>(UIShowSource.Untracked);
			game.run(1f);

			UIManager.navigate_backwards();
			game.run(1f);
			Assert.False(PopupManager.is_any_active());
			Assert.True(ScreenManager.is_active<ScreenMenu>());

			UIManager.navigate_backwards();
			game.run(1f);
			Assert.False(ScreenManager.is_active<ScreenMenu>());
			Assert.True(ScreenManager.is_active<ScreenMap>());
			// Popups queued on the return to the map are closed so the last back press reaches the
			// quit prompt.
			close_popups(game);

			UIManager.navigate_backwards();
			game.run(1f);
			Assert.True(PopupManager.is_active<PopupQuitGame>());
		}

		[Fact]
		public void pending_popups_show_one_at_a_time()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true, before_start: () =>
			{
				PopupRewardVault.Pending = IncentType.Tapjoy;
				PopupNotificationsReminder.IsPending = true;
			});

			// Popups ahead of the vault are dismissed one per round, up to 20, until the vault is
			// the one showing.
			for (int i = 0; i < 20 && !PopupManager.is_active<PopupRewardVault>(); ++i)
			{
				PopupManager.get_active()?.dismiss();
				game.run(0.5f);
			}
			Assert.True(PopupManager.is_active<PopupRewardVault>());
			Assert.False(PopupManager.is_active<PopupNotificationsReminder>());

			PopupManager.get<PopupRewardVault>().dismiss();
			// The reminder, queued alongside, shows only after the vault is dismissed, within 5
			// seconds.
			Assert.True(game.run_until(() => PopupManager.is_active<PopupNotificationsReminder>(), 5f));
			Assert.Same(PopupManager.get<PopupNotificationsReminder>(), PopupManager.get_active());
		}

		[Fact]
		public void a_video_is_watched_for_its_requestor_until_the_daily_limit()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true);
			close_popups(game);

			Assert.True(game.click("m_screen_map/on_watch_video_click"));
			Assert.Equal(1, IncentivizeManager.NumVideosWatched);
			Assert.Null(PopupManager.IncentRequestor);

			SaveSystem.set_int("IncentivizeManager::NumVideos", ABVariables.VIDEO_GLOBAL_LIMIT.Value);
			// The log length is kept so the check below looks only at lines logged after the
			// second click.
			int videos = game.Log.Count;
			Assert.True(game.click("m_screen_map/on_watch_video_click"));
			Assert.Equal(ABVariables.VIDEO_GLOBAL_LIMIT.Value, IncentivizeManager.NumVideosWatched);
			Assert.DoesNotContain(game.Log.Skip(videos), x => x.Contains("rewarded video"));
		}

		/// <summary>
		/// Pins the game's date, then checks the left side's house toast appearing once the next
		/// house is affordable and leaving once it is bought, the bottom side's timers swapping by
		/// priority, and the toasts hiding and returning with the toaster.
		/// </summary>
		[Fact]
		public void each_side_of_the_toaster_shows_its_relevant_toast_of_the_highest_priority()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true);
			Main.debug_set_date(new System.DateTime(2026, 12, 14, 12, 0, 0, System.DateTimeKind.Utc));
			close_popups(game);
			Toaster toaster = UIManager.Toaster;
			Assert.Null(toaster.get_toast_active(Toaster.Side.Left));

			// The next house, once affordable, shows its toast; bought, it is no longer relevant.
			BuildingHouse house = ToastHouse.NextHouse;
			PlayerResourceManager.add_amount(house.get_upgrade_info().Cost, PlayerResourceSource.Debug);
			game.run(0.5f);
			Assert.Same(toaster.get<ToastHouse>(), toaster.get_toast_active(Toaster.Side.Left));
			Assert.Contains("toast ToastHouse", game.ui());
			Assert.True(game.click(house.KingdomType + "/on_for_sale_click"));
			game.run(0.5f);
			Assert.True(house.IsPurchased);
			Assert.Null(toaster.get_toast_active(Toaster.Side.Left));

			// The festival and tournament timers share the bottom: the first shows until the other
			// is raised above it.
			Assert.Same(toaster.get<ToastFestivalTimer>(), toaster.get_toast_active(Toaster.Side.Bottom));
			toaster.get<ToastTournamentTimer>().set_to_ultra_priority();
			game.run(0.5f);
			Assert.Same(toaster.get<ToastTournamentTimer>(), toaster.get_toast_active(Toaster.Side.Bottom));
			Assert.False(toaster.is_active<ToastFestivalTimer>());

			// The toasts hide with the toaster and come back with it.
			toaster.dismiss();
			game.run(0.5f);
			Assert.Null(toaster.get_toast_active(Toaster.Side.Bottom));
			toaster.show();
			game.run(0.5f);
			Assert.True(toaster.is_active<ToastTournamentTimer>());
			Assert.Empty(game.Errors);
		}
	}
}
