/*
 * Defines premium-currency store products whose kind comes from a serialized variant number: its
 * band decides between plain currency, discounted plain currency, starter packs and packs, which
 * picks the offer and sale identifiers, the A/B gift keys and what setup records. Setup runs the
 * inherited offer and price-tier setup first, which also calls the gift setup overridden here,
 * then resets availability and reads the festival flags. A successful purchase credits the base
 * amount plus the VIP bonus before the shared completion runs. Static helpers choose a product by
 * price tier, falling back to higher tiers, and parse variant names from offer strings.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class ProductIAPCurrencyPremium : ProductIAP
{
  private const string OFFER_KEY = "CurrencyPremium";
  /// <summary>
  /// Cleared to Invalid by editor_validate for plain variants, so only packs and starter packs keep
  /// a lineage set in the inspector.
  /// </summary>
  [SerializeField] private LineageType m_lineage_type = LineageType.Invalid;
  /// <summary>
  /// The default Invalid is -1, which falls in the plain band, so an unset variant is treated as
  /// plain currency and its offer name ends in "Invalid".
  /// </summary>
  [SerializeField] private ProductIAPCurrencyPremium.Variant m_variant = ProductIAPCurrencyPremium.Variant.Invalid;

  public double PreviousDelta { get; private set; }

  /// <summary>
  /// Filled by setup_gifts only while still null and never cleared by setup, so a value found
  /// earlier is kept; it stays null when no gift holds a shop advisor product.
  /// </summary>
  public AdvisorBase Advisor { get; private set; }

  public override LineageType LineageType => this.m_lineage_type;

  /// <summary>
  /// Written only for packs and starter packs with gifts, so plain variants keep the default zero.
  /// </summary>
  public int NumGifts { get; private set; }

  /// <summary>
  /// Setup resets this to false, so other code must set it after setup has run.
  /// </summary>
  public bool IsAvailable { get; set; }

  public bool IsFestival { get; private set; }

  public bool IsGoldEmpire { get; private set; }

  public override PlayerResourceType PlayerResourceType => PlayerResourceType.CurrencyPremium;

  /// <summary>
  /// Variant ranges: below 50 plain currency (23 to 49 discount), 50 to 99 starter packs, 100 and
  /// up packs; new enum values must respect these bands.
  /// </summary>
  public bool IsPack => (int) this.m_variant >= 100;

  /// <summary>
  /// Starter packs occupy 50 to 99, e.g. StarterPackNinePriceD is 93.
  /// </summary>
  public bool IsStarterPack => (int) this.m_variant >= 50 && (int) this.m_variant < 100;

  public bool IsVanilla => (int) this.m_variant < 50;

  /// <summary>
  /// Discount values also pass IsVanilla, so code that tells them apart must check this property
  /// first, as fetch_abv does.
  /// </summary>
  public bool IsVanillaDiscount => (int) this.m_variant >= 23 && (int) this.m_variant < 50;

  public ProductIAPCurrencyPremium.Variant ProductVariant => this.m_variant;

  /// <summary>
  /// The key read from the offer's consumable_info for the base amount and for the sale comparison
  /// in get_percent_free.
  /// </summary>
  protected override string OfferKey => "CurrencyPremium";

  /// <summary>
  /// Plain currency uses the "Variant" offer template, packs the direct one; only plain currency
  /// has a sale offer.
  /// </summary>
  protected override string OfferName => string.Format(this.IsVanilla ? "{0}Variant{1}" : "{0}{1}", (object) PlayerResourceType.CurrencyPremium, (object) this.ProductVariant);

  /// <summary>
  /// Examples: Three gives offer "CurrencyPremiumVariantThree" and sale "CurrencyPremiumSaleThree";
  /// PackTierOneA gives offer "CurrencyPremiumPackTierOneA" and an empty sale name.
  /// </summary>
  protected override string SaleName => this.IsVanilla ? string.Format("{0}Sale{1}", (object) PlayerResourceType.CurrencyPremium, (object) this.ProductVariant) : string.Empty;

  /// <summary>
  /// Returns the first product at the requested tier, stepping to higher tiers until one is found;
  /// stops after the tier numbered 9 is tried, returning null if none matched.
  /// </summary>
  public static ProductIAPCurrencyPremium get_product(
    List<ProductIAPCurrencyPremium> list,
    PriceTier price_tier)
  {
    // A null or empty list returns null before any search.
    if (list == null || list.Count == 0)
      return (ProductIAPCurrencyPremium) null;
    ProductIAPCurrencyPremium productIapCurrencyPremium;
    do
    {
      // The lambda captures price_tier itself, so each pass searches the tier as incremented by
      // the previous pass.
      productIapCurrencyPremium = list.Find((Predicate<ProductIAPCurrencyPremium>) (x => x.PriceTier == price_tier));
      // A request already at or above tier 9 gets exactly one search; otherwise the loop keeps
      // stepping up until a match or until tier 9 has been searched.
      if ((int) price_tier < 9)
        ++price_tier;
      else
        break;
    }
    while ((UnityEngine.Object) productIapCurrencyPremium == (UnityEngine.Object) null);
    return productIapCurrencyPremium;
  }

  /// <summary>
  /// Enum.Parse ignores case and also accepts a numeric string such as "25", which can yield a
  /// number with no named value.
  /// </summary>
  public static ProductIAPCurrencyPremium.Variant get_product_vairant(
    string product_variant_string)
  {
    if (string.IsNullOrEmpty(product_variant_string))
      return ProductIAPCurrencyPremium.Variant.Invalid;
    try
    {
      // Strips the resource prefix so offer identifiers like "CurrencyPremiumFive" parse as enum
      // names; unknown names return Invalid.
      product_variant_string = product_variant_string.Replace("CurrencyPremium", string.Empty);
      // Replace removes every occurrence of "CurrencyPremium", not only a leading one.
      return (ProductIAPCurrencyPremium.Variant) System.Enum.Parse(typeof (ProductIAPCurrencyPremium.Variant), product_variant_string, true);
    }
    catch (Exception ex)
    {
    }
    return ProductIAPCurrencyPremium.Variant.Invalid;
  }

  public override void setup()
  {
    // Must run first: it fixes PriceTier and the base amount and calls the setup_gifts override
    // below, so gift amounts and Advisor are set before the flags are read.
    base.setup();
    this.IsAvailable = false;
    // Festival and gold-empire status come from ProductManager per variant and are recomputed on
    // each setup.
    this.IsFestival = ProductManager.is_product_festival(this.m_variant);
    this.IsGoldEmpire = ProductManager.is_product_gold_empire(this.m_variant);
    // Pack gift count comes from the first gift of type Pack, or zero if there is none.
    if ((this.IsPack || this.IsStarterPack) && !this.Gifts.is_null_or_empty<GiftWithPurchase>())
    {
      GiftWithPurchase giftWithPurchase = this.Gifts.Find((Predicate<GiftWithPurchase>) (x => x.GiftWithPurchaseType == GiftWithPurchaseType.Pack));
      this.NumGifts = (UnityEngine.Object) giftWithPurchase != (UnityEngine.Object) null ? giftWithPurchase.NumItems : 0;
    }
  }

  /// <summary>
  /// Called from setup_gift during setup_gifts, after the price tier is known; a null result means
  /// setup_gift adds nothing.
  /// </summary>
  protected override ABVariableInt fetch_abv(GiftWithPurchaseType gift_with_purchase_type)
  {
    ABVariableInt abvariableInt = (ABVariableInt) null;
    string key1 = string.Empty;
    // Discount variants share A/B gift amounts with their plain counterpart by dropping "Discount"
    // from the name.
    if (this.IsVanillaDiscount)
      key1 = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[this.m_variant].Replace("Discount", string.Empty);
    else if (this.IsVanilla)
    {
      key1 = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[this.m_variant];
    }
    else
    {
      // Packs and starter packs borrow the A/B key of a plain variant chosen by price tier;
      // unlisted tiers leave the key empty, which then matches no A/B value.
      switch (this.PriceTier)
      {
        // Several tiers share a plain key, e.g. a pack at PriceTier.Ten uses the key of Variant
        // Three, and both Two and Three use Eight.
        case PriceTier.One:
          key1 = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[ProductIAPCurrencyPremium.Variant.One];
          break;
        case PriceTier.Two:
          key1 = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[ProductIAPCurrencyPremium.Variant.Eight];
          break;
        case PriceTier.Three:
          key1 = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[ProductIAPCurrencyPremium.Variant.Eight];
          break;
        case PriceTier.Five:
          key1 = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[ProductIAPCurrencyPremium.Variant.Two];
          break;
        case PriceTier.Ten:
          key1 = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[ProductIAPCurrencyPremium.Variant.Three];
          break;
        case PriceTier.Fifteen:
          key1 = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[ProductIAPCurrencyPremium.Variant.Four];
          break;
        case PriceTier.Twenty:
          key1 = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[ProductIAPCurrencyPremium.Variant.Four];
          break;
        case PriceTier.TwentyFive:
          key1 = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[ProductIAPCurrencyPremium.Variant.Five];
          break;
        case PriceTier.Fifty:
          key1 = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[ProductIAPCurrencyPremium.Variant.Five];
          break;
        case PriceTier.Hundred:
          key1 = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[ProductIAPCurrencyPremium.Variant.Six];
          break;
      }
    }
    // Only Generic and Sale have A/B tables; any other gift type, such as Pack, returns null.
    switch (gift_with_purchase_type)
    {
      case GiftWithPurchaseType.Generic:
        // TryGetValue sets the out value to null when the key is absent.
        ABVariables.SHOP_EXTRA_CURRENCY_PREMIUM.TryGetValue(key1, out abvariableInt);
        break;
      case GiftWithPurchaseType.Sale:
        ABVariables.CURRENCY_PREMIUM_SALE_GIFT_AMOUNTS.TryGetValue(key1, out abvariableInt);
        break;
    }
    return abvariableInt;
  }

  public override void localize_strings()
  {
    // The base runs first, so the lookup below only overrides its name when a usable key exists.
    base.localize_strings();
    string name;
    // A "NULL" key or a missing entry keeps the base display name.
    if (!StringDefinitions.KEYS_DISPLAY_NAME_PRODUCT_CURRENCY_PREMIUM.TryGetValue(this.ProductVariant, out name) || !(name != "NULL"))
      return;
    // Festival variants insert the active festival's display name into the localized format
    // string.
    this.m_display_name_localized = !ProductManager.is_product_festival(this.m_variant) ? Localization.Get(name) : Localization.Format(name, (object) StringDefinitions.DISPLAY_NAMES_FESTIVAL[FestivalManager.ActiveFestival]);
  }

  public override void editor_validate()
  {
    // Plain variants carry no lineage, so LineageType reports Invalid for them.
    if (this.IsVanilla)
      this.m_lineage_type = LineageType.Invalid;
    string name = EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[this.m_variant];
  }

  protected override string get_variant() => (string) EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[this.ProductVariant];

  /// <summary>
  /// Worked example: with a base amount of 100 and a VIP coefficient of 0.125 the credit is 100
  /// plus Math.Ceiling(12.5), i.e. 113; gift rewards are excluded here.
  /// </summary>
  protected override void on_purchase_successful()
  {
    // Currency is credited without gifts here; the base completion runs afterwards and any
    // exception from it is swallowed so the credit stands.
    PlayerResourceManager.add_amount(PlayerResourceType.CurrencyPremium, this.get_amount(PlayerResourceType.CurrencyPremium, false, true), PlayerResourceSource.IAP);
    try
    {
      // Completes through ProductBase.finalize_purchase with the source recorded when the purchase
      // was started.
      base.on_purchase_successful();
    }
    catch (Exception ex)
    {
    }
  }

  /// <summary>
  /// Runs inside base.setup, so PriceTier is already fixed when fetch_abv chooses its key.
  /// </summary>
  protected override void setup_gifts()
  {
    // Base gift setup stops at the first gift that fails, and the Generic and Sale amounts are
    // then added to gifts of those types.
    base.setup_gifts();
    this.setup_gift(GiftWithPurchaseType.Generic);
    this.setup_gift(GiftWithPurchaseType.Sale);
    // Takes the advisor from the first shop advisor product found among the gifts and stops
    // searching once one is set.
    for (int index1 = 0; index1 < this.Gifts.Count && this.Advisor == null; ++index1)
    {
      GiftWithPurchase gift = this.Gifts[index1];
      if (!((UnityEngine.Object) gift == (UnityEngine.Object) null) && gift.Products != null)
      {
        for (int index2 = 0; index2 < gift.Products.Count; ++index2)
        {
          // The as cast yields null for other product types, which are skipped.
          ProductShopAdvisor product = gift.Products[index2] as ProductShopAdvisor;
          if ((UnityEngine.Object) product != (UnityEngine.Object) null)
          {
            this.Advisor = product.Advisor;
            // Leaves only the inner loop; if the advisor found is null the outer loop goes on to
            // later gifts.
            break;
          }
        }
      }
    }
  }

  /// <summary>
  /// Values are grouped in numeric bands read by IsVanilla, IsVanillaDiscount, IsStarterPack and
  /// IsPack, with gaps such as 9 to 22 left unused; the variant field is serialized by number, so
  /// renumbering a value changes what saved data selects.
  /// </summary>
  public enum Variant
  {
    /// <summary>
    /// At -1 this value falls in the plain band.
    /// </summary>
    Invalid = -1,
    One = 1,
    Two = 2,
    Three = 3,
    Four = 4,
    Five = 5,
    Six = 6,
    Seven = 7,
    Eight = 8,
    /// <summary>
    /// Each discount value is its plain value plus 20, e.g. Three is 3 and DiscountThree is 23;
    /// fetch_abv drops "Discount" from the name to reach the plain A/B key.
    /// </summary>
    DiscountThree = 23,
    DiscountFour = 24,
    DiscountFive = 25,
    DiscountSix = 26,
    DiscountSeven = 27,
    DiscountEight = 28,
    /// <summary>
    /// Starter packs use blocks of five numbers, with four price letters A to D in each block.
    /// </summary>
    StarterPackOnePriceA = 50,
    StarterPackOnePriceB = 51,
    StarterPackOnePriceC = 52,
    StarterPackOnePriceD = 53,
    StarterPackTwoPriceA = 55,
    StarterPackTwoPriceB = 56,
    StarterPackTwoPriceC = 57,
    StarterPackTwoPriceD = 58,
    StarterPackThreePriceA = 60,
    StarterPackThreePriceB = 61,
    StarterPackThreePriceC = 62,
    StarterPackThreePriceD = 63,
    StarterPackFourPriceA = 65,
    StarterPackFourPriceB = 66,
    StarterPackFourPriceC = 67,
    StarterPackFourPriceD = 68,
    StarterPackFivePriceA = 70,
    StarterPackFivePriceB = 71,
    StarterPackFivePriceC = 72,
    StarterPackFivePriceD = 73,
    StarterPackSixPriceA = 75,
    StarterPackSixPriceB = 76,
    StarterPackSixPriceC = 77,
    StarterPackSixPriceD = 78,
    StarterPackSevenPriceA = 80,
    StarterPackSevenPriceB = 81,
    StarterPackSevenPriceC = 82,
    StarterPackSevenPriceD = 83,
    StarterPackEightPriceA = 85,
    StarterPackEightPriceB = 86,
    StarterPackEightPriceC = 87,
    StarterPackEightPriceD = 88,
    StarterPackNinePriceA = 90,
    StarterPackNinePriceB = 91,
    StarterPackNinePriceC = 92,
    StarterPackNinePriceD = 93,
    PackTierZeroPriceZeroA = 100,
    PackTierZeroPriceZeroB = 101,
    PackTierZeroPriceZeroC = 102,
    PackTierZeroPriceZeroD = 103,
    PackTierZeroPriceZeroE = 104,
    PackTierZeroPriceZeroF = 105,
    PackTierZeroPriceZeroG = 106,
    PackTierZeroPriceZeroH = 107,
    PackTierZeroPriceZeroI = 108,
    PackTierZeroPriceOneA = 110,
    PackTierZeroPriceOneB = 111,
    PackTierZeroPriceOneC = 112,
    PackTierZeroPriceOneD = 113,
    PackTierZeroPriceOneE = 114,
    PackTierZeroPriceOneF = 115,
    PackTierZeroPriceOneG = 116,
    PackTierZeroPriceOneH = 117,
    PackTierZeroPriceOneI = 118,
    PackTierZeroPriceTwoA = 120,
    PackTierZeroPriceTwoB = 121,
    PackTierZeroPriceTwoC = 122,
    PackTierZeroPriceTwoD = 123,
    PackTierZeroPriceTwoE = 124,
    PackTierZeroPriceTwoF = 125,
    PackTierZeroPriceTwoG = 126,
    PackTierZeroPriceTwoH = 127,
    PackTierZeroPriceTwoI = 128,
    PackTierZeroPriceThreeA = 130,
    PackTierZeroPriceThreeB = 131,
    PackTierZeroPriceThreeC = 132,
    PackTierZeroPriceThreeD = 133,
    PackTierZeroPriceThreeE = 134,
    PackTierZeroPriceThreeF = 135,
    PackTierZeroPriceThreeG = 136,
    PackTierZeroPriceThreeH = 137,
    PackTierZeroPriceThreeI = 138,
    PackTierZeroPriceFourA = 140,
    PackTierZeroPriceFourB = 141,
    PackTierZeroPriceFourC = 142,
    PackTierZeroPriceFourD = 143,
    PackTierZeroPriceFourE = 144,
    PackTierZeroPriceFourF = 145,
    PackTierZeroPriceFourG = 146,
    PackTierZeroPriceFourH = 147,
    PackTierZeroPriceFourI = 148,
    PackTierZeroPriceFiveA = 150,
    PackTierZeroPriceFiveB = 151,
    PackTierZeroPriceFiveC = 152,
    PackTierZeroPriceFiveD = 153,
    PackTierZeroPriceFiveE = 154,
    PackTierZeroPriceFiveF = 155,
    PackTierZeroPriceFiveG = 156,
    PackTierZeroPriceFiveH = 157,
    PackTierZeroPriceFiveI = 158,
    /// <summary>
    /// Higher pack tiers start at 200 and then every 50, each block holding up to twelve lettered
    /// values.
    /// </summary>
    PackTierOneA = 200,
    PackTierOneB = 201,
    PackTierOneC = 202,
    PackTierOneD = 203,
    PackTierOneE = 204,
    PackTierOneF = 205,
    PackTierOneG = 206,
    PackTierOneH = 207,
    PackTierOneI = 208,
    PackTierOneJ = 209,
    PackTierOneK = 210,
    PackTierTwoA = 250,
    PackTierTwoB = 251,
    PackTierTwoC = 252,
    PackTierTwoD = 253,
    PackTierTwoE = 254,
    PackTierTwoF = 255,
    PackTierTwoG = 256,
    PackTierTwoH = 257,
    PackTierTwoI = 258,
    PackTierTwoJ = 259,
    PackTierTwoK = 260,
    PackTierTwoL = 261,
    PackTierThreeA = 300,
    PackTierThreeB = 301,
    PackTierThreeC = 302,
    PackTierThreeD = 303,
    PackTierThreeE = 304,
    PackTierThreeF = 305,
    PackTierThreeG = 306,
    PackTierThreeH = 307,
    PackTierThreeI = 308,
    PackTierThreeJ = 309,
    PackTierThreeK = 310,
    PackTierFourA = 350,
    PackTierFourB = 351,
    PackTierFourC = 352,
    PackTierFourD = 353,
    PackTierFourE = 354,
    PackTierFourF = 355,
    PackTierFourG = 356,
    PackTierFourH = 357,
    PackTierFourI = 358,
    PackTierFourJ = 359,
    PackTierFourK = 360,
    PackTierFiveA = 400,
    PackTierFiveB = 401,
    PackTierFiveC = 402,
    PackTierFiveD = 403,
    PackTierFiveE = 404,
    PackTierFiveF = 405,
    PackTierFiveG = 406,
    PackTierFiveH = 407,
    PackTierFiveI = 408,
    PackTierFiveJ = 409,
    PackTierFiveK = 410,
    PackTierSixA = 450,
    PackTierSixB = 451,
    PackTierSixC = 452,
    PackTierSixD = 453,
    PackTierSixE = 454,
    PackTierSixF = 455,
    PackTierSixG = 456,
    PackTierSixH = 457,
    PackTierSixI = 458,
    PackTierSixJ = 459,
    PackTierSixK = 460,
    PackTierSixL = 461,
  }
}
