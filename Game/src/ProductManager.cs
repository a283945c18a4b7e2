/*
 * Builds every product at setup from JSON definitions held in the scene, files them into typed
 * arrays, and answers static queries about them and about the player's real-money purchase
 * history. setup must run first, since refresh, the lookups and the purchase listener all read
 * s_products and the arrays it fills. When a product finishes a purchase it raises ProductBase's
 * event; the listener here re-runs refresh so offers follow the new purchase dates, and for
 * real-money products it updates the totals saved in SaveSystem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Holds every product by kind, sets them up and keeps the purchase history. All of its API is
/// static.
/// </summary>
public class ProductManager : MonoBehaviourSingleton<ProductManager>
{
	#region Constants

	/// <summary>
	/// get_price_tier(float) returns the first entry, in enumeration order, whose price covers an
	/// amount, and the purchase listener indexes this table, so a tier missing here throws
	/// KeyNotFoundException there.
	/// </summary>
	public static readonly Dictionary<PriceTier, float> USD_PRICE = new Dictionary<PriceTier, float>()
	{
		{ PriceTier.One,        0.99f },
		{ PriceTier.Two,        1.99f },
		{ PriceTier.Three,      2.99f },
		{ PriceTier.Five,       4.99f },
		{ PriceTier.Ten,        9.99f },
		{ PriceTier.Fifteen,    14.99f },
		{ PriceTier.Twenty,     19.99f },
		{ PriceTier.TwentyFive, 24.99f },
		{ PriceTier.Fifty,      49.99f },
		{ PriceTier.Hundred,    99.99f },
	};

	/// <summary>
	/// The properties below read and write these keys on every access, with no cached copy.
	/// </summary>
	private const string SAVE_KEY_LATENCY_SCORE = "ProductManager::LatencyScore";
	private const string SAVE_KEY_HAS_PURCHASED_PRODUCT_IAP = "ProductManager::HasPurchasedProductIAP";
	private const string SAVE_KEY_HIGHEST_IAP_USD = "ProductManager::HighestIAPUSD";
	private const string SAVE_KEY_LAST_PURCHASE_SESSION = "ProductManager::LastPurchaseSession";
	private const string SAVE_KEY_LAST_PURCHASE_TIME = "ProductManager::LastPurchaseTime";
	private const string SAVE_KEY_TOTAL_IAP_USD = "ProductManager::TotalIAPUSD";

	#endregion

	#region Serialized

	/// <summary>
	/// setup overwrites all of these with arrays built from the definitions. A product lands in
	/// every array whose type it derives from.
	/// </summary>
	[SerializeField] private ProductAdvisorGachaSpin[]       m_products_advisor_gacha_spin;
	[SerializeField] private ProductFestivalCrate[]          m_products_festival_crate;
	[SerializeField] private ProductIAPCurrencyPremium[]     m_products_iap_currency_premium;
	[SerializeField] private ProductIAPSubscription[]        m_products_iap_subscription;
	[SerializeField] private ProductRewardCrate[]            m_products_reward_crate;
	[SerializeField] private ProductShop[]                   m_products_shop;
	[SerializeField] private ProductStandardPlayerResource[] m_products_standard_player_resource;
	/// <summary>
	/// Built from its own definition after the split, so it is in s_products but not in
	/// m_products_iap_currency_premium, and get_product(Variant) and the available-product list
	/// never return it.
	/// </summary>
	[SerializeField] private ProductIAPCurrencyPremium       m_product_fortune_wheel;

	/// <summary>
	/// The products as the scene holds them: each entry is one product's serialized fields, with its
	/// class in m_type and its gifts' fields in m_gifts. setup builds them under this object.
	/// </summary>
	[SerializeField] private string[]                            m_definitions = new string[0];
	[SerializeField] private string                              m_definition_fortune_wheel = string.Empty;
	[SerializeField] private ProductIAPCurrencyPremium.Variant[] m_variants_festival = new ProductIAPCurrencyPremium.Variant[0];
	[SerializeField] private ProductIAPCurrencyPremium.Variant[] m_variants_gold_empire = new ProductIAPCurrencyPremium.Variant[0];

	#endregion

	#region Nested Types

	[Serializable]
	private class Definition
	{
		public string   m_type = string.Empty;
		public string[] m_gifts = new string[0];
	}

	#endregion

	#region Member

	/// <summary>
	/// Every built product, fortune wheel included; it stays empty until setup runs.
	/// </summary>
	private static List<ProductBase> s_products = new List<ProductBase>();

	#endregion

	#region Properties

	public static ProductAdvisorGachaSpin[] ProductsAdvisorGachaSpin
	{
		get { return Data.m_products_advisor_gacha_spin; }
	}

	public static ProductFestivalCrate[] ProductsFestivalCrate
	{
		get { return Data.m_products_festival_crate; }
	}

	public static ProductIAPCurrencyPremium[] ProductsIAPCurrencyPremium
	{
		get { return Data.m_products_iap_currency_premium; }
	}

	public static ProductIAPSubscription[] ProductsIAPSubscription
	{
		get { return Data.m_products_iap_subscription; }
	}

	public static ProductRewardCrate[] ProductsRewardCrate
	{
		get { return Data.m_products_reward_crate; }
	}

	public static ProductShop[] ProductsShop
	{
		get { return Data.m_products_shop; }
	}

	public static ProductIAPCurrencyPremium ProductFortuneWheel
	{
		get { return Data.m_product_fortune_wheel; }
	}

	public static bool HasPurchasedProductIAP
	{
		get { return SaveSystem.get_bool(SAVE_KEY_HAS_PURCHASED_PRODUCT_IAP, false); }

		private set { SaveSystem.set_bool(SAVE_KEY_HAS_PURCHASED_PRODUCT_IAP, value); }
	}

	/// <summary>
	/// Largest single tier price paid: tiers Five then Two leave 4.99, while TotalIAPUSD becomes
	/// about 6.98.
	/// </summary>
	public static double HighestIAPUSD
	{
		get { return SaveSystem.get_double(SAVE_KEY_HIGHEST_IAP_USD, 0.0); }

		private set { SaveSystem.set_double(SAVE_KEY_HIGHEST_IAP_USD, value); }
	}

	public static double TotalIAPUSD
	{
		get { return SaveSystem.get_double(SAVE_KEY_TOTAL_IAP_USD, 0.0); }

		private set { SaveSystem.set_double(SAVE_KEY_TOTAL_IAP_USD, value); }
	}

	public static double LastPurchaseTime
	{
		get { return SaveSystem.get_double(SAVE_KEY_LAST_PURCHASE_TIME, 0.0); }

		private set { SaveSystem.set_double(SAVE_KEY_LAST_PURCHASE_TIME, value); }
	}

	public static int LastPurchaseSession
	{
		get { return SaveSystem.get_int(SAVE_KEY_LAST_PURCHASE_SESSION, 0); }

		private set { SaveSystem.set_int(SAVE_KEY_LAST_PURCHASE_SESSION, value); }
	}

	public static bool IsCurrencyPremiumPackAvailable
	{
		// Reads the IsAvailable flags that refresh last set.
		get { return Array.Exists(ProductsIAPCurrencyPremium, x => x.IsPack && x.IsAvailable); }
	}

	public static bool IsDebugEnableAll { get; set; }

	/// <summary>
	/// Advisor products give two advisors at weekends.
	/// </summary>
	public static bool IsDoubleAdvisorDay
	{
		get { return Main.Date.DayOfWeek == DayOfWeek.Saturday || Main.Date.DayOfWeek == DayOfWeek.Sunday; }
	}

	public static double LatencyScore
	{
		get { return SaveSystem.get_double(SAVE_KEY_LATENCY_SCORE, 0.0); }
	}

	public static double SecondsRemainingLatnecy
	{
		get { return Main.SecondsUntilMidnight; }
	}

	/// <summary>
	/// Packs are offered for the day: they change at the daily reset.
	/// </summary>
	public static double SecondsRemainingPacks
	{
		get { return Main.SecondsUntilMidnight; }
	}

	#endregion

	#region Methods

	public static void setup()
	{
		ProductManager data = Data;
		// The extra slot of capacity is for the fortune wheel.
		s_products = new List<ProductBase>(data.m_definitions.Length + 1);
		for (int i = 0; i < data.m_definitions.Length; ++i)
		{
			s_products.Add(data.create_product(data.m_definitions[i]));
		}

		data.m_products_advisor_gacha_spin       = s_products.OfType<ProductAdvisorGachaSpin>().ToArray();
		data.m_products_festival_crate           = s_products.OfType<ProductFestivalCrate>().ToArray();
		data.m_products_iap_currency_premium     = s_products.OfType<ProductIAPCurrencyPremium>().ToArray();
		data.m_products_iap_subscription         = s_products.OfType<ProductIAPSubscription>().ToArray();
		data.m_products_reward_crate             = s_products.OfType<ProductRewardCrate>().ToArray();
		data.m_products_shop                     = s_products.OfType<ProductShop>().ToArray();
		data.m_products_standard_player_resource = s_products.OfType<ProductStandardPlayerResource>().ToArray();

		// The as cast gives null for an empty definition or a type that is not a premium currency
		// product, and then no wheel is added to s_products.
		data.m_product_fortune_wheel = data.create_product(data.m_definition_fortune_wheel) as ProductIAPCurrencyPremium;
		if (data.m_product_fortune_wheel != null)
		{
			s_products.Add(data.m_product_fortune_wheel);
		}

		// Runs after every product is built and filed, so the typed arrays are filled when each
		// product's setup runs.
		for (int i = 0; i < s_products.Count; ++i)
		{
			s_products[i].setup();
		}

		localize_strings();

		ProductBase.on_product_purchased_event += on_product_purchased_listener;
		IAPHelper.on_purchase_failed_event += on_purchase_failed_listener;
	}

	/// <summary>
	/// Refreshes every product, then which premium currency products are on offer: plain ones
	/// always, the starter pack while its offer runs, and the packs of the active lineage not yet
	/// bought since the daily reset.
	/// </summary>
	public static void refresh()
	{
		for (int i = 0; i < s_products.Count; ++i)
		{
			s_products[i].refresh();
		}

		// Runs before the loop, which reads StarterPack.Product and StarterPack.IsAvailable.
		StarterPack.refresh_product();

		// Start of the current day: at 18:00, with 21600 seconds to midnight and an 86400-second
		// day, the offset is -64800 and lands on 00:00.
		DateTime time_reset = Main.Date.AddSeconds(Main.SecondsUntilMidnight - Main.SECONDS_IN_DAY);
		for (int i = 0; i < ProductsIAPCurrencyPremium.Length; ++i)
		{
			ProductIAPCurrencyPremium product = ProductsIAPCurrencyPremium[i];
			if (product.IsStarterPack)
			{
				product.IsAvailable = product == StarterPack.Product && StarterPack.IsAvailable;
			}
			else if (product.IsPack)
			{
				// A pack bought today has LastPurchaseDate at or after time_reset, so it stays off
				// until refresh runs after the next midnight.
				product.IsAvailable = !product.IsFestival && !product.IsGoldEmpire && product.LineageType == KingdomManager.ActiveLineage && product.LastPurchaseDate < time_reset;
			}
			else
			{
				product.IsAvailable = !product.IsVanillaDiscount;
			}
		}
	}

	public static void localize_strings()
	{
		for (int i = 0; i < s_products.Count; ++i)
		{
			s_products[i].localize_strings();
		}
	}

	/// <summary>
	/// US dollars per unit of premium currency in the smallest plain pack.
	/// </summary>
	public static double calculate_price_per_currency_premium()
	{
		// Example: if the Variant.One product gives 100 premium currency at tier One, the result
		// is 0.99 / 100 = 0.0099. A missing product or a zero amount gives 0, and PriceTier is
		// only read when the amount is positive, so a null product is never dereferenced.
		ProductIAPCurrencyPremium product = get_product(ProductIAPCurrencyPremium.Variant.One);
		double amount = product != null ? product.get_amount(PlayerResourceType.CurrencyPremium, false, false) : 0d;
		return amount > 0d ? USD_PRICE[product.PriceTier] / amount : 0d;
	}

	public static List<ProductIAPCurrencyPremium> get_available_products_iap_currency_premium()
	{
		return new List<ProductIAPCurrencyPremium>(Array.FindAll(ProductsIAPCurrencyPremium, x => x.IsAvailable));
	}

	public static List<ProductShop> get_available_products_shop()
	{
		return new List<ProductShop>(Array.FindAll(ProductsShop, x => x.IsAvailable));
	}

	public static T get_last_product_purchased<T>() where T : ProductBase
	{
		T last = null;
		foreach (T product in s_products.OfType<T>())
		{
			// A later date is needed to replace the pick, so on equal dates the earlier product in
			// s_products wins; null when nothing of type T was bought.
			if (product.NumPurchases > 0 && (last == null || product.LastPurchaseDate > last.LastPurchaseDate))
			{
				last = product;
			}
		}
		return last;
	}

	/// <summary>
	/// The lowest tier whose price covers the amount; above every price, the highest tier.
	/// </summary>
	public static PriceTier get_price_tier(float usd_price)
	{
		foreach (KeyValuePair<PriceTier, float> pair in USD_PRICE)
		{
			// The 0.001 tolerance lets an amount just above a tier price still match it: 4.9905
			// gives Five, since 4.99 ≥ 4.9895.
			if (pair.Value >= usd_price - 0.001f)
			{
				return pair.Key;
			}
		}
		return PriceTier.Hundred;
	}

	public static PriceTier get_price_tier(ProductTier product_tier)
	{
		switch (product_tier)
		{
		// Product tier One costs 1.99, one step above the lowest price; VanillaB and VanillaC cost
		// the same as Three and Four, and any other value gives tier One.
		case ProductTier.One:      return PriceTier.Two;
		case ProductTier.Two:      return PriceTier.Three;
		case ProductTier.Three:    return PriceTier.Five;
		case ProductTier.Four:     return PriceTier.Ten;
		case ProductTier.Five:     return PriceTier.Twenty;
		case ProductTier.Six:      return PriceTier.Fifty;
		case ProductTier.VanillaB: return PriceTier.Five;
		case ProductTier.VanillaC: return PriceTier.Ten;
		default:                   return PriceTier.One;
		}
	}

	/// <summary>
	/// Reads a product tier name, or else a price tier name; anything else is tier One.
	/// </summary>
	public static PriceTier get_price_tier(string product_tier)
	{
		ProductTier tier;
		// Product tier names are tried first. Enum.TryParse also accepts numeric strings, so those
		// are always read as a ProductTier, and the match is case-sensitive.
		if (Enum.TryParse(product_tier, out tier))
		{
			return get_price_tier(tier);
		}

		PriceTier price_tier;
		return Enum.TryParse(product_tier, out price_tier) ? price_tier : PriceTier.One;
	}

	public static float get_price_tier_usd(ProductTier product_tier)
	{
		return USD_PRICE[get_price_tier(product_tier)];
	}

	public static ProductIAPCurrencyPremium get_product(ProductIAPCurrencyPremium.Variant variant)
	{
		return Array.Find(ProductsIAPCurrencyPremium, x => x.ProductVariant == variant);
	}

	public static ProductStandardPlayerResource get_product(PlayerResourceType player_resource_type, ProductStandardPlayerResource.Variant variant)
	{
		// The delta's resource must match as well as the variant, so a variant can appear once for
		// each resource type.
		return Array.Find(Data.m_products_standard_player_resource, x => x.ProductVariant == variant && x.Delta.PlayerResourceType == player_resource_type);
	}

	public static bool is_any_affordable<T>() where T : ProductBase
	{
		// Only products derived from ProductStandard have an in-game price, so no others count.
		return s_products.OfType<T>().Any(x => x is ProductStandard && PlayerResourceManager.has_amount((x as ProductStandard).Price));
	}

	public static bool is_product_festival(ProductIAPCurrencyPremium.Variant variant)
	{
		return Array.IndexOf(Data.m_variants_festival, variant) >= 0;
	}

	public static bool is_product_gold_empire(ProductIAPCurrencyPremium.Variant variant)
	{
		return Array.IndexOf(Data.m_variants_gold_empire, variant) >= 0;
	}

	public static int num_purchases<T>() where T : ProductBase
	{
		// The fortune wheel is counted too when T matches it.
		return s_products.OfType<T>().Sum(x => x.NumPurchases);
	}

	/// <summary>
	/// A purchase changes what is on offer. A real-money purchase is added to the purchase history;
	/// premium currency shows its result.
	/// </summary>
	private static void on_product_purchased_listener(ProductBase product, ProductSource source)
	{
		// ProductBase has already saved the new LastPurchaseDate before raising the event, so
		// refresh drops a pack that was just bought from today's offers.
		refresh();

		ProductIAP product_iap = product as ProductIAP;
		if (product_iap == null)
		{
			return;
		}

		// Products paid for in game have returned above, so only ProductIAP purchases are added to
		// the history.
		double usd_price = USD_PRICE[product_iap.PriceTier];
		HasPurchasedProductIAP = true;
		HighestIAPUSD = Math.Max(HighestIAPUSD, usd_price);
		TotalIAPUSD += usd_price;
		LastPurchaseTime = Main.CurrentTime;
		LastPurchaseSession = Main.Session;

		ProductIAPCurrencyPremium product_currency_premium = product as ProductIAPCurrencyPremium;
		if (product_currency_premium != null)
		{
			PopupPurchaseSuccessful.PendingCurrencyPremium = product_currency_premium.get_amount(PlayerResourceType.CurrencyPremium, false, true);
			PopupManager.show<PopupPurchaseSuccessful>(product_currency_premium, UIShowSource.Untracked);
		}
	}

	private static void on_purchase_failed_listener(IAPOffer offer, string error)
	{
		// Every failed offer shows the same popup, whatever the offer or error.
		PopupManager.show<PopupPurchaseFailed>(UIShowSource.Untracked);
	}

	/// <summary>
	/// Builds one product under this object from its definition; null for an empty one.
	/// </summary>
	private ProductBase create_product(string json)
	{
		if (string.IsNullOrEmpty(json))
		{
			return null;
		}

		// The JSON is read twice: here into Definition for the class name and gift list, then laid
		// over the new component so that its serialized fields take the definition's values.
		Definition definition = JsonUtility.FromJson<Definition>(json);
		GameObject product_object = new GameObject(definition.m_type);
		product_object.transform.SetParent(transform, false);
		// The type is found by name alone, and the cast throws InvalidCastException unless it
		// derives from ProductBase.
		ProductBase product = (ProductBase)product_object.AddComponent(Type.GetType(definition.m_type));
		JsonUtility.FromJsonOverwrite(json, product);

		// Each gift gets its own child object and is appended after the overwrite, to whatever
		// list the overwrite left.
		for (int i = 0; i < definition.m_gifts.Length; ++i)
		{
			GameObject gift_object = new GameObject(typeof(GiftWithPurchase).Name);
			gift_object.transform.SetParent(product_object.transform, false);
			GiftWithPurchase gift = gift_object.AddComponent<GiftWithPurchase>();
			JsonUtility.FromJsonOverwrite(definition.m_gifts[i], gift);
			product.Gifts.Add(gift);
		}
		return product;
	}

	#endregion
}
