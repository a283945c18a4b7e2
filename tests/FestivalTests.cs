/*
 * Drives the game through GameHarness with its clock set by Main.debug_set_date, and checks the
 * Christmas festival and the Earth tournament from the player's side: toasts, the festival's
 * crates, objectives and videos, joining the tournament as a guest, the festival's phases and the
 * tournament's final reward. Each test starts a game on a chosen date and clears the popups of the
 * start first. Most steps click a named button, run a second or two of game time so the UI can
 * react, then read the state from the managers or the text that game.ui() returns.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class FestivalTests
	{
		/// <summary>
		/// A day of the Christmas festival and of the Earth tournament that the data ship.
		/// </summary>
		private static readonly DateTime DATE_ACTIVE = new DateTime(2026, 12, 14, 12, 0, 0, DateTimeKind.Utc);

		/// <summary>
		/// Starts with every tutorial saved as done, sets the game's date and then clears the
		/// start's popups, so each test begins on a chosen day with nothing in front of the map.
		/// </summary>
		private static GameHarness start_on(DateTime date)
		{
			GameHarness game = GameHarness.start(tutorials_done: true);
			Main.debug_set_date(date);
			clear_popups(game);
			return game;
		}

		/// <summary>
		/// Dismisses the popups the start shows, one after another.
		/// </summary>
		public static void clear_popups(GameHarness game)
		{
			// Dismissing once is not enough, because a further popup can open in the second of
			// game time that follows. Four rounds of dismissing and running give those popups time
			// to appear and be closed, and they also let four seconds of game time pass.
			for (int i = 0; i < 4; ++i)
			{
				PopupManager.dismiss_all();
				game.run(1f);
			}
		}

		[Fact]
		public void the_festival_toast_shows_its_time_left_and_a_click_on_it_opens_the_festival()
		{
			using GameHarness game = start_on(DATE_ACTIVE);
			game.run(1f);
			string ui = game.ui();
			Assert.Contains("toast ToastFestivalTimer", ui);
			// Only the first three characters of the timer text must match, so a later digit that
			// changed as game time ran need not.
			Assert.Contains("label m_label_timer: " + StringDefinitions.build_timer(FestivalManager.SecondsRemaining).Substring(0, 3), ui);
			Assert.True(game.click("ToastFestivalTimer/on_click"));
			game.run(1f);
			Assert.True(ScreenManager.is_active<ScreenFestivalLauncher>(), game.ui());

			// The tournament's toast, on the same side and of the same priority, takes its turn.
			Assert.True(TournamentManager.IsAvailable);
			// The festival screen opened by the first click hid the festival toast, so the toaster
			// now shows the tournament's toast, and its click opens the login popup.
			Assert.True(UIManager.Toaster.is_active<ToastTournamentTimer>(), game.ui());
			Assert.True(game.click("ToastTournamentTimer/on_click"));
			game.run(1f);
			Assert.True(PopupManager.is_active<PopupTournamentLogin>(), game.ui());
		}

		[Fact]
		public void an_active_festival_shows_its_objectives_and_its_currency_completes_one_whose_reward_is_claimed()
		{
			using GameHarness game = start_on(DATE_ACTIVE);
			Assert.Equal(FeatureState.Active, FestivalManager.FeatureState);
			Assert.Equal(FestivalType.Christmas, FestivalManager.ActiveFestival);

			ScreenManager.show<ScreenFestivalLauncher>(UIShowSource.ToastFestivalTimer);
			game.run(1f);
			// The currency button of the festival launcher opens the crate popup, whose first
			// purchase button is named "00".
			Assert.True(game.click("ScreenFestivalLauncher/on_currency_festival_click"));
			game.run(1f);
			Assert.True(PopupManager.is_active<PopupFestivalCrates>(), game.ui());
			// A crate bought with the festival's currency opens at once.
			PlayerResourceManager.add_amount(PlayerResourceType.CurrencyFestivalChristmas, 50d, PlayerResourceSource.Debug);
			Assert.True(game.click("00/on_purchase_click"));
			game.run(1f);
			// The 50 units just added buy the crate, which leaves none.
			Assert.Equal(0d, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyFestivalChristmas));
			Assert.Contains("popup PopupReward", game.ui());
			PopupManager.dismiss_all();
			game.run(1f);
			Assert.True(game.click("on_festival_objectives_click"), game.ui());
			game.run(1f);
			string ui = game.ui();
			Assert.Contains("screen ScreenFestivalObjectives", ui);
			Assert.Contains("A1: ", ui);
			Assert.Contains("B3: ", ui);

			// A watched video pays 5 units of festival currency. With the 2 added by hand the
			// balance is 7, and the label shows it against a target of 10 only after refresh(),
			// because a change made directly through PlayerResourceManager does not redraw the
			// screen.
			Assert.True(game.click("ScreenFestivalObjectives/on_watch_video_click"));
			game.run(2f);
			Assert.Contains("popup PopupReward", game.ui());
			Assert.True(game.click("on_claim_click"));
			game.run(2f);
			Assert.Equal(5d, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyFestivalChristmas));
			PlayerResourceManager.add_amount(PlayerResourceType.CurrencyFestivalChristmas, 2d, PlayerResourceSource.Debug);
			game.find<ScreenFestivalObjectives>().refresh();
			Assert.Contains("label m_label_progress: 7/10\n", game.ui());

			// A second video brings the balance to 7 + 5 = 12, past the target of 10. The first
			// sub-objective of the first objective is then ready, and it is the only unclaimed
			// reward.
			Assert.True(game.click("ScreenFestivalObjectives/on_watch_video_click"));
			game.run(2f);
			Assert.True(game.click("on_claim_click"));
			game.run(2f);
			FestivalObjective.SubObjective sub_objective = FestivalManager.get_objectives()[0].SubObjectives[0];
			Assert.True(sub_objective.IsRewardReady);
			Assert.Equal(1, FestivalManager.NumUnclaimedRewards);

			double tokens = PlayerResourceManager.get_amount(PlayerResourceType.TokenGachaBronze);
			// Its claim opens a reward popup whose own claim pays one bronze gacha token. The
			// sub-objective's label then reads "Claimed".
			Assert.True(game.click("A1/on_claim_click"), game.ui());
			game.run(2f);
			Assert.True(game.click("on_claim_click"));
			game.run(2f);
			Assert.True(sub_objective.IsClaimed);
			Assert.Equal(tokens + 1, PlayerResourceManager.get_amount(PlayerResourceType.TokenGachaBronze));
			Assert.Equal(0, FestivalManager.NumUnclaimedRewards);
			Assert.Contains("label m_label_progress: Claimed", game.ui());
			// Fails with only the exception and stack lines of the log, not the whole log.
			Assert.True(game.Errors.Count == 0, string.Join("\n", game.Log.Where(x => x.StartsWith("Exception") || x.Contains(" at "))));
		}

		[Fact]
		public void a_guest_joins_the_tournament_under_a_valid_name_and_sees_its_state()
		{
			using GameHarness game = start_on(DATE_ACTIVE);
			Assert.Equal(FeatureState.Active, TournamentManager.FeatureState);
			Assert.False(TournamentManager.IsEnrolled);

			// Shown directly, as its toast would show it. The guest button leads to the user-name
			// popup, whose input holds a suggested name beginning "Player#".
			PopupManager.show<PopupTournamentLogin>(UIShowSource.ToastTournamentTimer);
			game.run(1f);
			Assert.True(game.click("on_guest_click"));
			game.run(1f);
			UIInput input = game.find<PopupTournamentUserName>().GetComponentInChildren<UIInput>();
			string suggested = input.value;
			Assert.StartsWith("Player#", suggested);

			// A name with a space and a "!" is refused: an error message opens over the name
			// popup, which stays, and the player's name stays "Player".
			input.value = "Bad Name!";
			Assert.True(game.click("PopupTournamentUserName/on_confirm_click"));
			game.run(1f);
			Assert.Contains("popup PopupGenericMessage", game.ui());
			Assert.True(PopupManager.is_active<PopupTournamentUserName>());
			Assert.Equal("Player", PlayerManager.UserName);

			PopupManager.get<PopupGenericMessage>().dismiss();
			input.value = suggested;
			Assert.True(game.click("PopupTournamentUserName/on_confirm_click"));
			game.run(1f);
			Assert.Equal(suggested, PlayerManager.UserName);
			Assert.True(PopupManager.is_active<PopupTournamentPrestige>());
			// After the name comes the prestige popup. Its confirm and then the reset button
			// perform the prestige that enrolls the player. Five seconds of game time let the
			// enrollment settle in the lowest league, "BronzeOne", with a valid percentile.
			Assert.True(game.click("PopupTournamentPrestige/on_confirm_click"));
			game.run(1f);
			Assert.True(game.click("m_button_reset"), game.ui());
			game.run(5f);

			Assert.True(TournamentManager.IsEnrolled);
			Assert.Equal("BronzeOne", TournamentManager.CurrentLeague.UniqueID);
			Assert.Contains(TournamentManager.Standings, x => x.Name == suggested);
			Assert.NotEqual(Percentile.Invalid, TournamentManager.CurrentPercentile);

			PopupManager.dismiss_all();
			PopupManager.show<PopupTournamentState>(UIShowSource.ToastTournamentTimer);
			game.run(1f);
			string ui = game.ui();
			Assert.Contains("popup PopupTournamentState", ui);
			Assert.Contains("display m_display_" + TournamentManager.FeatureState.ToString().ToLower(), ui);
			// The state popup has one display per phase, and exactly one of the four may appear
			// active. It must be the one named after the tournament's FeatureState in lower case.
			Assert.Single(new[] { "active", "preview", "scoring", "concluding" }, x => ui.Contains("display m_display_" + x + "\n"));
			Assert.True(game.click("PopupTournamentState/on_claim_click"));
			game.run(1f);
			Assert.Contains("1. Robin Baker", game.ui());

			PopupManager.dismiss_all();
			// Connecting the social account logs the player in. The franchise upgrade that follows
			// raises the player's score in the standings within two seconds.
			Assert.True(game.click("on_facebook_connect_click"));
			game.run(2f);
			Assert.True(GCFacebookManager.Instance.IsLoggedIn);
			double score = TournamentManager.Standings.Find(x => x.Name == suggested).Score;
			BuildingManager.get_franchise(FranchiseType.FireworkFoundry).upgrade(new BuildingBase.UpgradeInfo(1, null, false, true));
			game.run(2f);
			Assert.True(TournamentManager.Standings.Find(x => x.Name == suggested).Score > score);
			Assert.True(game.Errors.Count == 0, string.Join("\n", game.Log.Where(x => x.StartsWith("Exception") || x.Contains(" at "))));
		}

		[Fact]
		public void the_festival_moves_through_its_phases_and_its_end_clears_its_claims_and_currency()
		{
			using GameHarness game = start_on(new DateTime(2026, 11, 30, 12, 0, 0, DateTimeKind.Utc));
			Assert.Equal(FeatureState.Invalid, FestivalManager.FeatureState);
			Assert.Empty(FestivalManager.get_objectives());

			Main.debug_set_date(new DateTime(2026, 12, 2, 12, 0, 0, DateTimeKind.Utc));
			game.run(2f);
			Assert.Equal(FeatureState.Preview, FestivalManager.FeatureState);
			Assert.True(PopupFestivalState.IsPending);
			// In the preview, 5 days and 15 to 16 hours remain, which is between 489600 and 493200
			// seconds.
			Assert.InRange(FestivalManager.SecondsRemaining, 5 * 86400 + 15 * 3600, 5 * 86400 + 16 * 3600);

			Main.debug_set_date(DATE_ACTIVE);
			game.run(2f);
			// 60 units of currency are enough to complete four objectives at once. Claiming the
			// first one's reward directly leaves three unclaimed.
			PlayerResourceManager.add_amount(PlayerResourceType.CurrencyFestivalChristmas, 60, PlayerResourceSource.Debug);
			FestivalObjective objective = FestivalManager.get_objectives()[0];
			Assert.Equal(4, FestivalManager.NumUnclaimedRewards);
			Assert.True(objective.IsRewardReady);
			objective.Reward.claim();
			Assert.True(objective.IsClaimed);
			Assert.Equal(3, FestivalManager.NumUnclaimedRewards);

			// While the festival concludes, its claims stand but no more videos are offered. Once
			// it is over, the state is Invalid, the claims are cleared and the currency is taken
			// back to zero.
			Main.debug_set_date(new DateTime(2027, 1, 5, 12, 0, 0, DateTimeKind.Utc));
			game.run(2f);
			Assert.Equal(FeatureState.Concluding, FestivalManager.FeatureState);
			Assert.True(objective.IsClaimed);
			Assert.False(FestivalManager.IsIncentAvailable);

			Main.debug_set_date(new DateTime(2027, 1, 9, 12, 0, 0, DateTimeKind.Utc));
			game.run(2f);
			Assert.Equal(FeatureState.Invalid, FestivalManager.FeatureState);
			Assert.False(objective.IsClaimed);
			Assert.Equal(0d, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyFestivalChristmas));
		}

		[Fact]
		public void festival_videos_pay_only_when_finished_and_three_times_a_day()
		{
			using GameHarness game = start_on(DATE_ACTIVE);
			ScreenFestivalObjectives screen = null;
			ScreenManager.show<ScreenFestivalObjectives>(UIShowSource.ToastFestivalReward);
			game.run(1f);
			screen = game.find<ScreenFestivalObjectives>();
			// An incent result of 0 pays nothing and opens no reward, so only a finished video
			// pays.
			Assert.False(screen.on_incent_complete(0));
			Assert.False(PopupManager.is_active<PopupReward>());

			// Each of the three daily videos pays 5, giving 15 in all. After the third, the button
			// is marked unavailable and a further successful result returns null.
			for (int i = 0; i < 3; ++i)
			{
				Assert.True(FestivalManager.IsIncentAvailable);
				Assert.True(game.click("ScreenFestivalObjectives/on_watch_video_click"));
				game.run(1f);
				Assert.True(game.click("PopupReward/on_claim_click"));
				game.run(2f);
			}
			Assert.Equal(15d, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyFestivalChristmas));
			Assert.False(FestivalManager.IsIncentAvailable);
			Assert.Contains("button m_button_watch_videos (unavailable)", game.ui());
			Assert.Null(FestivalManager.incent_video_successful(true));

			// Each video took the app to the background, and its return set the game's date to this
			// machine's: the next day counts from there.
			Main.debug_set_date(Main.Date.AddDays(1));
			game.run(2f);
			Assert.True(FestivalManager.IsIncentAvailable);
		}

		[Fact]
		public void the_tournament_reward_of_the_final_percentile_is_claimed_once_when_it_concludes()
		{
			using GameHarness game = start_on(DATE_ACTIVE);
			Assert.Null(TournamentManager.get_unclaimed_reward());
			// A prestige enrolls the player in the top-hundred percentile. No reward is due while
			// the tournament is still active.
			PlayerManager.perform_prestige(true);
			game.run(5f);
			Assert.True(TournamentManager.IsEnrolled);
			Assert.Equal(Percentile.TopHundred, TournamentManager.CurrentPercentile);
			Assert.Null(TournamentManager.get_unclaimed_reward());

			TournamentManager.League league = TournamentManager.CurrentLeague;
			// get_reward falls back to a reward tier: a player in the top twenty-five gets the
			// top-fifty reward, the top one gets its own, and an invalid percentile gets none.
			Assert.Equal(Percentile.TopFifty, TournamentManager.get_reward(LineageType.Earth, league, Percentile.TopTwentyFive).Percentile);
			Assert.Equal(Percentile.TopOne, TournamentManager.get_reward(LineageType.Earth, league, Percentile.TopOne).Percentile);
			Assert.Null(TournamentManager.get_reward(LineageType.Earth, league, Percentile.Invalid));

			// On this day the tournament concludes. Clearing popups also runs the four seconds of
			// game time the game needs to take the new date.
			Main.debug_set_date(new DateTime(2026, 12, 23, 12, 0, 0, DateTimeKind.Utc));
			clear_popups(game);
			Assert.Equal(FeatureState.Concluding, TournamentManager.FeatureState);
			TournamentReward reward = TournamentManager.get_unclaimed_reward();
			Assert.Equal(Percentile.TopHundred, reward.Percentile);

			double tokens = PlayerResourceManager.get_amount(PlayerResourceType.TokenGachaBronze);
			ScreenManager.show<ScreenTournamentRewards>(UIShowSource.PopupTournamentStateButtonRewards);
			game.run(1f);
			// Every reward widget is clicked twice. Only one bronze token is paid and one reward
			// is counted, so the reward is claimed once and the second pass does nothing.
			foreach (WidgetTournamentReward widget in game.find<ScreenTournamentRewards>().GetComponentsInChildren<WidgetTournamentReward>())
				widget.on_claim_click();
			foreach (WidgetTournamentReward widget in game.find<ScreenTournamentRewards>().GetComponentsInChildren<WidgetTournamentReward>())
				widget.on_claim_click();
			Assert.Equal(tokens + 1, PlayerResourceManager.get_amount(PlayerResourceType.TokenGachaBronze));
			Assert.True(TournamentManager.IsRewardClaimed);
			Assert.Equal(1, Statistics.NumTournamentRewards);
			Assert.Null(TournamentManager.get_unclaimed_reward());
		}
	}
}
