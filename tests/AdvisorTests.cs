/*
 * Drives a running game through GameHarness to check the advisor feature: gacha spins and their
 * prices, slots and presets, levels and income bonuses, and the popups and collection screen that
 * show advisors. The helpers unlock advisors by a debug count, finish a purchased spin by clicking
 * through its reveal, and read label text from the HUD and map buildings by child path. Some tests
 * work through the UI, clicking handlers by name and then running game time so screens settle;
 * others call the managers directly. Tests that restart the game reassign their harness variable
 * and dispose it in finally.
 */
using System.Collections.Generic;
using System.Linq;
using Xunit;

namespace Tests
{
	public class AdvisorTests
	{
		/// <summary>
		/// Adds count copies with the Debug source and returns the advisor so callers can compare
		/// it with slots and draws; with count 3 it reaches level 2 by the threshold table checked
		/// below.
		/// </summary>
		private static AdvisorBase unlock(string unique_id, int count = 1)
		{
			AdvisorBase advisor = AdvisorManager.get_advisor(unique_id);
			advisor.increment_count(count, AdvisorSource.Debug);
			return advisor;
		}

		/// <summary>
		/// Precondition: a spin was just bought. Waits up to 30 seconds of game time for the spin
		/// screen and its "Add To Collection!" text, reporting the harness errors on failure, then
		/// clicks reveal and waits for the screen to close.
		/// </summary>
		private static void reveal(GameHarness game)
		{
			Assert.True(game.run_until(() => ScreenManager.is_active<ScreenAdvisorGachaSpin>() && game.ui().Contains("Add To Collection!"), 30f), string.Join("\n", game.Errors));
			Assert.True(game.click("on_reveal_click"));
			Assert.True(game.run_until(() => !ScreenManager.is_active<ScreenAdvisorGachaSpin>(), 5f));
		}

		/// <summary>
		/// Returns false so it can sit inside a run_until predicate: it closes the popup as a side
		/// effect and the wait goes on.
		/// </summary>
		private static bool dismiss(PopupBase popup)
		{
			popup.dismiss();
			return false;
		}

		/// <summary>
		/// The slot number is appended after a literal 0, so slot 0 reads "m_advisor_slot_00"; the
		/// tests use slots 0 to 2.
		/// </summary>
		private static string slot_label(GameHarness game, int slot)
		{
			return game.find<HUDBottom>().transform.Find("m_advisor_slot_0" + slot + "/m_label_name").GetComponent<UILabel>().text;
		}

		/// <summary>
		/// The building is found by its GameObject name, then its info panel's income label by
		/// child path.
		/// </summary>
		private static string income_label(string building)
		{
			return UnityEngine.GameObject.Find(building).transform.Find("m_widget_map_building_info/m_label_income").GetComponent<UILabel>().text;
		}

		[Fact]
		public void a_spin_awards_an_advisor_and_spends_the_token()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true);
			// One Silver token makes the next Silver spin priced in tokens rather than premium
			// currency.
			PlayerResourceManager.add_amount(PlayerResourceType.TokenGachaSilver, 1, PlayerResourceSource.Debug);
			Assert.True(game.click("on_menu_click"));
			game.run(1f);
			Assert.True(game.click("ScreenMenu/on_advisors_click"));
			game.run(1f);
			WidgetProductAdvisorGachaSpin widget = game.find<PopupAdvisorGacha>().GetComponentsInChildren<WidgetProductAdvisorGachaSpin>().First(x => x.Product.TierType == TierType.Silver);
			Assert.Equal(PlayerResourceType.TokenGachaSilver, widget.Product.Price.PlayerResourceType);
			// Buys the spin directly on the widget; the drawn advisor is chosen here but stays
			// locked until the reveal.
			widget.on_purchase_click();

			AdvisorBase advisor = AdvisorManager.Gacha.SelectedAdvisor;
			Assert.False(advisor.IsUnlocked);
			reveal(game);

			Assert.True(advisor.IsUnlocked);
			Assert.Equal(1, advisor.CurrentCountGacha);
			Assert.Equal(0d, PlayerResourceManager.get_amount(PlayerResourceType.TokenGachaSilver));
			// The first advisor unlocked in Earth lands in slot 0.
			Assert.Equal(advisor, AdvisorManager.get_active_advisor(LineageType.Earth, 0));
			// Back on the gacha popup, the token spent, the next spin is priced in premium currency.
			Assert.EndsWith(" Gems", widget.GetComponentsInChildren<UILabel>().First(x => x.name == "m_label_price").text);

			Assert.True(game.click("on_view_all_click"));
			game.run(0.5f);
			string ui = game.ui();
			Assert.Contains("ScreenAdvisorCollection", ui);
			Assert.Contains("m_label_name: " + advisor.DisplayName, ui);
			Assert.Contains("m_label_level: Level 1 (Active)", ui);

			// With every Gold-tier candidate but three at its top level, the reel is built from those three.
			foreach (AdvisorBase x in AdvisorManager.get_advisors(LineageType.Earth, true).Where(x => x.IsGacha && x.Rarity >= AdvisorRarity.ThreeStar).Skip(3))
			{
				// Raising 99 counts on every Gold-tier candidate after the first three leaves only
				// three for the reel.
				x.increment_count(99, AdvisorSource.Debug);
			}
			PlayerResourceManager.add_amount(PlayerResourceType.TokenGachaGold, 1, PlayerResourceSource.Debug);
			// Closes everything and returns to the map so the menu path can be clicked again from
			// the start.
			PopupManager.dismiss_all();
			ScreenManager.go_back_to<ScreenMap>();
			game.run(1f);
			Assert.True(game.click("on_menu_click"));
			game.run(1f);
			Assert.True(game.click("ScreenMenu/on_advisors_click"));
			game.run(1f);
			game.find<PopupAdvisorGacha>().GetComponentsInChildren<WidgetProductAdvisorGachaSpin>().First(x => x.Product.TierType == TierType.Gold).on_purchase_click();
			reveal(game);
			// No errors means the reel built from three candidates spun and revealed.
			Assert.Empty(game.Errors);
		}

		[Fact]
		public void the_advisor_offer_interstitial_names_the_advisor_the_shop_sells_today()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true);
			// Registers the advisor-offer interstitial for the map's show placement, so returning
			// to the map can raise it.
			InternalInterstitialAdapter.add_placement("ScreenMapShow", new[] { "InternalInterstitialAdvisorProductAvailable" });
			RewardPlay.dismiss_popups(game);
			game.run(6f);
			Assert.True(game.click("on_shop_click"));
			game.run(1f);
			// Dismissing the shop shows the map again, which is where the asserted popup is
			// expected.
			Assert.True(game.click("on_dismiss_click"));
			game.run(2f);

			PopupAdvisorProductAvailable popup = game.find<PopupAdvisorProductAvailable>();
			Assert.True(popup != null && popup.IsShowing, game.ui());
			// Same instance: the popup names the advisor of the first advisor product the shop
			// offers.
			Assert.Same(ProductManager.get_available_products_shop().OfType<ProductShopAdvisor>().First().Advisor, popup.Advisor);
			Assert.Empty(game.Errors);
		}

		[Fact]
		public void equipping_an_advisor_in_a_slot_changes_the_income_shown()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true);
			// Buys the building so the map has income to compare before and after the swap.
			Assert.True(game.click("FireworkFoundry/on_for_sale_click"));
			string[] ids = { "Advisor_Earth_TapTina", "Advisor_Earth_BudgetBob", "Advisor_Global_LuckyLiz", "Advisor_Earth_GoldenGreta" };
			AdvisorBase[] advisors = ids.Select(x => unlock(x)).ToArray();
			// An advisor of another lineage, which the selection popup must not list.
			unlock("Advisor_Space_NebulaNia");
			game.run(1f);
			double income = BuildingManager.IncomePerSecond;
			string label = income_label("FireworkFoundry");
			Assert.True(income > 0d);
			Assert.Equal("Tap Tina", slot_label(game, 0));

			Assert.True(game.click("m_advisor_slot_00"));
			game.run(0.5f);
			Assert.True(PopupManager.is_active<PopupAdvisors>());
			Assert.Contains("Golden Greta", game.ui());
			Assert.DoesNotContain("Nebula Nia", game.ui());
			// Clicks the first selection widget's handler, which places Golden Greta in slot 0 as
			// the next asserts show.
			Assert.True(game.click("WidgetScrollableAdvisorSelection(Clone)/on_click"));
			game.run(1f);

			Assert.Equal(advisors[3], AdvisorManager.get_active_advisor(LineageType.Earth, 0));
			Assert.Equal("Golden Greta", slot_label(game, 0));
			// Income exactly doubles, compared to six decimal places.
			Assert.Equal(2d * income, BuildingManager.IncomePerSecond, 6);
			// Clicking the building and running two frames refreshes its info panel so the label
			// can differ.
			Assert.True(game.click("FireworkFoundry/on_click"));
			game.frames(2);
			Assert.NotEqual(label, income_label("FireworkFoundry"));
			Assert.Empty(game.Errors.Where(x => x.Contains("Advisor")));
		}

		[Fact]
		public void a_preset_keeps_its_slot_set()
		{
			// Held in a plain variable, not a using declaration, because restart reassigns it.
			GameHarness game = GameHarness.start(tutorials_done: true);
			try
			{
				AdvisorManager.debug_unlock_all();
				game.run(0.5f);
				string[] preset_0 = Enumerable.Range(0, 3).Select(x => slot_label(game, x)).ToArray();
				Assert.True(game.click("on_preset_next_click"));
				// The label shows the one-based preset out of six.
				Assert.Contains("Preset 2/6", game.ui());
				string[] preset_1 = Enumerable.Range(0, 3).Select(x => slot_label(game, x)).ToArray();
				Assert.Empty(preset_1.Intersect(preset_0));

				Assert.True(game.click("on_preset_previous_click"));
				Assert.Equal(preset_0, Enumerable.Range(0, 3).Select(x => slot_label(game, x)));
				// Leaves preset 2 active so the restart checks that the active preset and its
				// slots persist.
				Assert.True(game.click("on_preset_next_click"));
				game = game.restart(tutorials_done: true);
				game.run(0.5f);
				Assert.Equal(preset_1, Enumerable.Range(0, 3).Select(x => slot_label(game, x)));
				Assert.Contains("Preset 2/6", game.ui());
			}
			finally
			{
				game.Dispose();
			}
		}


		[Fact]
		public void a_spin_is_free_once_a_day_then_costs_a_token_else_premium_less_the_perk_and_the_sale()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true);
			ProductAdvisorGachaSpin bronze = ProductManager.ProductsAdvisorGachaSpin.First(x => x.TierType == TierType.Bronze);
			ProductAdvisorGachaSpin silver = ProductManager.ProductsAdvisorGachaSpin.First(x => x.TierType == TierType.Silver);
			// Zero premium currency makes the later Silver spin unaffordable.
			PlayerResourceManager.set_amount(PlayerResourceType.CurrencyPremium, 0, PlayerResourceSource.Debug);
			bronze.refresh();
			Assert.Equal(0d, bronze.Price.Amount);
			bronze.finalize_purchase(ProductSource.Gacha);
			Assert.NotNull(AdvisorManager.Gacha.SelectedAdvisor);
			// The free spin starts a 86400-second (one day) cooldown.
			Assert.Equal(86400d, bronze.SecondsRemaining, 0);
			bronze.refresh();
			// Compared as strings to check currency and amount together: after the free spin the
			// price is 50 premium.
			Assert.Equal(new[] { "CurrencyPremium", "50" }, new[] { bronze.Price.PlayerResourceType.ToString(), bronze.Price.Amount.ToString() });
			// Completes the free spin's draw so the gacha has no selected advisor before the next
			// purchase.
			reveal(game);

			// Not enough premium currency: nothing is drawn and the player is told.
			silver.refresh();
			silver.finalize_purchase(ProductSource.Gacha);
			Assert.Null(AdvisorManager.Gacha.SelectedAdvisor);
			game.run(0.5f);
			Assert.True(PopupManager.is_active<PopupNotEnoughCurrency>());

			PlayerResourceManager.add_amount(PlayerResourceType.TokenGachaBronze, 1, PlayerResourceSource.Debug);
			bronze.refresh();
			Assert.Equal(PlayerResourceType.TokenGachaBronze, bronze.Price.PlayerResourceType);
			Assert.Equal(1d, bronze.Price.Amount);

			// Placing Thrifty Theo in Earth slot 2 lowers the Silver price to 135.
			AdvisorManager.activate_advisor(LineageType.Earth, 2, unlock("Advisor_Global_ThriftyTheo"));
			silver.refresh();
			Assert.Equal(135d, silver.Price.Amount);

			// Overwrites the sale fields: 50% off, started an hour ago, ending in two hours.
			UnityEngine.JsonUtility.FromJsonOverwrite("{\"m_sale_percent_off\": 0.5, \"m_sale_date_start\": \"" + Main.Date.AddHours(-1).ToString("o") + "\", \"m_sale_date_end\": \"" + Main.Date.AddHours(2).ToString("o") + "\"}", silver);
			silver.refresh();
			// 135 at half price is 67.5, shown as 68.
			Assert.Equal(68d, silver.Price.Amount);
			Assert.Equal(0.5d, AdvisorGachaSale.get_max_percent_off());
			// Two hours is 7200 seconds, less the game time already run.
			Assert.InRange(AdvisorGachaSale.SecondsRemaining, 7000d, 7200d);

			// The pending popups show in turn: the others are closed as they come.
			PopupManager.queue_pending_popups();
			// True once the sale popup is up; until then each other active popup is dismissed and
			// the wait continues.
			Assert.True(game.run_until(() => PopupManager.is_active<PopupAdvisorGachaSale>() || (PopupManager.get_active() != null && dismiss(PopupManager.get_active())), 10f));
			Assert.Contains("50% OFF", game.ui());
			Assert.True(game.click("on_gacha_click"));
			game.run(0.5f);
			Assert.True(PopupManager.is_active<PopupAdvisorGacha>());
			// The sale popup was already shown, so it is no longer pending.
			Assert.False(PopupAdvisorGachaSale.show_if_pending(UIShowSource.PopupManager));

			// With every advisor maxed a spin is locked and takes nothing.
			AdvisorManager.Advisors.ForEach(x => x.increment_count(AdvisorManager.AdvisorCountForMaxLevel, AdvisorSource.Debug));
			ProductAdvisorGachaSpin gold = ProductManager.ProductsAdvisorGachaSpin.First(x => x.TierType == TierType.Gold);
			PlayerResourceManager.set_amount(PlayerResourceType.CurrencyPremium, 1000, PlayerResourceSource.Debug);
			gold.refresh();
			gold.finalize_purchase(ProductSource.Gacha);
			Assert.True(gold.IsLocked);
			// The 1000 premium set above is untouched and no advisor is selected.
			Assert.Equal(1000d, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium));
			Assert.Null(AdvisorManager.Gacha.SelectedAdvisor);
		}

		[Fact]
		public void festival_tournament_and_info_popups_show_their_advisors()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true);
			PopupManager.dismiss_all();
			PopupManager.show<PopupAdvisorTournament>(UIShowSource.PopupTournamentStateButtonAdvisors);
			game.run(0.5f);
			string ui = game.ui();
			Assert.Contains("Champion Cleo", ui);
			Assert.DoesNotContain("Golden Greta", ui);

			PopupManager.dismiss_all();
			PopupManager.show<PopupAdvisorFestival>(UIShowSource.PopupAdvisorGachaButtonFestival);
			game.run(0.5f);
			ui = game.ui();
			// Santa Sal appears exactly when the Christmas festival is active.
			Assert.Equal(FestivalManager.FeatureState == FeatureState.Active && FestivalManager.ActiveFestival == FestivalType.Christmas, ui.Contains("Santa Sal"));
			Assert.DoesNotContain("Frosty Finn", ui);

			PopupManager.dismiss_all();
			// Three copies give level 2, which the info popup shows.
			AdvisorBase advisor = unlock("Advisor_Earth_MogulMax", 3);
			PopupManager.show<PopupAdvisorInfo>(advisor, UIShowSource.Untracked);
			game.run(0.5f);
			Assert.Equal(advisor, game.find<PopupAdvisorInfo>().Advisor);
			// The UI dump shows the label's line break as a backslash and n.
			Assert.Contains("m_label_perks: x3 Income\\n+1% Bonus per Advisor", game.ui());
			Assert.Contains("Level 2 (Active)", game.ui());
		}

		[Fact]
		public void the_collection_sorts_by_the_chosen_order()
		{
			using GameHarness game = GameHarness.start(tutorials_done: true);
			unlock("Advisor_Earth_PennyPincher");
			ScreenManager.show<ScreenAdvisorCollection>(UIShowSource.Untracked);
			game.run(0.5f);
			ScreenAdvisorCollection screen = game.find<ScreenAdvisorCollection>();
			// Re-reads the widgets on each call, so it reflects the latest sort.
			System.Func<string[]> names = () => screen.GetComponentsInChildren<WidgetScrollableAdvisorRow>().SelectMany(x => x.GetComponentsInChildren<WidgetScrollableAdvisor>()).Select(x => x.Advisor.DisplayName).ToArray();
			// The one unlocked advisor comes first in the default order, and every advisor is
			// listed.
			Assert.Equal("Penny Pincher", names()[0]);
			Assert.Equal(AdvisorManager.Advisors.Count, names().Length);

			screen.AdvisorSortType = AdvisorSortType.Rarity;
			screen.AdvisorSortAscending = false;
			// After the click the list runs from FiveStar first to OneStar last.
			Assert.True(game.click("on_sort_type_click"));
			Assert.Equal(AdvisorRarity.FiveStar, AdvisorManager.Advisors.First(x => x.DisplayName == names()[0]).Rarity);
			Assert.Equal(AdvisorRarity.OneStar, AdvisorManager.Advisors.First(x => x.DisplayName == names().Last()).Rarity);

			Assert.True(game.click("WidgetScrollableAdvisor(Clone)/on_click"));
			Assert.Contains("m_widget_advisor_info", game.ui());
			// Going back first closes the advisor info widget and reports that it handled the
			// step.
			Assert.True(screen.navigate_backwards());
			Assert.DoesNotContain("m_widget_advisor_info", game.ui());
		}

		[Fact]
		public void levels_follow_cumulative_thresholds_and_feed_the_passive_bonus()
		{
			using GameHarness game = GameHarness.start();
			// Gacha counts map to levels: 0→0, 1 and 2→1, 3 and 5→2, 15 and 99→5.
			Assert.Equal(new[] { 0, 1, 1, 2, 2, 5, 5 }, new[] { 0, 1, 2, 3, 5, 15, 99 }.Select(x => AdvisorManager.get_level(AdvisorUnlockType.Gacha, x)));
			Assert.Equal(0d, AdvisorManager.get_passive_income_bonus(LineageType.Earth));

			AdvisorBase advisor = unlock("Advisor_Earth_TapTina", 3);
			Assert.Equal(2, advisor.Level);
			// Level 2 gives a 0.02 passive bonus, so the total income value is 1.02.
			Assert.Equal(0.02d, AdvisorManager.get_passive_income_bonus(LineageType.Earth), 6);
			Assert.Equal(1.02d, AdvisorManager.get_total_value(PerkType.Income, LineageType.Earth), 6);

			unlock("Advisor_Earth_GoldenGreta");
			unlock("Advisor_Global_ZenZara");
			// Greta doubles income; Zara adds 2% per unlocked advisor to the 0.02 + 0.01 + 0.01 of the levels.
			Assert.Equal(0.04d + 0.02d * 3, AdvisorManager.get_passive_income_bonus(LineageType.Earth), 6);
			// Greta's ×2 times 1 plus the 0.10 bonus gives 2.2.
			Assert.Equal(2d * 1.1d, AdvisorManager.get_total_value(PerkType.Income, LineageType.Earth), 6);
			Assert.Equal(0d, AdvisorManager.get_passive_income_bonus(LineageType.Invalid));

			// The total over every lineage counts the last lineage's slots too.
			AdvisorManager.activate_advisor(LineageType.Jungle, 0, unlock("Advisor_Jungle_KingKoa"));
			// Only King Koa's slot in Jungle adds prestige potency, and the all-lineage total
			// still counts it.
			Assert.Equal(0.1d, AdvisorManager.get_total_value(PerkType.PrestigePotency, LineageType.Invalid), 6);
		}

		[Fact]
		public void gacha_draws_only_gacha_advisors_of_the_lineage_within_the_tier_rarities()
		{
			using GameHarness game = GameHarness.start();
			HashSet<AdvisorBase> drawn = new HashSet<AdvisorBase>();
			// 300 draws alternate Gold on even i and Bronze on odd.
			for (int i = 0; i < 300; ++i)
			{
				drawn.Add(AdvisorManager.Gacha.select_advisor(i % 2 == 0 ? TierType.Gold : TierType.Bronze));
				if (i % 2 == 0) { Assert.True(AdvisorManager.Gacha.SelectedAdvisor.Rarity >= AdvisorRarity.ThreeStar); }
			}
			Assert.All(drawn, x => Assert.True(x.IsGacha && (x.LineageType == LineageType.Earth || x.LineageType == LineageType.Invalid)));
			Assert.Contains(drawn, x => x.LineageType == LineageType.Invalid);
			// Drawing alone unlocks nothing, and the Platinum tier draws nobody here.
			Assert.Equal(0, AdvisorManager.NumAdvisorsUnlocked);
			Assert.Null(AdvisorManager.Gacha.select_advisor(TierType.Platinum));
		}

		[Fact]
		public void a_duplicate_sells_for_soft_currency_and_counts_towards_its_level()
		{
			using GameHarness game = GameHarness.start();
			AdvisorBase advisor = AdvisorManager.Gacha.award_advisor(TierType.Silver);
			Assert.Equal(1, advisor.CurrentCountGacha);
			Assert.False(AdvisorManager.HasHadDuplicate);
			// The first copy earns no refund.
			Assert.Equal(0d, AdvisorManager.Gacha.award_selected_advisor());

			PlayerResourceType currency_soft = KingdomManager.ActiveCurrencySoft;
			double soft = PlayerResourceManager.get_amount(currency_soft);
			// Draws Silver until the same advisor comes up again, making it a duplicate.
			while (AdvisorManager.Gacha.select_advisor(TierType.Silver) != advisor) { }
			double refund = AdvisorManager.Gacha.get_refund_amount(advisor.Rarity);
			Assert.Equal(refund, AdvisorManager.Gacha.award_selected_advisor());
			Assert.Equal(soft + refund, PlayerResourceManager.get_amount(currency_soft));
			// The duplicate adds to the count and the soft-currency refund by rarity, but not to
			// the number unlocked.
			Assert.Equal(2, advisor.CurrentCount);
			Assert.True(AdvisorManager.HasHadDuplicate);
			Assert.Equal(1, AdvisorManager.NumAdvisorsUnlocked);
		}

		[Fact]
		public void slots_take_owned_advisors_of_the_lineage_once_and_are_kept_on_restart()
		{
			GameHarness game = GameHarness.start(tutorials_done: true);
			try
			{
				AdvisorBase locked = AdvisorManager.get_advisor("Advisor_Earth_MogulMax");
				// A locked advisor is not placed in a slot.
				AdvisorManager.activate_advisor(LineageType.Earth, 0, locked);
				Assert.Null(AdvisorManager.get_active_advisor(LineageType.Earth, 0));

				AdvisorBase space = unlock("Advisor_Space_NebulaNia");
				Assert.Equal(0, AdvisorManager.get_num_active_advisors(LineageType.Earth));
				// An owned Space advisor neither fills nor can be placed in an Earth slot.
				AdvisorManager.activate_advisor(LineageType.Earth, 0, space);
				Assert.Null(AdvisorManager.get_active_advisor(LineageType.Earth, 0));

				// Each new advisor fills the first empty slot; the fourth finds none.
				string[] ids = { "Advisor_Earth_TapTina", "Advisor_Earth_BudgetBob", "Advisor_Global_LuckyLiz", "Advisor_Earth_GoldenGreta" };
				AdvisorBase[] advisors = ids.Select(x => unlock(x)).ToArray();
				Assert.Equal(advisors.Take(3), Enumerable.Range(0, 3).Select(x => AdvisorManager.get_active_advisor(LineageType.Earth, x)));
				Assert.False(AdvisorManager.is_active(advisors[3]));

				// Tina already sits in slot 0; placing her in slot 2 leaves Liz there.
				AdvisorManager.activate_advisor(LineageType.Earth, 2, advisors[0]);
				Assert.Equal(advisors[2], AdvisorManager.get_active_advisor(LineageType.Earth, 2));
				// Greta takes slot 1 and Bob leaves the slots.
				AdvisorManager.activate_advisor(LineageType.Earth, 1, advisors[3]);
				Assert.False(AdvisorManager.is_active(advisors[1]));
				Assert.True(advisors[1].SecondsActivated >= 0d);

				game = game.restart(tutorials_done: true);
				// The slots come back as Tina, Greta, Liz; five advisors are unlocked, counting
				// Nia.
				Assert.Equal(new[] { ids[0], ids[3], ids[2] }, Enumerable.Range(0, 3).Select(x => AdvisorManager.get_active_advisor(LineageType.Earth, x).UniqueID));
				Assert.Equal(5, AdvisorManager.NumAdvisorsUnlocked);
			}
			finally
			{
				game.Dispose();
			}
		}

		[Fact]
		public void presets_open_at_thirty_advisors_and_each_keeps_its_slots()
		{
			using GameHarness game = GameHarness.start();
			unlock("Advisor_Earth_TapTina");
			unlock("Advisor_Earth_BudgetBob");
			// With two advisors presets are still locked, so the index stays 0.
			AdvisorManager.activate_preset(LineageType.Earth, 1);
			Assert.Equal(0, AdvisorManager.get_preset_index(LineageType.Earth));

			AdvisorManager.debug_unlock_all();
			Assert.True(AdvisorManager.IsPresetsUnlocked);
			List<AdvisorBase> preset_0 = Enumerable.Range(0, 3).Select(x => AdvisorManager.get_active_advisor(LineageType.Earth, x)).ToList();
			Assert.Equal("Advisor_Earth_TapTina", preset_0[0].UniqueID);

			AdvisorManager.activate_preset(LineageType.Earth, 1);
			Assert.Equal(1, AdvisorManager.get_preset_index(LineageType.Earth));
			List<AdvisorBase> preset_1 = Enumerable.Range(0, 3).Select(x => AdvisorManager.get_active_advisor(LineageType.Earth, x)).ToList();
			Assert.All(preset_1, x => Assert.DoesNotContain(x, preset_0));

			AdvisorManager.activate_preset(LineageType.Earth, 0);
			Assert.Equal(preset_0, Enumerable.Range(0, 3).Select(x => AdvisorManager.get_active_advisor(LineageType.Earth, x)));
			Assert.Equal(preset_1, AdvisorManager.get_preset(LineageType.Earth, 1));

			// Preset 3 needs level 2 (50) and 3 (100) bought in turn.
			AdvisorManager.activate_preset(LineageType.Earth, 3);
			Assert.Equal(0, AdvisorManager.get_preset_index(LineageType.Earth));
			PlayerResourceManager.set_amount(PlayerResourceType.CurrencyPremium, 120, PlayerResourceSource.Debug);
			AdvisorManager.unlock_preset(LineageType.Earth, 3);
			Assert.Equal(2, AdvisorManager.get_preset_level(LineageType.Earth));
			// 120 pays level 2 at 50, leaving 70, short of level 3's 100.
			Assert.Equal(70d, PlayerResourceManager.get_amount(PlayerResourceType.CurrencyPremium));
			// Asking for the last preset still stops at level 2 with 70 left.
			AdvisorManager.unlock_preset(LineageType.Earth, AdvisorManager.PRESET_COUNT);
			Assert.Equal(2, AdvisorManager.get_preset_level(LineageType.Earth));
		}
	}
}
