using System;
using UnityEngine;

/// <summary>
/// Shown when the player cannot pay a price: offers the missing currency (premium currency, a
/// premium pack, the starter pack, a video or an exchange). The statics describe the last showing
/// for the metrics.
/// </summary>
public class PopupNotEnoughCurrency : PopupBase
{
    public enum Variant
    {
        Invalid = -1,
        CurrencyPremium,
        CurrencySoft,
        Festival,
        Incent,
        StarterPack,
    }

    [SerializeField] private UILabel m_label_price;

    public static bool IsDeclined { get; private set; }
    public static PriceStatus PriceStatus { get; private set; }
    public static ProductIAPCurrencyPremium.Variant ProductVariant { get; private set; }
    public static Variant CurrentVariant { get; private set; }

    private PlayerResourceDelta m_price;

    #region public methods
    /// <summary>
    /// Arguments are the PlayerResourceDelta price the player cannot pay and the show source.
    /// </summary>
    public override void show(params object[] args)
    {
        m_price = args.get<PlayerResourceDelta>();

        IsDeclined = true;
        CurrentVariant = get_active_variant();
        PriceStatus = m_price == null ? PriceStatus.Invalid : PlayerResourceManager.has_amount(m_price) ? PriceStatus.Affordable : PriceStatus.NotAffordable;
        ProductVariant = CurrentVariant == Variant.StarterPack ? StarterPack.ProductVariant : ProductIAPCurrencyPremium.Variant.Invalid;

        base.show(args);
    }

    /// <summary>
    /// The offer for the price's currency: the shop's soft currency, the festival crates, or the
    /// premium currency (the starter pack while it is on offer).
    /// </summary>
    public Variant get_active_variant()
    {
        if (m_price == null)
        {
            return Variant.Invalid;
        }
        if (PlayerResourceManager.is_currency_soft(m_price))
        {
            return Variant.CurrencySoft;
        }
        if (PlayerResourceManager.is_currency_festival(m_price))
        {
            return Variant.Festival;
        }
        return StarterPack.IsAvailable ? Variant.StarterPack : Variant.CurrencyPremium;
    }

    public void on_get_premium_click()
    {
        IsDeclined = false;
        dismiss();

        switch (CurrentVariant)
        {
            case Variant.StarterPack:
                PopupManager.show<PopupStarterPack>(UIShowSource.PopupNotEnoughCurrencyButtonPremium);
                break;
            case Variant.Festival:
                PopupManager.show<PopupFestivalCrates>(UIShowSource.PopupNotEnoughCurrencyButtonPremium);
                break;
            case Variant.CurrencySoft:
                ScreenManager.show<ScreenShop>(UIShowSource.PopupNotEnoughCurrencyButtonExchange);
                break;
            default:
                PopupManager.show<PopupCurrencyPremium>(UIShowSource.PopupNotEnoughCurrencyButtonPremium);
                break;
        }
    }
    #endregion

    protected override void on_show_start()
    {
        base.on_show_start();

        UIHelper.set_value(m_label_price, m_price);
    }
}
