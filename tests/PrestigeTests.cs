/*
 * Plays prestige through EconomyTests.start and the prestige screen. Soft currency is added by
 * hand, the potential prestige currency is checked, and a reset, premium or token-rebuild prestige
 * is run through its popups. Other tests buy perks with prestige currency, claim an achievement
 * tier, read the statistics page and add VIP points or video time. Each is checked against income,
 * resource amounts, statistics and VIPManager, with fixed figures such as 2 prestige currency for
 * 4e12 soft currency taken as expectations of the game's formulas.
 */
using System;
using Xunit;

namespace Tests
{
	/// <summary>
	/// Prestige, perks, the statistics and achievements pages, and VIP.
	/// </summary>
	public class PrestigeTests
	{
		/// <summary>
		/// Aliases for the two currencies that every test here adds and checks.
		/// </summary>
		private const PlayerResourceType SOFT = PlayerResourceType.CurrencySoftA;
		private const PlayerResourceType PRESTIGE = PlayerResourceType.CurrencyPrestigeA;

		private static double amount(PlayerResourceType type) { return PlayerResourceManager.get_amount(type); }
		private static void add(PlayerResourceType type, double value) { PlayerResourceManager.add_amount(type, value, PlayerResourceSource.Debug); }

		/// <summary>
		/// Opens ScreenPrestige directly through ScreenManager, waits a second for it, then presses
		/// prestige; the two frames let the resulting popup become active before callers check it.
		/// </summary>
		private static void open_prestige(GameHarness game)
		{
			ScreenManager.show<ScreenPrestige>(UIShowSource.ScreenMenuButtonPrestige);
			game.run(1f);
			Assert.True(game.click("on_prestige_click"));
			game.frames(2);
		}

		[Fact]
		public void a_prestige_with_reset_pays_the_prestige_currency_and_starts_the_lineage_over()
		{
			using GameHarness game = EconomyTests.start();
			// A bought franchise gives the reset something to clear.
			game.click("FireworkFoundry/on_for_sale_click");
			add(SOFT, 4e12);
			// 4e12 soft currency yields a potential of 2 prestige currency.
			Assert.Equal(2d, PlayerManager.get_potential_currency_prestige());

			open_prestige(game);
			Assert.True(PopupManager.is_active<PopupPrestigeConfirmation>());
			Assert.True(game.click("m_button_reset"));
			// The rebuild popup appearing marks the end of the reset.
			Assert.True(game.run_until(() => PopupManager.is_active<PopupRebuild>(), 10f));

			Assert.Equal(2d, amount(PRESTIGE));
			Assert.Equal(1, Statistics.get_num_prestiges(LineageType.Earth));
			Assert.False(BuildingManager.get_franchise(FranchiseType.FireworkFoundry).IsPurchased);
			Assert.True(BuildingManager.get_house(KingdomType.DustValley).IsPurchased);
			// Soft currency restarts at 5 × (1 + 2 × 0.1) = 6, scaled by the 2 prestige currency
			// now owned.
			Assert.Equal(5d * (1d + 2d * 0.1d), amount(SOFT), 6);
			// 2 prestige currency give an income bonus of 0.04, that is 0.02 each.
			Assert.Equal(0.04d, PlayerManager.get_prestige_income_bonus(LineageType.Earth), 6);

			// Declining the rebuild shows the prestige screen with the new currency.
			Assert.True(game.click("PopupRebuild/on_decline_click"));
			game.run(1f);
			Assert.True(ScreenManager.is_active<ScreenPrestige>());

			// With nothing to claim, the claim button refuses a second prestige.
			game.run(5f);
			// The click's result is not asserted, only that neither prestige popup opens.
			game.click("on_prestige_click");
			game.frames(2);
			Assert.False(PopupManager.is_active<PopupPrestigeConfirmation>() || PopupManager.is_active<PopupPrestigeWarning>());
		}

		[Fact]
		public void a_rebuild_paid_with_a_prestige_token_restores_the_cleared_buildings()
		{
			using GameHarness game = EconomyTests.start();
			add(SOFT, 4e12);
			game.click("FireworkFoundry/on_for_sale_click");
			// Buying in MotoCity raises the highest kingdom unlocked, which the reset brings back
			// to DustValley.
			game.click("MotoCity/on_for_sale_click");
			open_prestige(game);
			game.click("m_button_reset");
			Assert.True(game.run_until(() => PopupManager.is_active<PopupRebuild>(), 10f));
			Assert.Equal(KingdomType.DustValley, KingdomManager.get_max_kingdom_unlocked());

			// One prestige token pays for the rebuild: the foundry returns at level 1, MotoCity is
			// unlocked again, and the 2 prestige currency stay.
			add(PlayerResourceType.TokenPrestige, 1);
			Assert.True(game.click("PopupRebuild/on_purchase_click"));
			Assert.Equal(0d, amount(PlayerResourceType.TokenPrestige));
			Assert.Equal(1, BuildingManager.get_franchise(FranchiseType.FireworkFoundry).Level);
			Assert.Equal(KingdomType.MotoCity, KingdomManager.get_max_kingdom_unlocked());
			Assert.Equal(2d, amount(PRESTIGE));
		}

		[Fact]
		public void a_premium_prestige_keeps_the_buildings_for_its_price()
		{
			using GameHarness game = EconomyTests.start();
			game.click("FireworkFoundry/on_for_sale_click");
			add(SOFT, 9e12);
			add(PlayerResourceType.CurrencyPremium, 100);
			// Read before the purchase so the 100 price can be checked as a delta.
			double spent = Statistics.get_num_spent(PlayerResourceType.CurrencyPremium);

			open_prestige(game);
			Assert.True(game.click("m_button_premium"));
			game.frames(2);
			Assert.True(game.click("PopupConfirmationPremium/on_confirm_click"));
			Assert.True(game.run_until(() => ScreenManager.is_active<ScreenPrestige>(), 10f));

			// 9e12 soft currency gives 3 prestige currency.
			Assert.Equal(3d, amount(PRESTIGE));
			Assert.Equal(spent + 100d, Statistics.get_num_spent(PlayerResourceType.CurrencyPremium));
			Assert.True(BuildingManager.get_franchise(FranchiseType.FireworkFoundry).IsPurchased);
			// Soft currency is kept rather than reset.
			Assert.True(amount(SOFT) > 9e12);
			// What was earned since counts no more: the same currency gives nothing more.
			Assert.Equal(0d, PlayerManager.get_potential_currency_prestige());
		}

		[Fact]
		public void a_premium_prestige_without_the_price_offers_premium_currency()
		{
			using GameHarness game = EconomyTests.start();
			add(SOFT, 4e12);
			open_prestige(game);
			// Without the 100 premium currency, the premium button opens PopupNotEnoughCurrency
			// and pays no prestige currency.
			game.click("m_button_premium");
			Assert.True(PopupManager.is_active<PopupNotEnoughCurrency>());
			Assert.Equal(0d, amount(PRESTIGE));
		}

		[Fact]
		public void a_premature_prestige_warns_first_and_an_unavailable_one_does_nothing()
		{
			using GameHarness game = EconomyTests.start();
			// 1e11 soft currency is not enough to prestige, so the button neither warns nor
			// confirms and the screen stays active.
			add(SOFT, 1e11);
			Assert.False(PlayerManager.is_prestige_available(LineageType.Earth));
			ScreenManager.show<ScreenPrestige>(UIShowSource.ScreenMenuButtonPrestige);
			game.run(1f);
			game.click("on_prestige_click");
			Assert.True(ScreenManager.is_active<ScreenPrestige>());
			Assert.False(PopupManager.is_active<PopupPrestigeConfirmation>() || PopupManager.is_active<PopupPrestigeWarning>());

			// Owning 20 prestige currency, a gain of 2 is under half the suggested fifth of it.
			add(PRESTIGE, 20);
			// Added to the earlier 1e11, this raises the potential to 2, against the 20 already
			// owned.
			add(SOFT, 4.84e14);
			Assert.Equal(2d, PlayerManager.get_potential_currency_prestige());
			game.run(1f);
			game.click("on_prestige_click");
			// The warning comes first, and confirming it leads on to the normal confirmation
			// popup.
			Assert.True(PopupManager.is_active<PopupPrestigeWarning>());
			Assert.True(game.click("PopupPrestigeWarning/on_confirm_click"));
			game.run(1f);
			Assert.True(PopupManager.is_active<PopupPrestigeConfirmation>());
		}

		[Fact]
		public void a_perk_bought_with_prestige_currency_multiplies_income()
		{
			using GameHarness game = EconomyTests.start();
			game.click("FireworkFoundry/on_for_sale_click");
			double income = BuildingManager.IncomePerSecond;
			// 2 prestige currency alone raise income by 4 percent.
			add(PRESTIGE, 2);
			Assert.Equal(income * 1.04d, BuildingManager.IncomePerSecond, 6);

			ScreenManager.show<ScreenPrestige>(UIShowSource.ScreenMenuButtonPrestige);
			game.run(1f);
			// The first Earth perk costs 1 of the 2 prestige currency and doubles income; the one
			// currency left gives a 2 percent bonus, so income × 1.02 × 2.
			Assert.True(game.click("EarthIncome01/on_click"));
			Assert.True(PerkManager.get_perks(LineageType.Earth)[0].IsActive);
			Assert.Equal(1d, amount(PRESTIGE));
			Assert.Equal(income * 1.02d * 2d, BuildingManager.IncomePerSecond, 6);

			// The next perk needs 5 prestige currency owned: it is listed but cannot be bought.
			game.run(2f);
			// The refused purchase opens PopupGenericMessage and leaves the single currency.
			game.click("EarthTapIncome01/on_click");
			Assert.False(PerkManager.get_perks(LineageType.Earth)[1].IsActive);
			Assert.Equal(1d, amount(PRESTIGE));
			Assert.True(PopupManager.is_active<PopupGenericMessage>());
		}

		[Fact]
		public void a_reset_prestige_deactivates_the_perks_of_its_lineage()
		{
			using GameHarness game = EconomyTests.start();
			add(PRESTIGE, 1);
			// Activated directly through PerkManager, giving an Income total of 2.
			PerkManager.get_perks(LineageType.Earth)[0].activate();
			Assert.Equal(2d, PerkManager.get_total_value(PerkType.Income, LineageType.Earth));
			add(SOFT, 4e12);
			open_prestige(game);
			game.click("m_button_reset");
			// Waits until the prestige is no longer running and is counted once, so the perk reset
			// has taken place.
			Assert.True(game.run_until(() => !PlayerManager.IsPrestigeOccurring && Statistics.get_num_prestiges() == 1, 10f));
			Assert.Equal(0, PerkManager.get_num_perks(LineageType.Earth));
			Assert.Equal(0d, PerkManager.get_total_value(PerkType.Income, LineageType.Earth));
		}

		[Fact]
		public void the_statistics_and_achievements_pages_show_the_game_figures_and_claim_a_tier()
		{
			using GameHarness game = EconomyTests.start();
			game.click("FireworkFoundry/on_for_sale_click");
			game.run(2f);
			// Buying the first franchise leaves exactly one achievement unclaimed.
			Assert.Equal(1, AchievementManager.NumUnclaimedAchievements);

			ScreenManager.show<ScreenAchievements>(UIShowSource.ScreenMenuButtonAchievements);
			game.run(1f);
			// The claimable one leads (the auto-player claims the first row); a row with nothing to claim is unavailable.
			Assert.Equal("PurchasedFranchises", game.find<ScreenAchievements>().GetComponentInChildren<WidgetScrollableAchievement>().name);
			Assert.Contains("button on_click (unavailable)", game.ui());
			double premium = amount(PlayerResourceType.CurrencyPremium);
			// Claiming pays 5 premium currency, leaves nothing unclaimed and shows the first of
			// three tiers.
			Assert.True(game.click("PurchasedFranchises/on_click"));
			Assert.Equal(premium + 5d, amount(PlayerResourceType.CurrencyPremium));
			Assert.Equal(0, AchievementManager.NumUnclaimedAchievements);
			Assert.Contains("1/3", game.ui());

			// The statistics page counts the one franchise and the one house.
			Assert.True(game.click("on_stats_click"));
			game.run(1f);
			Assert.True(ScreenManager.is_active<ScreenStats>());
			string ui = game.ui();
			Assert.Contains("m_label_num_franchises_current: 1", ui);
			Assert.Contains("m_label_num_houses_purchased: 1", ui);
		}

		[Fact]
		public void vip_points_raise_the_level_whose_time_adds_to_the_prestige_gain()
		{
			using GameHarness game = EconomyTests.start();
			// 1e16 soft currency give a potential of 100.
			add(SOFT, 1e16);
			Assert.Equal(100d, PlayerManager.get_potential_currency_prestige());

			// 100 VIP points reach level 1, flag it as new, grant more than 29 days, and raise the
			// potential by 5 percent to 105.
			add(PlayerResourceType.VIP, 100);
			Assert.Equal(1, VIPManager.Level);
			Assert.True(VIPManager.IsNewLevel);
			Assert.True(VIPManager.SecondsRemaining > 29 * Main.SECONDS_IN_DAY);
			Assert.Equal(105d, PlayerManager.get_potential_currency_prestige());

			ScreenManager.show<ScreenVIP>(UIShowSource.ScreenShopButtonVIP);
			game.run(1f);
			// Showing the VIP screen clears the new-level flag.
			Assert.False(VIPManager.IsNewLevel);
			Assert.Contains("m_label_level: 1", game.ui());
		}

		[Fact]
		public void vip_time_from_a_video_brings_back_an_expired_level()
		{
			using GameHarness game = EconomyTests.start(() => SaveSystem.set_double("PlayerResource::VIP::Amount", 500));
			Assert.Equal(2, VIPManager.Level);
			Assert.Equal(0d, VIPManager.CoefficientCurrencyPrestige);

			ScreenManager.show<ScreenVIP>(UIShowSource.ScreenShopButtonVIP);
			game.run(1f);
			// Claiming the video grants 3500–3600 seconds, which restores the coefficient to 0.1.
			Assert.True(game.click("on_video_click"));
			game.frames(2);
			Assert.True(game.click("PopupVideoVIP/on_claim_click"));
			game.run(1f);
			Assert.InRange(VIPManager.SecondsRemaining, 3500d, 3600d);
			Assert.Equal(0.1d, VIPManager.CoefficientCurrencyPrestige);
		}
	}
}
