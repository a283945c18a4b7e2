/*
 * Base for store-backed products whose price and contents come from an IAPOffer looked up by the
 * subclass's OfferName and SaleName. setup subscribes to IAPHelper's purchase event, picks a price
 * tier from the offer's USD price and reads the base premium-currency amount. finalize_purchase
 * only starts the store purchase; the reward is granted later, when the event fires for this
 * product's offer and on_purchase_successful passes the stored source to the base finalization.
 * Price strings are parsed lazily from the offer and cached in fields.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text;
using UnityEngine;

[Serializable]
public abstract class ProductIAP : ProductBase
{
  protected const string OFFER_ID_TEMPLATE = "{0}Variant{1}";
  protected const string OFFER_ID_PACK_TEMPLATE = "{0}{1}";
  protected const string OFFER_ID_SALE_TEMPLATE = "{0}Sale{1}";
  /// <summary>
  /// Set before the store purchase starts and read back in on_purchase_successful, which has no
  /// other way to know the source.
  /// </summary>
  private ProductSource m_product_source = ProductSource.Invalid;
  private string m_display_price_appraisal = string.Empty;
  private string m_display_price_amount = string.Empty;
  private string m_display_price_prefix = string.Empty;
  private int m_base_amount;

  public PriceTier PriceTier { get; private set; }

  public string DisplayPrice
  {
    get
    {
      // A prefix longer than one character gets a space, so "CA$" and "4.99" give "CA$ 4.99" while
      // "$" gives "$4.99"; if both parts are empty the localized buy label is shown.
      string str = string.Format("{0}{1}{2}", (object) this.DisplayPricePrefix, this.DisplayPricePrefix.Length > 1 ? (object) " " : (object) string.Empty, (object) this.DisplayPriceAmount);
      return string.IsNullOrEmpty(str) ? Localization.Get("LABEL_BUY") : str;
    }
  }

  public string DisplayPriceAmount
  {
    get
    {
      // An empty field triggers a fresh parse, so with no offer or no price the parse is repeated
      // on every read.
      if (string.IsNullOrEmpty(this.m_display_price_amount))
        this.fetch_display_price();
      return this.m_display_price_amount;
    }
  }

  public string DisplayPricePrefix
  {
    get
    {
      if (string.IsNullOrEmpty(this.m_display_price_prefix))
        this.fetch_display_price();
      return this.m_display_price_prefix;
    }
  }

  public string Appraisal
  {
    get
    {
      if (string.IsNullOrEmpty(this.m_display_price_appraisal))
      {
        double num = (double) this.m_base_amount * ProductManager.calculate_price_per_currency_premium();
        for (int index = 0; index < this.Gifts.Count; ++index)
        {
          if ((UnityEngine.Object) this.Gifts[index] != (UnityEngine.Object) null)
            num += this.Gifts[index].appraise();
        }
        // Rounds up to the next whole unit and subtracts a cent: a summed value of 12.3 becomes
        // 12.99.
        double appraisal = Math.Ceiling(num) - 0.01;
        this.m_display_price_appraisal = string.Format("{0}{1}{2}", (object) this.DisplayPricePrefix, (object) (this.DisplayPricePrefix.Length > 1 ? " " : string.Empty), (object) appraisal.ToString("0.00"));
        // Matches a comma in the store price so the appraisal uses the same separator.
        if (this.DisplayPrice.Contains(","))
          this.m_display_price_appraisal = this.m_display_price_appraisal.Replace('.', ',');
      }
      return this.m_display_price_appraisal;
    }
  }

  public IAPOffer Offer => IAPHelper.get_offer(this.OfferName, this.SaleName);

  protected abstract string OfferKey { get; }

  protected abstract string OfferName { get; }

  public override bool IsOnSale => CurrencyPremiumSale.IsAvailable;

  protected abstract string SaleName { get; }

  public virtual PlayerResourceType PlayerResourceType => PlayerResourceType.Invalid;

  public override void setup()
  {
    base.setup();
    IAPHelper.on_purchase_successful_event += new Action<IAPOffer>(this.on_purchase_successful_listener);
    this.PriceTier = PriceTier.One;
    float result = ProductManager.USD_PRICE[PriceTier.One];
    // If the offer exists but its USD price does not parse, tier One's price is used, so the tier
    // always comes from a valid number.
    if ((UnityEngine.Object) this.Offer != (UnityEngine.Object) null && !float.TryParse(this.Offer.USDPrice, out result))
    {
      result = ProductManager.USD_PRICE[PriceTier.One];
    }
    this.PriceTier = ProductManager.get_price_tier(result);
    Dictionary<string, int> dictionary = (UnityEngine.Object) this.Offer != (UnityEngine.Object) null ? this.Offer.consumable_info : (Dictionary<string, int>) null;
    // The base amount is read by TryGetValue inside this condition; a missing key sets it to 0,
    // and no offer leaves its prior value.
    if (dictionary != null && !dictionary.TryGetValue(this.OfferKey, out this.m_base_amount) && !this.Offer.has_entitlements())
    {
    }
    this.setup_gifts();
  }

  public override void finalize_purchase(ProductSource source, bool is_gift = false)
  {
    this.m_product_source = source;
    // m_product_source must be set first because the success callback reads it.
    this.Offer.purchase(GameMetrics.fetch_product_data(source));
  }

  public double get_amount(
    PlayerResourceType player_resource_type = PlayerResourceType.CurrencyPremium,
    bool include_gifts = true,
    bool include_vip = true)
  {
    double num = 0.0;
    if (player_resource_type == PlayerResourceType.CurrencyPremium)
    {
      num += (double) this.m_base_amount;
      // VIP bonus is rounded up on its own: base 100 with coefficient 0.155 adds 16, giving 116.
      if (include_vip)
        num += Math.Ceiling((double) VIPManager.CoefficientCurrencyPremium * (double) this.m_base_amount);
    }
    if (include_gifts && this.Gifts != null)
      num += GameHelperTycoon.get_amount(this.Gifts, player_resource_type, include_vip);
    return num;
  }

  public float get_percent_free()
  {
    if (!this.IsOnSale)
      return 0.0f;
    IAPOffer offer1 = IAPHelper.get_offer(this.SaleName, (string) null);
    if ((UnityEngine.Object) offer1 == (UnityEngine.Object) null)
      return 0.0f;
    IAPOffer offer2 = IAPHelper.get_offer(this.OfferName, (string) null);
    if ((UnityEngine.Object) offer2 == (UnityEngine.Object) null)
      return 0.0f;
    int num1;
    if (!offer1.consumable_info.TryGetValue(this.OfferKey, out num1))
      return 0.0f;
    int num2;
    // Compares the sale offer's amount with the regular one: 150 against 100 gives 0.5.
    return !offer2.consumable_info.TryGetValue(this.OfferKey, out num2) ? 0.0f : (float) (num1 - num2) / (float) num2;
  }

  /// <summary>
  /// Calls are dropped unless DEBUG or UNITY_EDITOR is defined; it skips the store and finalizes
  /// directly.
  /// </summary>
  [Conditional("DEBUG")]
  [Conditional("UNITY_EDITOR")]
  public void debug_purchase(ProductSource source, bool is_gift = false)
  {
    this.m_product_source = source;
    base.finalize_purchase(this.m_product_source, false);
  }

  protected virtual void on_purchase_successful() => base.finalize_purchase(this.m_product_source, false);

  protected virtual ABVariableInt fetch_abv(GiftWithPurchaseType gift_with_purchase_type) => (ABVariableInt) null;

  protected virtual void setup_gifts()
  {
    for (int index = 0; index < this.Gifts.Count; ++index)
    {
      // Stops at the first gift whose setup returns false, so later gifts are not set up.
      if (!this.Gifts[index].setup())
        break;
    }
  }

  protected void setup_gift(GiftWithPurchaseType gift_with_purchase_type)
  {
    ABVariableInt abv = this.fetch_abv(gift_with_purchase_type);
    // The default fetch_abv returns null, so nothing happens unless a subclass overrides it.
    if (abv == null)
      return;
    GiftWithPurchase giftWithPurchase = this.Gifts.Find((Predicate<GiftWithPurchase>) (x => x.GiftWithPurchaseType == gift_with_purchase_type));
    if ((UnityEngine.Object) giftWithPurchase == (UnityEngine.Object) null)
      return;
    giftWithPurchase.add_amount(this.PlayerResourceType, abv.Value);
  }

  private void on_purchase_successful_listener(IAPOffer offer)
  {
    // The event is static and fires for every offer, so only the offer matching this product's is
    // handled.
    if ((UnityEngine.Object) offer != (UnityEngine.Object) this.Offer)
      return;
    this.on_purchase_successful();
  }

  private void fetch_display_price()
  {
    // The editor shows the USD price; builds show the store's localized price.
    string str = (UnityEngine.Object) this.Offer == (UnityEngine.Object) null ? string.Empty : (!Application.isEditor ? this.Offer.Price : this.Offer.USDPrice);
    if (string.IsNullOrEmpty(str))
    {
      this.m_display_price_appraisal = string.Empty;
      this.m_display_price_amount = string.Empty;
      this.m_display_price_prefix = string.Empty;
    }
    else
    {
      StringBuilder stringBuilder1 = new StringBuilder(str.Length);
      StringBuilder stringBuilder2 = new StringBuilder(str.Length);
      for (int index = 0; index < str.Length; ++index)
      {
        char c = str[index];
        // Characters before the first digit or separator form the prefix; anything after the
        // number starts is dropped, so "4,99 €" gives amount "4,99" and an empty prefix.
        if (char.IsDigit(c) || c == '.' || c == ',')
          stringBuilder2.Append(c);
        else if (stringBuilder2.Length == 0)
          stringBuilder1.Append(c);
      }
      this.m_display_price_amount = stringBuilder2.ToString();
      this.m_display_price_prefix = stringBuilder1.ToString();
    }
  }
}
