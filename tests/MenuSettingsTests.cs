/*
 * Checks the main menu and the settings by playing through GameHarness: the menu's badges taken
 * from NoticeManager, buttons that a lock or an unavailable state refuses, each setting kept
 * across a restart, the number format in shown figures, the lapsed-player reminders scheduled on
 * quit and handled on the next start, and the rate-us and feedback popups. The shared helpers
 * start a game with the tutorials done and every popup of the start closed, then open or close the
 * menu and check that its screen is active.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	// Notices (menu badges), notifications, menu and settings.
	public class MenuSettingsTests
	{
		/// <summary>
		/// Started with the tutorials done and the popups of the start closed, as a player goes on.
		/// </summary>
		internal static GameHarness start_playing()
		{
			// The assert message is the error lines of the log, so a start that never becomes
			// playable shows why.
			GameHarness game = GameHarness.start(tutorials_done: true);
			Assert.True(game.IsPlayable, string.Join("\n", game.Errors));
			game.run(2f);
			// Up to ten popups of the start are dismissed, one per second of game time. Any popup
			// still open after that fails the assert below.
			for (int i = 0; i < 10 && PopupManager.get_active() != null; ++i)
			{
				game.click("on_dismiss_click");
				game.run(1f);
			}
			Assert.Null(PopupManager.get_active());
			return game;
		}

		private static GameHarness start_in_menu()
		{
			GameHarness game = start_playing();
			open_menu(game);
			return game;
		}

		private static void open_menu(GameHarness game)
		{
			Assert.True(game.click("on_menu_click"));
			game.run(1f);
			Assert.True(ScreenManager.is_active<ScreenMenu>());
		}

		private static void close_menu(GameHarness game)
		{
			Assert.True(game.click("ScreenMenu/on_dismiss_click"));
			game.run(1f);
			Assert.False(ScreenManager.is_active<ScreenMenu>());
		}

		private static string badge(GameHarness game, string name)
		{
			// Searching inactive children too finds the label while it is hidden. A hidden badge
			// reads as null, not as its old text.
			UILabel label = game.find<ScreenMenu>().GetComponentsInChildren<UILabel>(true).First(x => x.name == name);
			return label.gameObject.activeInHierarchy ? label.text : null;
		}

		[Fact]
		public void the_menu_shows_a_badge_per_button_from_the_notices()
		{
			using GameHarness game = start_in_menu();
			// The advisors badge counts the active notices of both advisor types. A hidden badge
			// stands for 0.
			Assert.Equal(NoticeManager.num_notice_active(new[] { NoticeType.AdvisorGacha, NoticeType.Advisors }).ToString(), badge(game, "m_notice_advisors") ?? "0");
			Assert.Contains("label m_notice_", game.ui());

			// Crate keys enough for a crate turn the reward crate badge on; spending them turns it off.
			Assert.Null(badge(game, "m_notice_reward_crates"));
			// The badge turns on at once while the menu is open. After the keys are spent, it is
			// checked only after the menu is reopened.
			PlayerResourceManager.add_amount(PlayerResourceType.CrateKey, 1000d, PlayerResourceSource.Debug);
			Assert.Equal("1", badge(game, "m_notice_reward_crates"));
			PlayerResourceManager.remove_all(PlayerResourceType.CrateKey, PlayerResourceSource.Debug);
			close_menu(game);
			open_menu(game);
			Assert.Null(badge(game, "m_notice_reward_crates"));
		}

		[Fact]
		public void a_menu_button_locked_by_the_game_refuses_its_press()
		{
			using GameHarness game = start_in_menu();
			string ui = game.ui();
			// The prestige button is listed as unavailable, and its handler is not listed as a
			// button. A click still finds and runs the handler, but the prestige screen does not
			// open and the menu stays.
			Assert.Contains("button m_button_prestige (unavailable)\n", ui);
			Assert.DoesNotContain("button on_prestige_click", ui);

			Assert.True(game.click("on_prestige_click"));
			game.run(1f);
			Assert.False(ScreenManager.is_active<ScreenPrestige>());
			Assert.True(ScreenManager.is_active<ScreenMenu>());
		}

		[Fact]
		public void the_sale_badge_shows_once_its_cooldown_has_passed_and_then_waits_again()
		{
			using GameHarness game = start_in_menu();
			Assert.Null(badge(game, "m_notice_shop"));

			// Screens shown before the cooldown runs out do not put it off.
			close_menu(game);
			// The last sale notice is set back by the A/B cooldown so that the cooldown ends two
			// seconds from now. The cooldown is read from the real clock, so the test sleeps in
			// real time instead of running game time.
			DateTime due = DateTime.UtcNow.AddSeconds(2d);
			NoticeManager.LastSaleNoticeDate = due.AddSeconds(-ABVariables.MENU_SALE_COOLDOWN.Value);
			open_menu(game);
			Assert.Null(badge(game, "m_notice_shop"));
			close_menu(game);
			System.Threading.Thread.Sleep(due - DateTime.UtcNow + TimeSpan.FromMilliseconds(100));
			open_menu(game);
			Assert.Equal("1", badge(game, "m_notice_shop"));

			// Showing the badge starts the cooldown again, so the next opening shows none.
			close_menu(game);
			open_menu(game);
			Assert.Null(badge(game, "m_notice_shop"));
		}

		[Fact]
		public void each_setting_changes_and_is_kept_on_the_next_start()
		{
			// Not in a using statement: restart disposes this game but keeps its folder, and the
			// using block below disposes the game that restart returns.
			GameHarness game = start_in_menu();
			Assert.True(game.click("on_settings_click"));
			game.run(1f);
			bool music = SoundManager.Instance.MuteMusic, sfx = SoundManager.Instance.MuteSFX, vibration = Main.VibrationOn;
			// Each toggle is pressed once. After the restart every setting must read the opposite
			// of its first value, and notifications, the number format and the language must hold
			// the values that were set.
			foreach (string button in new[] { "on_music_click", "on_sfx_click", "on_notifications_click", "on_vibration_click", "on_number_format_click" })
			{
				Assert.True(game.click(button), button);
			}
			Assert.True(game.click("m_popup_list_language"));
			Assert.True(game.click("Français"));
			Assert.Equal("French", UIManager.Language);

			game = game.restart(tutorials_done: true);
			using (game)
			{
				Assert.Equal(!music, SoundManager.Instance.MuteMusic);
				Assert.Equal(!sfx, SoundManager.Instance.MuteSFX);
				Assert.Equal(!vibration, Main.VibrationOn);
				Assert.True(Main.NotificationsOn);
				Assert.True(NotificationsManager.Instance.NotificationsEnabled);
				Assert.Equal(NumberFormat.Scientific, UIManager.NumberFormat);
				Assert.Equal("French", Localization.language);
				Assert.Equal("Erreur", Localization.Get("TITLE_ERROR"));
			}
		}

		[Fact]
		public void the_number_format_changes_the_figures_shown()
		{
			using GameHarness game = start_playing();
			// 123,456,789 dollars is shown as "$123.46M" in the default format and as "$1.23457e8"
			// in scientific format. Two frames are enough to redraw the figures after each press.
			PlayerResourceManager.add_amount(PlayerResourceType.CurrencySoftA, 123456789d, PlayerResourceSource.Debug);
			game.run(2f);
			open_menu(game);
			game.click("on_settings_click");
			game.run(1f);
			Assert.Contains("$123.46M", game.ui());

			game.click("on_number_format_click");
			game.frames(2);
			Assert.DoesNotContain("$123.46M", game.ui());
			Assert.Contains("$1.23457e8", game.ui());

			game.click("on_number_format_click");
			game.frames(2);
			Assert.Contains("$123.46M", game.ui());
		}

		[Fact]
		public void a_locked_feature_of_the_menu_says_why_instead_of_opening_until_it_is_unlocked()
		{
			using GameHarness game = start_in_menu();
			string[] buttons = { "on_fortune_wheel_click", "on_quests_click", "on_gold_empire_click" };
			// While locked, each button keeps the menu active and shows why in its label. The gold
			// empire names its dollar target, and no gold-empire currency is held yet.
			string[] texts = { "Keep playing to unlock", "Keep playing to unlock", "Earn 1,000,000,000,000 Dollars to unlock" };
			for (int i = 0; i < buttons.Length; i++)
			{
				Assert.True(game.click(buttons[i]));
				game.run(1f);
				Assert.Same(game.find<ScreenMenu>(), ScreenManager.get_active());
				Assert.Contains("label m_label: " + texts[i], game.ui());
			}
			Assert.Equal(0d, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyGoldEmpire));

			// A second session, one Earth advisor and one unit of gold-empire currency together
			// lift the three locks. Each button then opens a screen other than the menu, each
			// press starting again from the map.
			SaveSystem.set_int("Main::Session", 2);
			AdvisorManager.get_advisors(LineageType.Earth, true)[0].increment_count(1, AdvisorSource.Debug);
			PlayerResourceManager.add_amount(PlayerResourceType.CurrencyGoldEmpire, 1d, PlayerResourceSource.Debug);
			foreach (string button in buttons)
			{
				PopupManager.dismiss_all();
				ScreenManager.go_back_to<ScreenMap>();
				game.run(1f);
				open_menu(game);
				Assert.True(game.click(button));
				game.run(1f);
				Assert.NotSame(game.find<ScreenMenu>(), ScreenManager.get_active());
			}
		}

		[Fact]
		public void quitting_from_the_menu_quits()
		{
			using GameHarness game = start_in_menu();
			Assert.True(game.click("on_quit_click"));
			game.run(1f);
			Assert.True(PopupManager.is_active<PopupQuitGame>());
			Assert.True(game.click("on_quit_game_click"));
			game.run(2f);
			Assert.True(Engine.IsQuitRequested || Engine.HasQuit);
		}

		[Fact]
		public void the_lapsed_player_reminders_are_scheduled_on_quit_only_when_notifications_are_on()
		{
			// Notifications are off after a plain start, so quitting schedules nothing.
			using (GameHarness game = GameHarness.start(tutorials_done: true))
			{
				game.quit();
				Assert.Empty(NotificationsManager.Instance.Scheduled);
			}

			using (GameHarness game = GameHarness.start(tutorials_done: true))
			{
				Main.NotificationsOn = true;
				DateTime now = DateTime.Now;
				game.quit();
				NotificationsManager.Notification primary = NotificationsManager.Instance.Scheduled.Single(x => x.Id == (int)NotificationType.PlayerLapsed00);
				NotificationsManager.Notification secondary = NotificationsManager.Instance.Scheduled.Single(x => x.Id == (int)NotificationType.PlayerLapsed01);
				// With notifications on, quitting schedules the two lapsed-player reminders about
				// one and three days ahead. The range of 0.01 of a day allows about 14 minutes of
				// error.
				Assert.InRange((primary.FireTime - now).TotalDays, 0.99, 1.01);
				Assert.InRange((secondary.FireTime - now).TotalDays, 2.99, 3.01);
				Assert.Equal(Localization.Get("NOTIFICATION_PLAYERLAPSED00"), primary.Message);
				// No coupon is held: its reminders are not scheduled.
				Assert.Equal(2, NotificationsManager.Instance.Scheduled.Count);
			}
		}

		[Fact]
		public void reminders_that_fired_while_away_are_processed_on_return_and_the_rest_dropped()
		{
			GameHarness game = GameHarness.start(tutorials_done: true);
			Main.NotificationsOn = true;
			// The save is seeded before the start with one reminder that fired an hour ago and one
			// due in five hours.
			game = game.restart(tutorials_done: true, before_start: () =>
			{
				SaveSystem.set_date("GameNotificationManager::FireTime0", DateTime.Now.AddHours(-1));
				SaveSystem.set_date("GameNotificationManager::FireTime1", DateTime.Now.AddHours(5));
			});
			using (game)
			{
				// On return both saved times are removed and nothing stays scheduled. The metrics
				// log holds a single "Local" line, for the reminder that had fired.
				game.run(3f);
				Assert.False(SaveSystem.has_key("GameNotificationManager::FireTime0"));
				Assert.False(SaveSystem.has_key("GameNotificationManager::FireTime1"));
				Assert.Empty(NotificationsManager.Instance.Scheduled);
				string[] local = File.ReadAllLines(Metrics.LogPath).Where(x => x.StartsWith("Local ")).ToArray();
				Assert.Single(local);
				Assert.Contains("Name=PlayerLapsed00", local[0]);
			}
		}

		[Fact]
		public void the_reminder_turns_notifications_on_and_pays_its_reward_once()
		{
			using GameHarness game = start_playing();
			// The reminder shows only while it is pending. Its confirm turns notifications on and
			// opens a popup whose collect pays 5 premium currency.
			Assert.False(PopupNotificationsReminder.show_if_pending(UIShowSource.Untracked));

			PopupNotificationsReminder.IsPending = true;
			Assert.True(PopupNotificationsReminder.show_if_pending(UIShowSource.Untracked));
			game.run(1f);
			Assert.True(game.click("on_confirm_click"));
			game.run(1f);
			Assert.True(Main.NotificationsOn);
			Assert.True(PopupManager.is_active<PopupNotificationsEnabled>());
			double premium = PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium);
			Assert.True(game.click("on_collect_click"));
			Assert.Equal(premium + 5d, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium));

			// Already on, or already paid: neither popup shows again.
			PopupNotificationsReminder.IsPending = true;
			Assert.False(PopupNotificationsReminder.show_if_pending(UIShowSource.Untracked));
			Assert.False(PopupNotificationsEnabled.show_if_unclaimed(UIShowSource.Untracked));
		}

		[Fact]
		public void rate_us_opens_the_store_or_sends_feedback_with_the_game_info()
		{
			using GameHarness game = start_playing();
			PopupManager.show<PopupRateUs>(UIShowSource.Untracked);
			game.run(1f);
			// The rate button opens the store address. The feedback path opens a screen whose send
			// builds a mail link with the game info escaped into it, such as the lifetime session
			// number 1, and counts one email sent.
			Assert.True(game.click("on_rate_us_click"));
			Assert.True(game.logged("OpenURL: " + Main.WebAddressMarket));
			game.run(1f);

			PopupManager.show<PopupRateUs>(UIShowSource.Untracked);
			game.run(1f);
			Assert.True(game.click("on_feedback_click"));
			game.run(1f);
			Assert.True(ScreenManager.is_active<ScreenSendFeedback>());
			Assert.True(game.click("on_send_click"));
			Assert.True(game.logged("OpenURL: mailto:feedback@localhost?subject="));
			Assert.Contains(game.Log, x => x.StartsWith("OpenURL: mailto:") && x.Contains(Uri.EscapeDataString("LifetimeSessionNumber: 1")));
			Assert.Equal(1, ScreenSendFeedback.NumEmailSent);
		}
	}
}
