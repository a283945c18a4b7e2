/*
 * Runs reward crates, reward popups, the daily gift, the fortune wheel and reward exchange inside
 * a started game held by a GameHarness. Tests click UI handlers by name, advance game time with
 * run or run_until, and check resource amounts, Statistics counters and the text dump from
 * game.ui(). To see what was paid, a test adds a list to the static
 * RewardBase.on_reward_claim_event, so every reward claimed after that point lands in the list.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class RewardTests
	{
		/// <summary>
		/// Keys are set to exactly the Silver crate's price, so zero keys afterwards means the
		/// whole price went to one crate, and the one claim event must then carry the Silver tier
		/// and the CrateKey source.
		/// </summary>
		[Fact]
		public void a_crate_key_opens_a_reward_crate_of_its_tier()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true, before_start: RewardPlay.hold_daily_gift);
			RewardPlay.dismiss_popups(game);
			List<RewardBase> claimed = new List<RewardBase>();
			// Subscribed after dismiss_popups, so rewards paid by the start's popups never reach
			// the list and Assert.Single sees only the crate's reward.
			RewardBase.on_reward_claim_event += claimed.Add;
			ProductRewardCrate crate = ProductManager.ProductsRewardCrate.First(x => x.TierType == TierType.Silver);
			RewardPlay.set_amount(PlayerResourceType.CrateKey, crate.Price.Amount);

			RewardPlay.show(game, "on_reward_crates_click");
			Assert.True(game.click("WidgetProductRewardCrateSilver/on_purchase_click"), game.ui());
			game.run(3f);
			Assert.Equal(0d, PlayerResourceManager.get_amount(PlayerResourceType.CrateKey));
			Assert.Contains("popup PopupReward", game.ui());
			// One crate opened, whatever the keys it took.
			Assert.True(crate.Price.Amount > 1d);
			Assert.Equal(1, Statistics.NumRewardCrates);

			Assert.True(game.click("on_claim_click"));
			game.run(3f);
			RewardPlayerResource reward = Assert.IsType<RewardPlayerResource>(Assert.Single(claimed));
			Assert.Equal(RewardSouce.CrateKey, reward.Source);
			Assert.Equal(TierType.Silver, reward.TierType);
			// Compared with >= because the balance also holds whatever of that resource the player
			// had before the claim.
			Assert.True(PlayerResourceManager.get_amount(reward.PlayerResourceType) >= reward.PlayerResourceDelta.Amount);
			Assert.Empty(game.Errors);
		}

		/// <summary>
		/// Builds a Gold premium reward directly, without a crate, shows it in PopupReward, and
		/// after the claim checks that the stored balance and the premium counter's label both show
		/// the old balance plus the reward.
		/// </summary>
		[Fact]
		public void a_claimed_gem_reward_flies_to_its_counter_brought_over_the_popup()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true, before_start: RewardPlay.hold_daily_gift);
			RewardPlay.dismiss_popups(game);
			double premium = PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium);
			RewardPlayerResource reward = RewardManager.get_reward(TierType.Gold, PlayerResourceType.CurrencyPremium, RewardSouce.CrateKey);
			PopupManager.show<PopupReward>(reward, false, UIShowSource.Untracked);
			game.run(1f);

			Assert.True(game.click("on_claim_click"));
			game.run(3f);
			// For example, 20 premium held and a reward delta of 10 expect 30 in both checks.
			double amount = premium + reward.PlayerResourceDelta.Amount;
			Assert.Equal(amount, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium));
			// The amount is joined in the double's default string form, \s+ spans the newline and
			// indent between the widget and its label, and the closing \n keeps a label of 300
			// from matching an expected 30.
			Assert.Matches(@"m_widget_currency_premium:\s+label m_label: " + amount + "\n", game.ui());
			Assert.Empty(game.Errors);
		}

		/// <summary>
		/// Saved statistics written before the start make the reward popup offer a swap for a
		/// video; after the video the offer gives way to the success display, and the only claim is
		/// an AdVideo reward, with no popup left open.
		/// </summary>
		[Fact]
		public void a_reward_swapped_for_a_video_shows_once_and_is_claimed()
		{
			// A player of level 3 with eight crates opened is offered the swap.
			using GameHarness game = GameHarness.start(tutorials_done: true, before_start: () =>
			{
				RewardPlay.hold_daily_gift();
				SaveSystem.set_int("Statistics::NumRewardCrates", 8);
				SaveSystem.set_int("Statistics::MaxFranchiseTier::Earth", 2);
			});
			RewardPlay.dismiss_popups(game);
			List<RewardBase> claimed = new List<RewardBase>();
			RewardBase.on_reward_claim_event += claimed.Add;
			PopupManager.show<PopupReward>(RewardManager.get_reward(TierType.Gold, PlayerResourceType.CurrencyPremium, RewardSouce.CrateKey), false, UIShowSource.Untracked);
			game.run(1f);
			Assert.Contains("display m_display_incent_offer", game.ui());

			Assert.True(game.click("on_watch_video_click"));
			game.run(2f);
			Assert.DoesNotContain("display m_display_incent_offer", game.ui());
			Assert.Contains("display m_display_incent_success", game.ui());
			Assert.True(game.click("on_claim_click"));
			game.run(3f);
			RewardPlayerResource reward = Assert.IsType<RewardPlayerResource>(Assert.Single(claimed));
			// The source is AdVideo, so the crate reward first shown was replaced rather than
			// claimed along with the swap.
			Assert.Equal(RewardSouce.AdVideo, reward.Source);
			Assert.False(PopupManager.is_any_active(true), game.ui());
			Assert.Empty(game.Errors);
		}

		/// <summary>
		/// Four keys serve as an amount below the Silver price: the click lands, but no reward
		/// popup opens, the keys stay at four and no claim event fires.
		/// </summary>
		[Fact]
		public void a_crate_without_enough_keys_stays_shut()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true, before_start: RewardPlay.hold_daily_gift);
			RewardPlay.dismiss_popups(game);
			List<RewardBase> claimed = new List<RewardBase>();
			RewardBase.on_reward_claim_event += claimed.Add;
			RewardPlay.set_amount(PlayerResourceType.CrateKey, 4);

			RewardPlay.show(game, "on_reward_crates_click");
			Assert.True(game.click("WidgetProductRewardCrateSilver/on_purchase_click"));
			game.run(3f);
			Assert.DoesNotContain("popup PopupReward", game.ui());
			Assert.Equal(4d, PlayerResourceManager.get_amount(PlayerResourceType.CrateKey));
			Assert.Empty(claimed);
		}

		/// <summary>
		/// Queries the reward table with no UI: some resource types yield no reward, a
		/// TokenProfitBoost request at Bronze comes back as SoftA currency, amounts fall in ranges
		/// tied to their kind, and a reward pays only on its first claim.
		/// </summary>
		[Fact]
		public void reward_tiers_offer_only_what_the_player_can_use_in_amounts_of_its_kind()
		{
			using GameHarness game = RewardPlay.start_unlocked();
			Assert.Null(RewardManager.get_reward(TierType.Bronze, PlayerResourceType.CurrencySoftB, RewardSouce.CrateKey));
			Assert.Null(RewardManager.get_reward(TierType.Bronze, PlayerResourceType.TokenQuest, RewardSouce.CrateKey));
			Assert.Equal(KingdomType.DustValley, KingdomManager.get_max_kingdom_unlocked(LineageType.Earth));
			Assert.Equal(PlayerResourceType.CurrencySoftA, RewardManager.get_reward(TierType.Bronze, PlayerResourceType.TokenProfitBoost, RewardSouce.CrateKey).PlayerResourceType);

			// Soft currency is counted in seconds of income.
			double income = BuildingManager.get_max_income_per_second(PlayerResourceType.CurrencySoftA);
			RewardPlayerResource soft = RewardManager.get_reward(TierType.Bronze, PlayerResourceType.CurrencySoftA, RewardSouce.CrateKey);
			// The bounds are 600 and 1200 seconds of max income rounded up, so an income of 2.5
			// per second allows 1500 to 3000.
			Assert.InRange(soft.PlayerResourceDelta.Amount, Math.Ceiling(600 * income), Math.Ceiling(1200 * income));

			RewardPlayerResource premium = RewardManager.get_reward(TierType.Gold, PlayerResourceType.CurrencyPremium, RewardSouce.CrateKey);
			double amount = premium.PlayerResourceDelta.Amount;
			Assert.InRange(amount, 8, 15);
			double before = PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium);
			// The second claim returns false, and the balance check below shows that only the
			// first one paid.
			Assert.True(premium.claim());
			Assert.False(premium.claim());
			Assert.Equal(before + amount, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium));
		}

		/// <summary>
		/// The first start holds the gift and is disposed at once, only to read a new player's
		/// premium; the second pays the first gift of 5, starts the streak and the countdown, and a
		/// restart moments later pays nothing more.
		/// </summary>
		[Fact]
		public void the_daily_gift_is_collected_once_a_day_and_the_first_pays_five_gems()
		{
			// A new player's premium currency, read where no gift shows: the gift may pay as the start ends.
			double premium;
			using (GameHarness held = GameHarness.start(tutorials_done: true, before_start: RewardPlay.hold_daily_gift))
			{ premium = PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium); }
			// Not in a using because the variable is reassigned by restart, and the using block
			// further down disposes the restarted game.
			GameHarness game = GameHarness.start(tutorials_done: true);
			RewardPlay.dismiss_popups(game, "PopupDailyGift");
			Assert.Contains("popup PopupDailyGift", game.ui());
			Assert.Equal(premium + 5, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium));
			Assert.Equal(1, DailyGiftManager.ConsecutiveDays);
			Assert.Equal(1, Statistics.NumDailyGiftCollected);
			// 86400 seconds is one day; the lower bound allows 400 seconds for the start and the
			// checks to take.
			Assert.InRange(DailyGiftManager.SecondsUntilGiftReady, 86000, 86400);

			game.run(5f);
			Assert.True(game.click("on_collect_click"));
			game.run(2f);
			Assert.DoesNotContain("PopupDailyGift", game.ui());

			premium = PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium);
			game = game.restart(tutorials_done: true);
			using (game)
			{
				RewardPlay.dismiss_popups(game, "PopupDailyGift");
				Assert.DoesNotContain("PopupDailyGift", game.ui());
				Assert.Equal(premium, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium));
			}
		}

		/// <summary>
		/// Restarts with the gift ready some hours back: one hour back the streak grows from the
		/// first start's 1 to 2, thirty hours back it starts over at 1, and either way the payout
		/// is 1, 3 or 5 premium.
		/// </summary>
		[Theory]
		[InlineData(-1, 2)]
		[InlineData(-30, 1)]
		public void a_gift_collected_before_it_expires_keeps_the_streak(int hours_since_ready, int days)
		{
			GameHarness game = GameHarness.start(tutorials_done: true);
			RewardPlay.dismiss_popups(game);
			double premium = PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium);
			game = game.restart(tutorials_done: true, before_start: () => DailyGiftManager.DateGiftReady = DateTime.UtcNow.AddHours(hours_since_ready));
			using (game)
			{
				RewardPlay.dismiss_popups(game, "PopupDailyGift");
				Assert.Equal(days, DailyGiftManager.ConsecutiveDays);
				Assert.Contains(PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium) - premium, new[] { 1d, 3d, 5d });
			}
		}

		/// <summary>
		/// The token is taken at the click, 2 becoming 1, and the first prize of 1 or 2 bronze
		/// gacha tokens is already paid by then; after the spin completes Statistics shows one
		/// token spent.
		/// </summary>
		[Fact]
		public void a_wheel_spin_spends_a_token_and_pays_the_scripted_first_reward()
		{
			using GameHarness game = RewardPlay.start_unlocked();
			RewardPlay.set_amount(PlayerResourceType.TokenFortuneWheel, 2);
			double gacha = PlayerResourceManager.get_amount(PlayerResourceType.TokenGachaBronze);
			RewardPlay.show(game, "on_fortune_wheel_click");
			// The token pack on sale is named by the screen, not as premium currency.
			Assert.DoesNotContain("m_label_amount: 0 Gems", game.ui());

			bool is_spin_complete = false;
			ScreenFortuneWheel.on_spin_complete_event += () => is_spin_complete = true;
			Assert.True(game.click("on_spin_click"), game.ui());
			Assert.Equal(1d, PlayerResourceManager.get_amount(PlayerResourceType.TokenFortuneWheel));
			Assert.Contains(PlayerResourceManager.get_amount(PlayerResourceType.TokenGachaBronze) - gacha, new[] { 1d, 2d });
			Assert.True(game.run_until(() => is_spin_complete, 30f));
			Assert.Equal(1d, Statistics.get_num_spent(PlayerResourceType.TokenFortuneWheel));
			Assert.Empty(game.Errors);
		}

		[Fact]
		public void the_wheel_prize_counter_counts_up_when_its_flyoffs_land()
		{
			using GameHarness game = RewardPlay.start_unlocked();
			RewardPlay.set_amount(PlayerResourceType.TokenFortuneWheel, 2);
			RewardPlay.show(game, "on_fortune_wheel_click");
			bool is_spin_complete = false;
			ScreenFortuneWheel.on_spin_complete_event += () => is_spin_complete = true;

			// The first prize flies to this counter, the second (gems) to the HUD's.
			foreach (PlayerResourceType type in new[] { PlayerResourceType.TokenGachaBronze, PlayerResourceType.CurrencyPremium })
			{
				// The handler only ever sets the flag true, so it is cleared before each spin, or
				// the second wait would pass at once.
				is_spin_complete = false;
				Assert.True(game.click("on_spin_click"), game.ui());
				Assert.True(game.run_until(() => is_spin_complete, 30f));
				game.run(3f);
				Assert.Matches(@"m_widget_player_resource:\s+label m_label: " + PlayerResourceManager.get_amount(type) + "\n", game.ui());
			}
		}

		/// <summary>
		/// Draws 300 wheel rewards: a jackpot comes only after all preset rewards and with the
		/// cooldown at or below zero, and resets it to 10; any other reward lowers it by one.
		/// </summary>
		[Fact]
		public void wheel_jackpots_wait_for_the_presets_and_the_cooldown()
		{
			using GameHarness game = RewardPlay.start_unlocked();
			FortuneWheelManager.fetch_rewards();
			Assert.Null(FortuneWheelManager.fetch_reward_won());

			RewardPlay.set_amount(PlayerResourceType.TokenFortuneWheel, 300);
			int jackpots = 0;
			for (int i = 0; i < 300; i++)
			{
				int cooldown = FortuneWheelManager.JackpotCooldown;
				RewardPlayerResource reward = FortuneWheelManager.fetch_reward_won();
				if (FortuneWheelManager.is_jackpot(reward))
				{
					jackpots++;
					Assert.True(i >= RewardManager.PRESET_REWARDS.Length && cooldown <= 0);
					Assert.Equal(10, FortuneWheelManager.JackpotCooldown);
				}
				else
				{
					// The cooldown keeps falling past zero while no jackpot comes, e.g. 0 becomes
					// -1.
					Assert.Equal(cooldown - 1, FortuneWheelManager.JackpotCooldown);
				}
			}
			Assert.True(jackpots > 0);
			// 300 tokens spent down to zero by 300 draws shows that each fetch_reward_won takes
			// one token.
			Assert.Equal(0d, PlayerResourceManager.get_amount(PlayerResourceType.TokenFortuneWheel));
		}

		[Fact]
		public void wheel_videos_give_a_token_each_up_to_the_daily_limit()
		{
			using GameHarness game = RewardPlay.start_unlocked();
			RewardPlay.set_amount(PlayerResourceType.TokenFortuneWheel, 0);
			RewardPlay.show(game, "on_fortune_wheel_click");
			for (int i = 0; i < ABVariables.FORTUNE_WHEEL_NUM_DAILY_VIDEOS.Value; i++)
			{
				Assert.True(FortuneWheelManager.IsIncentAvailable);
				Assert.True(game.click("on_watch_video_click"), game.ui());
				game.run(2f);
				Assert.True(game.click("on_claim_click"), game.ui());
				game.run(3f);
				Assert.Equal(1d, PlayerResourceManager.get_amount(PlayerResourceType.TokenFortuneWheel));
				Assert.Matches(@"m_widget_player_resource_token:\s+label m_label: 1\n", game.ui());

				// The token's spin shows in the video's place until it is spent (a token won is dropped).
				Assert.True(game.click("on_spin_click"));
				// Zeroing the count right after the spin click makes each pass start empty, so the
				// exact check for one token holds after the next video.
				RewardPlay.set_amount(PlayerResourceType.TokenFortuneWheel, 0);
				game.run(10f);
			}
			Assert.False(FortuneWheelManager.IsIncentAvailable);
			Assert.False(game.click("ScreenFortuneWheel/on_watch_video_click"));
		}

		/// <summary>
		/// Exchanges the same Silver premium reward 50 times so any variation between picks is
		/// covered; the incent exchange yields nothing for this reward.
		/// </summary>
		[Fact]
		public void an_exchanged_reward_is_of_another_type_and_the_same_tier()
		{
			using GameHarness game = RewardPlay.start_unlocked();
			RewardPlayerResource reward = RewardManager.get_reward(TierType.Silver, PlayerResourceType.CurrencyPremium, RewardSouce.CrateKey);
			for (int i = 0; i < 50; i++)
			{
				RewardPlayerResource exchanged = RewardManager.fetch_exchange_reward(reward, RewardSouce.AdVideo) as RewardPlayerResource;
				Assert.NotEqual(PlayerResourceType.CurrencyPremium, exchanged.PlayerResourceType);
				Assert.Equal(TierType.Silver, exchanged.TierType);
				Assert.Equal(RewardSouce.AdVideo, exchanged.Source);
			}
			Assert.Null(RewardManager.fetch_incent_exchange_reward(reward, RewardSouce.AdVideo));
		}
	}
}
