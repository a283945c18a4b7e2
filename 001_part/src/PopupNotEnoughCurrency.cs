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

        base.show(args);
    }

    public Variant get_active_variant()
    {
        throw new NotImplementedException();
    }

    public void on_get_premium_click()
    {
        throw new NotImplementedException();
    }
    #endregion
}
