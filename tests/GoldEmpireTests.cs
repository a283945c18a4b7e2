/*
 * Drives the gold empire through the game harness. Each test starts a finished-tutorial game, buys
 * one level of the FireworkFoundry franchise, adds gold empire currency, then clicks through
 * ScreenGoldEmpire and checks the franchise's gilded level, income, active palette and the
 * DustValley advisor count. The helpers have an order: start prepares the game and currency,
 * open_gold_empire reaches the screen by two menu clicks, and gild clicks the foundry's upgrade
 * button, which only exists once that screen is active. Franchise state is looked up again for
 * each assertion instead of being held by the test.
 */
using Xunit;

namespace Tests
{
	/// <summary>
	/// The gold empire: unlocked by gold empire currency, franchises gilded from ScreenGoldEmpire,
	/// palettes revealed and chosen, the kingdom's advisor claimed once all is gilded.
	/// </summary>
	public class GoldEmpireTests
	{
		/// <summary>
		/// Fails at once with the harness errors if startup did not reach a playable state, so
		/// later failures are not blamed on gilding.
		/// </summary>
		private static GameHarness start(double gold)
		{
			GameHarness game = GameHarness.start(tutorials_done: true);
			Assert.True(game.IsPlayable, string.Join("\n", game.Errors));
			BoostTests.settle(game);
			PlayerResourceManager.add_amount(PlayerResourceType.CurrencyGoldEmpire, gold, PlayerResourceSource.Debug);
			// Buys the foundry's first level directly, so there is a purchased franchise to gild;
			// the two frames give the game time to process the purchase before any click.
			franchise().upgrade(new BuildingBase.UpgradeInfo(1, null, false, true));
			game.frames(2);
			return game;
		}

		/// <summary>
		/// Looked up on every call, so each assertion sees the foundry's current gilded level and
		/// palette.
		/// </summary>
		private static BuildingFranchise franchise()
		{
			return BuildingManager.get_franchise(FranchiseType.FireworkFoundry);
		}

		/// <summary>
		/// A second of game time follows each click so the menu and then the screen can open;
		/// passing game.ui() as the message makes a failed click report what was on screen.
		/// </summary>
		private static void open_gold_empire(GameHarness game)
		{
			Assert.True(game.click("on_menu_click"), game.ui());
			game.run(1f);
			Assert.True(game.click("on_gold_empire_click"), game.ui());
			game.run(1f);
			Assert.True(ScreenManager.is_active<ScreenGoldEmpire>(), game.ui());
		}

		/// <summary>
		/// One click per level with no frames in between; each click must succeed or the test fails
		/// with the current UI.
		/// </summary>
		private static void gild(GameHarness game, int levels)
		{
			for (int i = 0; i < levels; i++)
				Assert.True(game.click("FireworkFoundry/on_upgrade_click"), game.ui());
		}

		[Fact]
		public void gold_unlocks_the_gold_empire_and_gilding_a_franchise_spends_it_and_raises_its_income()
		{
			using GameHarness game = start(0d);
			// With 0 gold the feature is unavailable, and adding 10 makes it available without a
			// restart.
			Assert.False(GoldEmpireManager.IsAvailable);
			PlayerResourceManager.add_amount(PlayerResourceType.CurrencyGoldEmpire, 10d, PlayerResourceSource.Debug);
			Assert.True(GoldEmpireManager.IsAvailable);
			// Measured before gilding, so the later comparison isolates the gilding multiplier.
			double income = franchise().get_income_per_second(false, false);

			open_gold_empire(game);
			gild(game, 2);

			Assert.Equal(2, franchise().GildedLevel);
			// The first gild costs 1 and the second 2, so 7 of the 10 gold remain.
			Assert.Equal(10d - 1d - 2d, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyGoldEmpire));
			// Two gilded levels scale income linearly: with IncomeCoefficient c the expected value
			// is base × (1 + 2c), compared to six decimal places.
			Assert.Equal(income * (1d + 2d * GoldEmpireManager.IncomeCoefficient), franchise().get_income_per_second(false, false), 6);
			Assert.Contains("2/", game.ui());
			Assert.Empty(game.Errors);
		}

		[Fact]
		public void gilding_without_enough_gold_opens_the_offer_and_an_unbought_franchise_is_not_gilded()
		{
			using GameHarness game = start(0d);
			// PaydayPawn is never bought by start, so its upgrade button can be clicked but must
			// change nothing.
			BuildingFranchise unbought = BuildingManager.get_franchise(FranchiseType.PaydayPawn);
			PlayerResourceManager.add_amount(PlayerResourceType.CurrencyGoldEmpire, 100d, PlayerResourceSource.Debug);
			open_gold_empire(game);

			Assert.True(game.click("PaydayPawn/on_upgrade_click"));
			Assert.Equal(0, unbought.GildedLevel);
			// The 100 gold is untouched, so a refused gild charges nothing.
			Assert.Equal(100d, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyGoldEmpire));

			// With the gold emptied, the foundry click opens the currency offer popup instead of
			// gilding.
			PlayerResourceManager.remove_all(PlayerResourceType.CurrencyGoldEmpire, PlayerResourceSource.Debug);
			Assert.True(game.click("FireworkFoundry/on_upgrade_click"));
			game.frames(2);
			Assert.True(PopupManager.is_active<PopupCurrencyGoldEmpireOffer>(), game.ui());
			Assert.Equal(0, franchise().GildedLevel);
		}

		[Fact]
		public void reaching_a_palette_tier_equips_and_reveals_its_palette_and_only_unlocked_ones_are_chosen()
		{
			using GameHarness game = start(100000d);
			open_gold_empire(game);
			int level = System.Array.Find(franchise().Definition.TiersGoldEmpire, x => x.TierType == TierType.Gold).Level;

			// Below the gold tier only the default palette can be chosen.
			gild(game, 1);
			Assert.True(game.click("FireworkFoundry/on_palette_click"));
			game.frames(2);
			Assert.True(PopupManager.is_active<PopupGoldEmpirePaletteSelect>(), string.Join("\n", game.Errors));
			Assert.True(game.click("Gold"));
			Assert.Equal(PaletteType.Default, franchise().ActivePalette);
			Assert.Contains("label m_label: Gild this franchise further to unlock this palette", game.ui());
			PopupManager.dismiss_all();

			// After the first gild and level − 2 more, the foundry sits one level below the gold
			// tier: for a tier at level 5, 1 + 3 = 4, so no reveal yet.
			gild(game, level - 2);
			Assert.False(PopupManager.is_active<PopupGoldEmpirePaletteReveal>());

			// The click that reaches the tier level both equips Gold and opens the reveal popup.
			gild(game, 1);
			game.frames(2);
			Assert.Equal(PaletteType.Gold, franchise().ActivePalette);
			Assert.True(PopupManager.is_active<PopupGoldEmpirePaletteReveal>(), game.ui());

			PopupManager.dismiss_all();
			Assert.True(game.click("FireworkFoundry/on_palette_click"));
			game.frames(2);
			Assert.True(PopupManager.is_active<PopupGoldEmpirePaletteSelect>(), game.ui());
			Assert.Contains("Gold palette equipped", game.ui());

			// Platinum is above the franchise's tier: locked.
			Assert.True(game.click("Platinum"));
			Assert.Equal(PaletteType.Gold, franchise().ActivePalette);
			// An unlocked palette can be chosen back, including Default after Gold was equipped.
			Assert.True(game.click("Default"));
			Assert.Equal(PaletteType.Default, franchise().ActivePalette);
			Assert.Contains("Default palette equipped", game.ui());
			Assert.Empty(game.Errors);
		}

		[Fact]
		public void the_kingdom_advisor_is_claimed_once_every_franchise_is_fully_gilded()
		{
			using GameHarness game = start(1e12);
			// Read before any gilding so the claim can be checked as an exact increment.
			AdvisorBase advisor = GoldEmpireManager.get_advisor(KingdomType.DustValley);
			int count = advisor.CurrentCount;
			// Buys every DustValley franchise and loops upgrade_gilded until it returns false,
			// except for the foundry, which is left for the screen so the claim can first be tried
			// while one franchise is not fully gilded.
			foreach (BuildingFranchise building in BuildingManager.get_franchises(KingdomType.DustValley))
			{
				building.upgrade(new BuildingBase.UpgradeInfo(1, null, false, true));
				while (building != franchise() && building.upgrade_gilded()) { }
			}
			open_gold_empire(game);

			Assert.True(game.click("on_advisor_claim_click"));
			Assert.Equal(count, advisor.CurrentCount);

			// Gilds one click at a time until IsMaxedGilded, drawing on the 1e12 gold from start.
			while (!franchise().IsMaxedGilded)
				gild(game, 1);
			// Popups raised while gilding are cleared so the claim button can be clicked.
			PopupManager.dismiss_all();
			Assert.True(game.click("on_advisor_claim_click"));
			Assert.Equal(count + AdvisorManager.AdvisorCountForMaxLevel, advisor.CurrentCount);
			Assert.True(GoldEmpireManager.has_claimed_advisor(KingdomType.DustValley));

			// A second claim adds nothing, because the advisor is granted once per kingdom.
			Assert.True(game.click("on_advisor_claim_click"));
			Assert.Equal(count + AdvisorManager.AdvisorCountForMaxLevel, advisor.CurrentCount);
		}
	}
}
