using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Holds every product by kind, sets them up and keeps the purchase history. All of its API is
/// static.
/// </summary>
public class ProductManager : MonoBehaviourSingleton<ProductManager>
{
	#region Constants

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

	private const string SAVE_KEY_HAS_PURCHASED_PRODUCT_IAP = "ProductManager::HasPurchasedProductIAP";
	private const string SAVE_KEY_HIGHEST_IAP_USD = "ProductManager::HighestIAPUSD";
	private const string SAVE_KEY_LAST_PURCHASE_SESSION = "ProductManager::LastPurchaseSession";
	private const string SAVE_KEY_LAST_PURCHASE_TIME = "ProductManager::LastPurchaseTime";
	private const string SAVE_KEY_TOTAL_IAP_USD = "ProductManager::TotalIAPUSD";

	#endregion

	#region Serialized

	[SerializeField] private ProductAdvisorGachaSpin[]       m_products_advisor_gacha_spin;
	[SerializeField] private ProductFestivalCrate[]          m_products_festival_crate;
	[SerializeField] private ProductIAPCurrencyPremium[]     m_products_iap_currency_premium;
	[SerializeField] private ProductIAPSubscription[]        m_products_iap_subscription;
	[SerializeField] private ProductRewardCrate[]            m_products_reward_crate;
	[SerializeField] private ProductShop[]                   m_products_shop;
	[SerializeField] private ProductStandardPlayerResource[] m_products_standard_player_resource;
	[SerializeField] private ProductIAPCurrencyPremium       m_product_fortune_wheel;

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
		get { throw new NotImplementedException(); }
	}

	public static bool IsDebugEnableAll { get; set; }

	public static bool IsDoubleAdvisorDay
	{
		get { throw new NotImplementedException(); }
	}

	public static double LatencyScore
	{
		get { throw new NotImplementedException(); }
	}

	public static double SecondsRemainingLatnecy
	{
		get { throw new NotImplementedException(); }
	}

	public static double SecondsRemainingPacks
	{
		get { throw new NotImplementedException(); }
	}

	#endregion

	#region Methods

	public static void setup()
	{
		throw new NotImplementedException();
	}

	public static void refresh()
	{
		throw new NotImplementedException();
	}

	public static void localize_strings()
	{
		throw new NotImplementedException();
	}

	public static double calculate_price_per_currency_premium()
	{
		throw new NotImplementedException();
	}

	public static List<ProductIAPCurrencyPremium> get_available_products_iap_currency_premium()
	{
		throw new NotImplementedException();
	}

	public static List<ProductShop> get_available_products_shop()
	{
		return new List<ProductShop>(Array.FindAll(ProductsShop, x => x.IsAvailable));
	}

	public static T get_last_product_purchased<T>() where T : ProductBase
	{
		throw new NotImplementedException();
	}

	public static PriceTier get_price_tier(float usd_price)
	{
		throw new NotImplementedException();
	}

	public static PriceTier get_price_tier(ProductTier product_tier)
	{
		throw new NotImplementedException();
	}

	public static PriceTier get_price_tier(string product_tier)
	{
		throw new NotImplementedException();
	}

	public static float get_price_tier_usd(ProductTier product_tier)
	{
		throw new NotImplementedException();
	}

	public static ProductIAPCurrencyPremium get_product(ProductIAPCurrencyPremium.Variant variant)
	{
		return Array.Find(ProductsIAPCurrencyPremium, x => x.ProductVariant == variant);
	}

	public static ProductStandardPlayerResource get_product(PlayerResourceType player_resource_type, ProductStandardPlayerResource.Variant variant)
	{
		return Array.Find(Data.m_products_standard_player_resource, x => x.ProductVariant == variant && x.Delta.PlayerResourceType == player_resource_type);
	}

	public static bool is_any_affordable<T>() where T : ProductBase
	{
		throw new NotImplementedException();
	}

	public static bool is_product_festival(ProductIAPCurrencyPremium.Variant variant)
	{
		throw new NotImplementedException();
	}

	public static bool is_product_gold_empire(ProductIAPCurrencyPremium.Variant variant)
	{
		throw new NotImplementedException();
	}

	public static int num_purchases<T>() where T : ProductBase
	{
		throw new NotImplementedException();
	}

	#endregion
}
