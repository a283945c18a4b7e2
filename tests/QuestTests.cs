/*
 * Tests quests, their refreshes and their reward crate, starting each game through RewardPlay.
 * RewardPlay brings the game to a second session with one Earth advisor and moves the daily gift a
 * day ahead so its popup stays away. It also sets resource amounts exactly and opens menu screens,
 * so each test can fix a balance, click a quest button and check counts, tiers and amounts through
 * QuestManager and PlayerResourceManager. Tests that restart replace their harness with the one
 * restart returns and dispose only that one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Starts for the quests, rewards and wheel tests.
	/// </summary>
	internal static class RewardPlay
	{
		/// <summary>
		/// The game on its second session with one advisor: quests and the wheel are open. The daily
		/// gift is held back a day so that its popup stays out of the way.
		/// </summary>
		public static GameHarness start_unlocked()
		{
			// Quests need a second session, so the game is started and then restarted, with
			// hold_daily_gift applied before each start.
			GameHarness game = GameHarness.start(tutorials_done: true, before_start: hold_daily_gift);
			game = game.restart(tutorials_done: true, before_start: hold_daily_gift);
			// The first Earth advisor, including locked ones, is counted once, which unlocks
			// quests.
			AdvisorManager.get_advisors(LineageType.Earth, true)[0].increment_count(1, AdvisorSource.Debug);
			dismiss_popups(game);
			return game;
		}

		/// <summary>
		/// Closes the popups that the start queues (festival state and the like), one after another.
		/// </summary>
		public static void dismiss_popups(GameHarness game, string until = null)
		{
			// Runs at most ten rounds of dismissing and waiting a second. It stops when no popup
			// is active or, if until is given, when the UI shows that popup; the cap stops a popup
			// that keeps coming back from looping forever.
			for (int i = 0; i < 10 && PopupManager.get_active() != null && (until == null || !game.ui().Contains("popup " + until)); i++)
			{
				PopupManager.dismiss_all();
				game.run(1f);
			}
		}

		public static void hold_daily_gift()
		{
			// A ready date one day ahead keeps the daily gift popup from appearing.
			DailyGiftManager.DateGiftReady = DateTime.UtcNow.AddDays(1);
		}

		public static void set_amount(PlayerResourceType type, double amount)
		{
			// Adds or removes the difference so the balance ends at the target: from 30 to 100
			// adds 70, from 15 to 0 removes 15, and a difference of zero goes through add_amount.
			double delta = amount - PlayerResourceManager.get_amount(type);
			if (delta < 0)
			{
				PlayerResourceManager.remove_amount(type, -delta, PlayerResourceSource.Debug);
			}
			else
			{
				PlayerResourceManager.add_amount(type, delta, PlayerResourceSource.Debug);
			}
		}

		/// <summary>
		/// Opens the menu, waits, clicks the given button with the UI as failure message, then
		/// waits for the screen.
		/// </summary>
		public static void show(GameHarness game, string menu_button)
		{
			Assert.True(game.click("on_menu_click"));
			game.run(1f);
			Assert.True(game.click(menu_button), game.ui());
			game.run(1f);
		}
	}

	public class QuestTests
	{
		/// <summary>
		/// Keeps ActiveQuests order, so Assert.Equal on these arrays is order-sensitive.
		/// </summary>
		private static QuestType[] active_types()
		{
			return QuestManager.ActiveQuests.Select(x => x.QuestType).ToArray();
		}

		[Fact]
		public void playing_moves_the_quests_on_and_a_finished_set_opens_the_reward_crate()
		{
			using GameHarness game = RewardPlay.start_unlocked();
			Assert.Equal(new[] { QuestType.TapHouse, QuestType.AcceptLuckyEvents, QuestType.UpgradeFranchise }, active_types());

			// The first map socket holding a bought house; its object name forms the click path.
			WidgetMapSocket house = UnityEngine.Object.FindObjectsOfType<WidgetMapSocket>().First(x => x.Building is BuildingHouse && x.Building.IsPurchased);
			for (int i = 0; i < 5; i++)
			{
				Assert.True(game.click(house.name + "/on_click"));
			}
			Assert.Equal(5d, QuestManager.ActiveQuests[0].Progress);

			// The three completions spend 30 of the 100 premium currency in total, since five taps
			// leave the first quest far from done.
			RewardPlay.set_amount(PlayerResourceType.CurrencyPremium, 100);
			RewardPlay.show(game, "on_quests_click");
			for (int i = 0; i < 3; i++)
			{
				Assert.True(game.click("WidgetQuest" + i + "/on_complete_click"));
				game.run(1f);
			}
			Assert.Equal(70d, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium));
			Assert.True(QuestManager.IsRewardAvailable);

			// The first crate of all holds a bronze gacha token.
			Assert.True(game.click("on_collect_click"));
			// Three seconds let the crate open into PopupReward before it is claimed.
			game.run(3f);
			Assert.Contains("popup PopupReward", game.ui());
			Assert.True(game.click("on_claim_click"));
			game.run(3f);
			Assert.Equal(1d, PlayerResourceManager.get_amount(PlayerResourceType.TokenGachaBronze));
			Assert.True(QuestManager.IsRewardCollected);
			Assert.Equal(1, Statistics.NumRewardCratesQuest);
			Assert.Empty(game.Errors);
		}

		[Fact]
		public void the_quests_and_their_progress_resume_on_the_next_start()
		{
			GameHarness game = RewardPlay.start_unlocked();
			// Seven debug taps advance the tap quest, whose goal reads 100 taps.
			QuestManager.debug_increment_taps(7, false);
			QuestType[] types = active_types();
			// The old harness is replaced, and the using block disposes only the restarted one.
			game = game.restart(tutorials_done: true, before_start: RewardPlay.hold_daily_gift);
			using (game)
			{
				Assert.Equal(types, active_types());
				Assert.Equal(7d, QuestManager.ActiveQuests[0].Progress);
				Assert.Equal("Tap houses 100 times", QuestManager.ActiveQuests[0].Description);
			}
		}

		[Fact]
		public void a_refresh_is_paid_with_a_token_before_premium_currency_and_rolls_gold_then_silver()
		{
			using GameHarness game = RewardPlay.start_unlocked();
			QuestType[] first = active_types();
			RewardPlay.set_amount(PlayerResourceType.CurrencyPremium, 0);
			RewardPlay.show(game, "on_quests_click");

			// With no premium currency the refresh opens PopupNotEnoughCurrency and the daily
			// count stays 0.
			Assert.True(game.click("on_refresh_click"));
			game.run(1f);
			Assert.Contains("popup PopupNotEnoughCurrency", game.ui());
			Assert.Equal(0, QuestManager.NumRefreshesDaily);

			// 15 premium currency pay for one refresh, leaving 0; it rolls the Gold tier and
			// replaces every quest.
			RewardPlay.set_amount(PlayerResourceType.CurrencyPremium, 15);
			Assert.True(game.click("on_refresh_click"));
			Assert.Equal(0d, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium));
			Assert.Equal(TierType.Gold, QuestManager.CurrentTierType);
			Assert.Empty(active_types().Intersect(first));

			// A held token is spent instead; this second refresh rolls Silver with three distinct
			// quests.
			RewardPlay.set_amount(PlayerResourceType.TokenQuestRefresh, 1);
			Assert.True(game.click("on_refresh_click"));
			Assert.Equal(0d, PlayerResourceManager.get_amount(PlayerResourceType.TokenQuestRefresh));
			Assert.Equal(TierType.Silver, QuestManager.CurrentTierType);
			Assert.Equal(2, QuestManager.NumRefreshesDaily);
			Assert.Equal(3, active_types().Distinct().Count());

			// The daily limit stops refreshes without charging.
			RewardPlay.set_amount(PlayerResourceType.TokenQuestRefresh, 100);
			// From a count of 2, these calls go one past the limit, so the last call is refused
			// and is not charged.
			for (int i = 2; i <= QuestManager.REFRESH_LIMIT; i++)
			{
				QuestManager.refresh_quests();
			}
			Assert.Equal(QuestManager.REFRESH_LIMIT, QuestManager.NumRefreshesDaily);
			Assert.Equal(2d, PlayerResourceManager.get_amount(PlayerResourceType.TokenQuestRefresh));
		}

		[Fact]
		public void new_quests_light_the_menu_badge_until_seen_and_keep_their_cooldown_over_a_restart()
		{
			GameHarness game = RewardPlay.start_unlocked();
			// Five seconds let the quest notice turn on; opening and dismissing the screen clears
			// it.
			game.run(5f);
			Assert.True(NoticeManager.is_notice_active(NoticeType.Quest));
			RewardPlay.show(game, "on_quests_click");
			Assert.True(game.click("ScreenQuests/on_dismiss_click"));
			game.run(5f);
			Assert.False(NoticeManager.is_notice_active(NoticeType.Quest));

			// The quests of a refresh are not rolled again by the next refresh, a restart between.
			RewardPlay.set_amount(PlayerResourceType.TokenQuestRefresh, 2);
			QuestManager.refresh_quests();
			QuestType[] refreshed = active_types();
			game = game.restart(tutorials_done: true, before_start: RewardPlay.hold_daily_gift);
			using (game)
			{
				// Every quest still has its cooldown after the restart, so the next refresh cannot
				// pick them.
				Assert.All(QuestManager.ActiveQuests, x => Assert.True(x.Cooldown > 0));
				QuestManager.refresh_quests();
				Assert.Empty(active_types().Intersect(refreshed));
			}
		}

		[Fact]
		public void quests_stay_locked_until_the_second_session_and_the_first_advisor()
		{
			// In the first session quests are locked with the keep-playing description and every
			// slot empty.
			GameHarness game = GameHarness.start(tutorials_done: true, before_start: RewardPlay.hold_daily_gift);
			Assert.False(QuestManager.IsAvailable);
			Assert.Equal(Localization.Get("DESCRIPTION_LOCKED_KEEP_PLAYING"), QuestManager.DescriptionUnavailable);
			Assert.All(QuestManager.ActiveQuests, Assert.Null);

			game = game.restart(tutorials_done: true, before_start: RewardPlay.hold_daily_gift);
			using (game)
			{
				Assert.Equal(Localization.Get("DESCRIPTION_LOCKED_ADVISOR"), QuestManager.DescriptionUnavailable);
				RewardPlay.set_amount(PlayerResourceType.CurrencyPremium, 15);
				// A refresh while locked charges nothing, rolls nothing and leaves no crate.
				QuestManager.refresh_quests();
				Assert.Equal(15d, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium));
				Assert.Null(QuestManager.get_reward());
				Assert.All(QuestManager.ActiveQuests, Assert.Null);

				// The first advisor unlocks quests at once, clearing the description and filling
				// every slot.
				AdvisorManager.get_advisors(LineageType.Earth, true)[0].increment_count(1, AdvisorSource.Debug);
				Assert.True(QuestManager.IsAvailable);
				Assert.Equal(string.Empty, QuestManager.DescriptionUnavailable);
				Assert.All(QuestManager.ActiveQuests, Assert.NotNull);
			}
		}

		[Fact]
		public void complete_now_takes_a_quest_token_first_and_the_crate_withholds_what_was_paid()
		{
			using GameHarness game = RewardPlay.start_unlocked();
			// Finishing every quest and collecting the crate, then paying 15 premium for a
			// refresh, gives a new set that came from a paid refresh.
			QuestManager.ActiveQuests.ToList().ForEach(x => x.update_progress(x.Goal));
			QuestManager.on_reward_collected(QuestManager.get_reward() as RewardPlayerResource);
			RewardPlay.set_amount(PlayerResourceType.CurrencyPremium, 15);
			QuestManager.refresh_quests();

			RewardPlay.set_amount(PlayerResourceType.CurrencyPremium, 0);
			// With neither premium currency nor quest tokens, complete_now fails and progress
			// stays 0.
			Assert.False(QuestManager.ActiveQuests[0].complete_now());
			Assert.Equal(0d, QuestManager.ActiveQuests[0].Progress);

			RewardPlay.set_amount(PlayerResourceType.TokenQuest, 3);
			// Each quest takes one of the 3 tokens, and a second complete_now on the same quest
			// returns false.
			foreach (QuestBase quest in QuestManager.ActiveQuests)
			{
				Assert.True(quest.complete_now());
				Assert.False(quest.complete_now());
				Assert.Equal(PlayerResourceType.TokenQuest, quest.CompletionType);
			}
			Assert.Equal(0d, PlayerResourceManager.get_amount(PlayerResourceType.TokenQuest));

			// A paid refresh withholds premium currency, a token completion withholds quest tokens.
			for (int i = 0; i < 100; i++)
			{
				// Drawn 100 times because the crate is random: none may be premium currency, quest
				// tokens or refresh tokens, and each must match the current tier.
				RewardPlayerResource reward = QuestManager.get_reward() as RewardPlayerResource;
				Assert.NotNull(reward);
				Assert.DoesNotContain(reward.PlayerResourceType, new[] { PlayerResourceType.CurrencyPremium, PlayerResourceType.TokenQuest, PlayerResourceType.TokenQuestRefresh });
				Assert.Equal(QuestManager.CurrentTierType, reward.TierType);
			}
		}

		[Fact]
		public void quests_roll_over_when_they_expire_unless_a_finished_set_waits_for_its_crate()
		{
			using GameHarness game = RewardPlay.start_unlocked();
			QuestType[] first = active_types();
			// Expiring with 0 rolls a fresh set at once, none from the first, with the next expiry
			// set to Main.Midnight.
			QuestManager.debug_expire_quests_early(0);
			game.frames(2);
			Assert.Empty(active_types().Intersect(first));
			Assert.Equal(Main.Midnight, QuestManager.TimeQuestsExpire);

			QuestType[] second = active_types();
			// A finished set outlives its expiry until its crate is collected, and collecting then
			// rolls a new set.
			QuestManager.ActiveQuests.ToList().ForEach(x => x.update_progress(x.Goal));
			QuestManager.debug_expire_quests_early(0);
			game.frames(2);
			Assert.Equal(second, active_types());
			Assert.True(QuestManager.IsRewardAvailable);

			QuestManager.on_reward_collected(QuestManager.get_reward() as RewardPlayerResource);
			game.frames(2);
			Assert.NotEqual(second, active_types());
			Assert.False(QuestManager.IsRewardAvailable);
		}

		[Fact]
		public void the_franchise_quest_counts_the_levels_above_the_highest_franchise()
		{
			using GameHarness game = RewardPlay.start_unlocked();
			// The third quest counts franchise levels, starting from 0 toward a goal of 10.
			QuestBase quest = QuestManager.ActiveQuests[2];
			Assert.Equal(0d, quest.ProgressInitial);
			Assert.Equal(10d, quest.Goal);

			// Enough soft currency for every upgrade below.
			RewardPlay.set_amount(KingdomManager.ActiveCurrencySoft, 1e15);
			List<BuildingFranchise> franchises = BuildingManager.get_franchises(KingdomManager.ActiveLineageKingdomFirst);
			for (int i = 0; i < 3; i++)
			{
				Assert.True(franchises[0].upgrade(franchises[0].get_upgrade_info()));
			}
			Assert.Equal(3d, quest.Progress);
			// Two levels on the second franchise stay below the first franchise's level, so
			// progress stays at 3.
			for (int i = 0; i < 2; i++)
			{
				Assert.True(franchises[1].upgrade(franchises[1].get_upgrade_info()));
			}
			Assert.Equal(3d, quest.Progress);
		}
	}
}
