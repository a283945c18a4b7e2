/*
 * Subscription product whose only usable variant, CurrencyPremiumA, maps to the offer key
 * "CurrencyPremium" and the offer name "CurrencyPremiumSubscriptionA". Any other variant yields
 * empty keys and an Invalid resource type. A successful purchase starts
 * CurrencyPremiumSubscription before the base finalization runs.
 */
using System;
using UnityEngine;

[Serializable]
public class ProductIAPSubscription : ProductIAP
{
  [SerializeField] private ProductIAPSubscription.Variant m_variant = ProductIAPSubscription.Variant.Invalid;

  public override PlayerResourceType PlayerResourceType
  {
    get
    {
      return this.m_variant == ProductIAPSubscription.Variant.CurrencyPremiumA ? PlayerResourceType.CurrencyPremium : PlayerResourceType.Invalid;
    }
  }

  public bool IsAvailable
  {
    get
    {
      // Availability needs the CurrencyPremiumA variant, the subscription AB flag turned on, and a
      // player level at or above the AB-required level.
      return this.m_variant == ProductIAPSubscription.Variant.CurrencyPremiumA && (bool) ABVariables.CURRENCY_PREMIUM_SUBSCRIPTION_ENABLED.Value && PlayerManager.Level >= (int) ABVariables.CURRENCY_PREMIUM_SUBSCRIPTION_REQUIRED_LEVEL.Value;
    }
  }

  public ProductIAPSubscription.Variant ProductVariant => this.m_variant;

  protected override string OfferKey => this.m_variant != ProductIAPSubscription.Variant.CurrencyPremiumA ? string.Empty : "CurrencyPremium";

  protected override string OfferName => this.m_variant != ProductIAPSubscription.Variant.CurrencyPremiumA ? string.Empty : this.OfferKey + "SubscriptionA";

  /// <summary>
  /// An empty sale name means get_percent_free finds no sale offer for subscriptions.
  /// </summary>
  protected override string SaleName => string.Empty;

  public override void editor_validate()
  {
    string name = EnumCache.PRODUCT_IAP_SUBSCRIPTION_VARIANT[this.m_variant];
  }

  protected override string get_variant() => (string) EnumCache.PRODUCT_IAP_SUBSCRIPTION_VARIANT[this.ProductVariant];

  protected override void on_purchase_successful()
  {
    // The subscription starts before base finalization, so it takes effect even if the base call
    // throws; any exception from it is caught here and not rethrown.
    if (this.m_variant == ProductIAPSubscription.Variant.CurrencyPremiumA)
      CurrencyPremiumSubscription.start();
    try
    {
      base.on_purchase_successful();
    }
    catch (Exception ex)
    {
    }
  }

  public enum Variant
  {
    Invalid = -1,
    CurrencyPremiumA = 0,
  }
}
