/*
 * Buys shop products through the shop screen and its popups and checks what each purchase changes:
 * balances, purchase counts, real-money totals, and which products the shop and the gem popup
 * list. Real-money purchases fail unless IAPManager.test_complete_next_purchase(true) is set
 * before the click. The start helper runs the game with tutorials done and closes the start's
 * popups, so balances read afterwards already include whatever those popups paid.
 */
using Xunit;

namespace Tests
{
	public class ShopTests
	{
		private static double amount(PlayerResourceType type)
		{
			return PlayerResourceManager.get_amount(type);
		}

		/// <summary>
		/// Starts the game and closes the popups of the start, which may pay something.
		/// </summary>
		private static GameHarness start()
		{
			GameHarness game = GameHarness.start(tutorials_done: true);
			// The loop stops when no popup is active or when no dismiss button could be clicked,
			// so a popup without one ends it instead of looping forever.
			while (PopupManager.is_any_active() && game.click("on_dismiss_click")) { game.run(0.5f); }
			return game;
		}

		private static void open_shop(GameHarness game)
		{
			Assert.True(game.click("on_shop_click"));
			game.run(1f);
		}

		[Fact]
		public void the_shop_lists_its_products_and_a_soft_currency_product_is_bought_for_premium_currency()
		{
			using GameHarness game = start();
			// 20 premium are added so the 5 that the soft currency product costs can be paid.
			PlayerResourceManager.add_amount(PlayerResourceType.CurrencyPremium, 20d, PlayerResourceSource.Debug);
			double premium = amount(PlayerResourceType.CurrencyPremium);
			double soft = amount(PlayerResourceType.CurrencySoftA);
			open_shop(game);

			string ui = game.ui();
			Assert.Contains("CurrencyPremiumVariantOne:", ui);
			Assert.Contains("label m_label_price: $0.99", ui);
			Assert.Contains("CrateKeyOne:", ui);

			Assert.True(game.click("CurrencySoftOne/on_purchase_click"));
			game.run(1f);
			Assert.Equal(premium - 5d, amount(PlayerResourceType.CurrencyPremium));
			// The product pays one hour of max income, never less than 3600: an income of 0.4 per
			// second still gives 3600, and one of 12 gives 43200.
			Assert.Equal(soft + 3600d * System.Math.Max(1d, BuildingManager.MaxIncomePerSecond), amount(PlayerResourceType.CurrencySoftA));
		}

		/// <summary>
		/// With premium at zero, the key product's click shows PopupNotEnoughCurrency and changes
		/// nothing: keys stay as they were and no shop purchase is counted.
		/// </summary>
		[Fact]
		public void a_product_the_player_cannot_pay_for_gives_nothing_and_shows_what_is_missing()
		{
			using GameHarness game = start();
			PlayerResourceManager.remove_all(PlayerResourceType.CurrencyPremium, PlayerResourceSource.Debug);
			double keys = amount(PlayerResourceType.CrateKey);
			open_shop(game);

			Assert.True(game.click("CrateKeyOne/on_purchase_click"));
			game.run(1f);
			Assert.NotNull(game.find<PopupNotEnoughCurrency>());
			Assert.Equal(keys, amount(PlayerResourceType.CrateKey));
			Assert.Equal(0, ProductManager.num_purchases<ProductShop>());
		}

		/// <summary>
		/// The first purchase, with no completion set, fails and leaves the balance and the IAP
		/// flag as they were; after that popup is dismissed, a purchase set to complete adds 600
		/// premium, a 4.99 total and one counted purchase of variant two.
		/// </summary>
		[Fact]
		public void a_real_money_product_fails_unpaid_and_a_paid_one_adds_its_currency_and_history()
		{
			using GameHarness game = start();
			double premium = amount(PlayerResourceType.CurrencyPremium);
			open_shop(game);

			Assert.True(game.click("CurrencyPremiumVariantOne/on_purchase_click"));
			game.run(1f);
			Assert.NotNull(game.find<PopupPurchaseFailed>());
			Assert.Equal(premium, amount(PlayerResourceType.CurrencyPremium));
			Assert.False(ProductManager.HasPurchasedProductIAP);
			Assert.True(game.click("on_dismiss_click"));
			game.run(1f);

			IAPManager.test_complete_next_purchase(true);
			Assert.True(game.click("CurrencyPremiumVariantTwo/on_purchase_click"));
			game.run(1f);
			Assert.NotNull(game.find<PopupPurchaseSuccessful>());
			Assert.Equal(premium + 600d, amount(PlayerResourceType.CurrencyPremium));
			Assert.True(ProductManager.HasPurchasedProductIAP);
			Assert.Equal(4.99d, ProductManager.TotalIAPUSD, 2);
			// Only the completed purchase is counted; the failed one leaves no record.
			Assert.Equal(1, ProductManager.num_purchases<ProductIAPCurrencyPremium>());
			Assert.Equal(ProductIAPCurrencyPremium.Variant.Two, ProductManager.get_last_product_purchased<ProductIAPCurrencyPremium>().ProductVariant);
		}

		/// <summary>
		/// The starter pack becomes available once the saved franchise tier reaches the required
		/// level and products are refreshed; bought once, it pays 10 keys and leaves the shop.
		/// </summary>
		[Fact]
		public void the_starter_pack_opens_at_its_level_gives_its_gift_and_is_offered_once()
		{
			using GameHarness game = start();
			Assert.False(StarterPack.IsAvailable);

			SaveSystem.set_int("Statistics::MaxFranchiseTier::Earth", ABVariables.STARTER_PACK_REQUIRED_LEVEL.Value);
			ProductManager.refresh();
			Assert.True(StarterPack.IsAvailable);
			Assert.Equal(ProductIAPCurrencyPremium.Variant.StarterPackOnePriceA, StarterPack.ProductVariant);
			Assert.True(game.click("on_starter_pack_click"));
			game.run(1f);
			Assert.True(PopupManager.is_active<PopupStarterPack>());
			PopupManager.dismiss_all();
			game.run(1f);
			open_shop(game);
			Assert.Contains("CurrencyPremiumStarterPackOnePriceA:", game.ui());

			double keys = amount(PlayerResourceType.CrateKey);
			IAPManager.test_complete_next_purchase(true);
			Assert.True(game.click("CurrencyPremiumStarterPackOnePriceA/on_purchase_click"));
			game.run(1f);
			Assert.Equal(keys + 10d, amount(PlayerResourceType.CrateKey));
			Assert.False(StarterPack.IsAvailable);
			// The dump is read without reopening the shop, so the listing drops out of the screen
			// already shown.
			Assert.DoesNotContain("CurrencyPremiumStarterPackOnePriceA:", game.ui());
		}

		/// <summary>
		/// Before the starter pack opens, the gem popup lists Handful of Gems but neither pack;
		/// afterwards Starter Pack appears exactly once, in the m_starter_pack widget rather than
		/// also among the listed products.
		/// </summary>
		[Fact]
		public void the_gem_popup_lists_the_products_on_offer_and_the_starter_pack_in_its_own_widget()
		{
			using GameHarness game = start();
			PopupManager.show<PopupCurrencyPremium>(UIShowSource.Untracked);
			game.run(1f);
			string ui = game.ui();
			Assert.Contains("m_label_display_name: Handful of Gems", ui);
			Assert.DoesNotContain("m_label_display_name: Starter Pack", ui);
			Assert.DoesNotContain("m_label_display_name: Festival Pack", ui);
			PopupManager.dismiss_all();
			game.run(1f);

			SaveSystem.set_int("Statistics::MaxFranchiseTier::Earth", ABVariables.STARTER_POPUP_CURRENCY_PREMIUM_RPI.Value);
			ProductManager.refresh();
			PopupManager.show<PopupCurrencyPremium>(UIShowSource.Untracked);
			game.run(1f);
			ui = game.ui();
			Assert.Single(System.Text.RegularExpressions.Regex.Matches(ui, "m_label_display_name: Starter Pack"));
			Assert.Contains("m_starter_pack:", ui);
		}

		[Fact]
		public void restoring_purchases_finds_nothing_to_restore()
		{
			using GameHarness game = start();
			double premium = amount(PlayerResourceType.CurrencyPremium);

			Assert.True(game.click("on_menu_click"));
			game.run(1f);
			Assert.True(game.click("on_settings_click"));
			game.run(1f);
			// The settings show their restore button on iOS only (this player is an Android device).
			game.find<ScreenSettings>().on_restore_click();
			game.run(1f);

			Assert.True(game.logged("IAPHelper: restore found no purchases"));
			Assert.NotNull(game.find<PopupGenericMessage>());
			Assert.Equal(premium, amount(PlayerResourceType.CurrencyPremium));
			Assert.False(ProductManager.HasPurchasedProductIAP);
		}
	
		/// <summary>
		/// With 10000 premium added, buying the Midas tap at its tier-0 price moves it to tier 0
		/// and its price to the tier-1 one; the first advisor slot adds one, or two on a double
		/// advisor day, of an advisor the second slot does not offer.
		/// </summary>
		[Fact]
		public void shop_products_follow_the_midas_tier_the_daily_advisors_and_the_prestige_gain()
		{
			using GameHarness game = start();
			PlayerResourceManager.add_amount(PlayerResourceType.CurrencyPremium, 10000d, PlayerResourceSource.Debug);
			ProductShop midas = System.Array.Find(ProductManager.ProductsShop, x => x is ProductShopMidasTap);
			ProductShopAdvisor advisor = (ProductShopAdvisor)System.Array.Find(ProductManager.ProductsShop, x => x.ProductVariant == ProductShop.Variant.AdvisorOne);
			ProductShop prestige = System.Array.Find(ProductManager.ProductsShop, x => x is ProductShopCurrencyPrestige);
			open_shop(game);

			Assert.Equal(TapManager.get_midas_tap_price(0), midas.Price.Amount);
			double premium = amount(PlayerResourceType.CurrencyPremium);
			Assert.True(game.click("MidasTap/on_purchase_click"));
			game.run(5f);
			Assert.Equal(0, TapManager.MidasTierCurrent);
			Assert.Equal(premium - TapManager.get_midas_tap_price(0), amount(PlayerResourceType.CurrencyPremium));
			Assert.Equal(TapManager.get_midas_tap_price(1), midas.Price.Amount);

			AdvisorBase offered = advisor.Advisor;
			Assert.NotNull(offered);
			int count = offered.CurrentCount;
			Assert.True(game.click("AdvisorOne/on_purchase_click"));
			game.run(5f);
			Assert.Equal(count + (ProductManager.IsDoubleAdvisorDay ? 2 : 1), offered.CurrentCount);
			Assert.Equal(1, advisor.DailyCounter);
			Assert.NotEqual(offered, ((ProductShopAdvisor)System.Array.Find(ProductManager.ProductsShop, x => x.ProductVariant == ProductShop.Variant.AdvisorTwo)).Advisor);

			// Without prestige to gain the prestige product is not offered.
			Assert.Equal(PlayerManager.get_potential_currency_prestige(KingdomManager.ActiveLineage) > 0d, prestige.IsAvailable);
			// The prestige product shows in the shop dump exactly when it is available.
			Assert.Equal(prestige.IsAvailable, game.ui().Contains("CurrencyPrestige:"));
		}
	}
}
