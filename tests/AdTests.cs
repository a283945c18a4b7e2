/*
 * Drives the whole game through GameHarness to check when ads and in-game offers appear. Each test
 * starts a fresh game, clicks UI handlers by name and advances simulated time with run, then
 * checks the harness log, the managers' static state and saved values. Save keys seeded in
 * before_start shape the player before the game loads. Debug skips and direct SaveSystem writes
 * move cooldowns and reset times during a test. visit_shop and watch_fortune_wheel_video are the
 * shared routes that trigger the map placement and the rewarded video.
 */
using System.Linq;
using Xunit;

namespace Tests
{
	public class AdTests
	{
		/// <summary>
		/// A returning player past the required level, installed long ago.
		/// </summary>
		private static GameHarness start_veteran()
		{
			// The values are written in before_start so they are already saved when the game
			// loads: tier 5 on Earth, a third session and an install time of 1000.
			return GameHarness.start(tutorials_done: true, before_start: () =>
			{
				SaveSystem.set_int("Statistics::MaxFranchiseTier::Earth", 5);
				SaveSystem.set_int("Main::Session", 3);
				SaveSystem.set_double("Main::InstallTime", 1000d);
			});
		}

		/// <summary>
		/// Leaving a screen for the map is the ScreenMapShow placement; the request waits for the map.
		/// </summary>
		private static void visit_shop(GameHarness game)
		{
			// Clears the popups queued at start. The loop ends once none is active or no dismiss
			// handler can be clicked, so it cannot spin on a popup without that button.
			while (PopupManager.is_any_active() && game.click("on_dismiss_click")) { game.run(0.5f); }
			game.run(6f);
			Assert.True(game.click("on_shop_click"));
			game.run(1f);
			Assert.True(game.click("on_dismiss_click"));
			// The two seconds after leaving the shop give the map placement time to run before the
			// caller counts log lines.
			game.run(2f);
		}

		private static int num_shown(GameHarness game, string provider)
		{
			// ScreenMapShow_Internal shares the ScreenMapShow prefix, so both external and
			// internal lines match the start. Only the provider at the end tells them apart.
			return game.Log.Count(x => x.StartsWith("AdSystem: interstitial ScreenMapShow") && x.EndsWith("shown by " + provider));
		}

		[Fact]
		public void a_placement_shows_an_external_interstitial_only_when_its_rules_allow()
		{
			using (GameHarness game = GameHarness.start(tutorials_done: true))
			{
				// A new player gets the game's own offers in place of ads.
				visit_shop(game);
				// A fresh game without before_start is a new player. No external interstitial is
				// logged, and the internal sale offer is shown instead.
				Assert.Equal(0, num_shown(game, AdSystem.PROVIDER_EXTERNAL));
				Assert.True(game.logged("interstitial ScreenMapShow_Internal shown by InternalInterstitialCurrencyPremiumSale"));
			}

			using (GameHarness game = start_veteran())
			{
				visit_shop(game);
				Assert.Equal(1, num_shown(game, AdSystem.PROVIDER_EXTERNAL));
				// Once the shown ad is dismissed, the last placement and status are recorded and
				// the external cooldown starts.
				Assert.Equal("ScreenMapShow", AdManager.LastPlacementName);
				Assert.Equal("Dismissed", AdManager.LastStatus);
				Assert.True(AdManager.IsExternalInterstitialOnCooldown);

				// Within the cooldown the placement falls back to the internal waterfall.
				visit_shop(game);
				// The count is still 1 because the second visit falls inside the cooldown.
				Assert.Equal(1, num_shown(game, AdSystem.PROVIDER_EXTERNAL));
			}
		}
	
		[Fact]
		public void the_external_frequency_cap_stops_external_ads_until_its_window_ends()
		{
			using GameHarness game = start_veteran();
			// Only the per-ad cooldown is skipped before each of the four visits, so the frequency
			// cap stays in force. The first three visits show an external ad and the fourth shows
			// none, so the count stops at 3.
			for (int i = 0; i < 4; ++i)
			{
				AdManager.debug_skip_external_interstitial_cooldown();
				visit_shop(game);
			}
			Assert.Equal(3, num_shown(game, AdSystem.PROVIDER_EXTERNAL));
			Assert.True(AdManager.IsExternalInterstitialCappedOut);

			// Each ad's pause saved the game, so the cloud save falls due first and keeps the game
			// busy until the local save joins it.
			Assert.True(game.run_until(() => !Main.IsWaitingForSave, 30f));
			// With both the cap window and the cooldown skipped, the fifth visit shows an external
			// ad again, raising the count to 4.
			AdManager.debug_skip_external_frequency_cap_cooldown();
			AdManager.debug_skip_external_interstitial_cooldown();
			visit_shop(game);
			Assert.Equal(4, num_shown(game, AdSystem.PROVIDER_EXTERNAL));
		}

		[Fact]
		public void a_real_money_purchase_ends_external_ads_and_the_banner()
		{
			using GameHarness game = start_veteran();
			Assert.True(AdManager.IsBannerAdPossible);
			// The next purchase is marked to complete, and the product is finalized directly with
			// the IAP source, so it counts as a real-money purchase.
			IAPManager.test_complete_next_purchase(true);
			ProductManager.get_product(ProductIAPCurrencyPremium.Variant.One).finalize_purchase(ProductSource.IAP);

			Assert.False(AdManager.IsBannerAdPossible);
			visit_shop(game);
			Assert.Equal(0, num_shown(game, AdSystem.PROVIDER_EXTERNAL));
		}

		/// <summary>
		/// Watches the fortune wheel's video from the menu and claims what it pays.
		/// </summary>
		private static void watch_fortune_wheel_video(GameHarness game)
		{
			while (PopupManager.is_any_active() && game.click("on_dismiss_click")) { game.run(0.5f); }
			// Removing all wheel tokens first makes the later amount exactly what the video paid:
			// 1 in the first case, 0 at the limit.
			PlayerResourceManager.remove_all(PlayerResourceType.TokenFortuneWheel, PlayerResourceSource.Debug);
			// The wheel opens from the second session with an advisor.
			SaveSystem.set_int("Main::Session", 2);
			AdvisorManager.get_advisors(LineageType.Earth, true)[0].increment_count(1, AdvisorSource.Debug);
			Assert.True(game.click("on_menu_click"));
			game.run(1f);
			Assert.True(game.click("on_fortune_wheel_click"));
			game.run(1f);
			// The watch and claim clicks are not asserted, so the helper also serves the case
			// where no video can play.
			game.click("ScreenFortuneWheel/on_watch_video_click");
			game.run(2f);
			game.click("on_claim_click");
			game.run(2f);
		}

		[Fact]
		public void a_rewarded_video_pays_its_reward_within_the_daily_video_limit()
		{
			using (GameHarness game = GameHarness.start(tutorials_done: true))
			{
				watch_fortune_wheel_video(game);
				Assert.True(game.logged("AdSystem: rewarded video default_video watched"));
				Assert.Equal(1, IncentivizeManager.NumVideosWatched);
				Assert.Equal(1d, PlayerResourceManager.get_amount(PlayerResourceType.TokenFortuneWheel));
			}

			// At the daily limit no video plays and nothing is paid, until the daily reset clears the
			// count.
			using (GameHarness game = GameHarness.start(tutorials_done: true, before_start: () =>
			{
				// The count starts at the global limit and the reset time at double.MaxValue, so
				// the daily reset never falls due while the test runs.
				SaveSystem.set_int("IncentivizeManager::NumVideos", ABVariables.VIDEO_GLOBAL_LIMIT.Value);
				SaveSystem.set_double("IncentivizeManager::TimeVideoReset", double.MaxValue);
			}))
			{
				watch_fortune_wheel_video(game);
				Assert.False(game.logged("AdSystem: rewarded video"));
				Assert.Equal(0d, PlayerResourceManager.get_amount(PlayerResourceType.TokenFortuneWheel));

				// A reset time of 0 is already past, so the next check of the video limit finds
				// the reset due.
				SaveSystem.set_double("IncentivizeManager::TimeVideoReset", 0d);
				Assert.True(IncentivizeManager.IsVideoAvailable);
				Assert.Equal(0, IncentivizeManager.NumVideosWatched);
			}
		}
	
		[Fact]
		public void offer_wall_points_are_banked_per_provider_until_collected_from_the_vault()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true);
			while (PopupManager.is_any_active() && game.click("on_dismiss_click")) { game.run(0.5f); }
			double keys = PlayerResourceManager.get_amount(PlayerResourceType.CrateKey);
			double premium = PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium);

			// Points are traced per source. The debug call banks 3 with IronSource and the
			// tutorial crate keys add 2 there, giving 5. The tutorial premium currency banks 7
			// with Tapjoy, while the 9 from the IAP source is not banked, leaving Tapjoy at 7.
			AdSystem.debug_add_offer_wall_points("IronSource", 3);
			IncentivizeManager.add_offer_wall_points(new PlayerResourceDelta(PlayerResourceType.CrateKey, 2d), PlayerResourceSource.Tutorial);
			IncentivizeManager.add_offer_wall_points(new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, 7d), PlayerResourceSource.Tutorial);
			IncentivizeManager.add_offer_wall_points(new PlayerResourceDelta(PlayerResourceType.CurrencyPremium, 9d), PlayerResourceSource.IAP);
			Assert.Equal(5d, IncentivizeManager.get_points(IncentType.IronSource));
			Assert.Equal(7d, IncentivizeManager.get_points(IncentType.Tapjoy));
			// Banking pays nothing yet: the crate key amount is unchanged until the vault is
			// collected.
			Assert.Equal(keys, PlayerResourceManager.get_amount(PlayerResourceType.CrateKey));

			Assert.True(game.click("on_menu_click"));
			game.run(1f);
			Assert.True(game.click("on_reward_crates_click"));
			game.run(1f);
			Assert.True(game.click("ScreenRewardCrates/on_iron_source_click"));
			game.run(1f);
			Assert.NotNull(game.find<PopupRewardVault>());
			Assert.True(game.click("PopupRewardVault/on_collect_click"));
			game.run(2f);
			// Collecting the IronSource vault pays all 5 banked points as crate keys and empties
			// that bank.
			Assert.Equal(keys + 5d, PlayerResourceManager.get_amount(PlayerResourceType.CrateKey));
			Assert.False(IncentivizeManager.has_points(IncentType.IronSource));

			// The menu's Tapjoy button opens the vault for its points, paid and flown as premium currency.
			Assert.True(game.click("PopupRewardVault/on_dismiss_click"));
			game.run(1f);
			Assert.True(game.click("on_menu_click"));
			game.run(1f);
			Assert.True(game.click("ScreenMenu/on_tapjoy_click"));
			game.run(1f);
			Assert.True(game.click("PopupRewardVault/on_collect_click"));
			// The flyoff is checked right after the click, before any time runs. The currency
			// total is checked only after two seconds.
			Assert.True(FlyoffManager.is_any_active(PlayerResourceType.CurrencyPremium));
			game.run(2f);
			Assert.Equal(premium + 7d, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium));
			Assert.False(IncentivizeManager.has_points(IncentType.Tapjoy));
		}
	
		[Fact]
		public void an_internal_interstitial_shows_the_first_offer_of_the_waterfall_its_rules_allow()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true, before_start: () =>
				SaveSystem.set_int("Statistics::MaxFranchiseTier::Earth", ABVariables.STARTER_PACK_REQUIRED_LEVEL.Value));
			// The waterfall the remote configuration gives the placement.
			InternalInterstitialAdapter.add_placement("ScreenMapShow", new[] { "InternalInterstitialStarterPack", "InternalInterstitialMidasTap" });

			visit_shop(game);
			PopupStarterPack popup = game.find<PopupStarterPack>();
			Assert.NotNull(popup);
			Assert.Contains("label m_label_price: $0.99", game.ui());
			Assert.True(game.logged("interstitial ScreenMapShow_Internal shown by InternalInterstitialStarterPack"));
			Assert.True(game.click("on_dismiss_click"));
			game.run(1f);
			Assert.True(popup.IsDeclined);

			// The popup interstitials share a cooldown; after it the starter pack waits for its day.
			visit_shop(game);
			// Right after the declined popup, the shared cooldown blocks both offers, so the
			// adapter logs that it has nothing to show.
			Assert.True(game.logged("InternalInterstitialAdapter: nothing to show for ScreenMapShow_Internal"));
			// Setting the last show time to now minus the cooldown ends the shared cooldown. The
			// declined starter pack is then passed over, and the next offer, MidasTap, is shown.
			SaveSystem.set_double("InternalInterstitialPopupBase::TimeLastShown", Main.CurrentTime - ABVariables.INTERSTITIALS_COOLDOWN_EXTERNAL.Value);
			visit_shop(game);
			Assert.NotNull(game.find<PopupMidasTap>());
			Assert.Null(game.find<PopupStarterPack>());
		}
	
		[Fact]
		public void the_sale_interstitial_starts_a_sale_of_premium_currency_once_a_week()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true);
			InternalInterstitialAdapter.add_placement("ScreenMapShow", new[] { "InternalInterstitialCurrencyPremiumSale" });
			Assert.False(CurrencyPremiumSale.IsAvailable);

			visit_shop(game);
			Assert.NotNull(game.find<PopupCurrencyPremium>());
			Assert.Contains("label m_label_price: $0.99", game.ui());
			Assert.True(CurrencyPremiumSale.IsAvailable);
			Assert.True(ProductManager.get_product(ProductIAPCurrencyPremium.Variant.One).IsOnSale);
			// Showing the sale puts the next chance a full week away. The comparison uses 0
			// decimal places.
			Assert.Equal(Main.SECONDS_IN_WEEK, InternalInterstitialCurrencyPremiumSale.SecondsUntilCanShow, 0);
			Assert.True(game.click("on_shop_click"));
			game.run(1f);
			// A sale timer reading 23: means just under a day is left on the sale shortly after it
			// started.
			Assert.Contains("label m_label_timer_sale: 23:", game.ui());
		}
	}
}
