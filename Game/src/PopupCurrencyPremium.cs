/*
 * Fills a premium-currency purchase popup from the available in-app products, leaving starter
 * packs out of the main list. Each time the popup shows, player-level thresholds decide between a
 * dedicated starter-pack widget and the offer display, and at most one of the two appears. The
 * click handlers dismiss the popup before leaving for the offer wall or the shop screen.
 */
using UnityEngine;

public class PopupCurrencyPremium : PopupProducts
{
    #region Fields
    [SerializeField] private GameObject         m_display_tapjoy   = null;
    [SerializeField] private WidgetProductIAP   m_starter_pack     = null;
    #endregion

    #region Click Events
    public override void on_tapjoy_click()
    {
        dismiss();
        base.on_tapjoy_click();
    }
    public void on_shop_click()
    {
        // Dismissing first closes the popup before the shop screen opens.
        dismiss();
        ScreenManager.show<ScreenShop>(UIShowSource.PopupCurrencyPremiumButtonShop);
    }
    #endregion

    #region PopupProducts
    protected override void on_show_start()
    {
        base.on_show_start();

        // The starter pack shows only when available and the player level is at least the
        // configured threshold.
        bool active_starter = StarterPack.IsAvailable && PlayerManager.Level >= ABVariables.STARTER_POPUP_CURRENCY_PREMIUM_RPI.Value;
        NGUITools.SetActive(m_starter_pack, active_starter);
        if (active_starter)
        {
            m_starter_pack.populate(StarterPack.Product);
        }

        // The Tapjoy offer never shows together with the starter pack.
        bool active_tapjoy = PlayerManager.Level >= ABVariables.TAPJOY_REQUIRED_PROGRESSION_INDEX.Value && !active_starter;
        NGUITools.SetActive(m_display_tapjoy, active_tapjoy);
    }
    protected override void fetch_products()
    {
        // Starter packs are dropped here because the dedicated starter widget shows them instead.
        m_products = ProductManager.get_available_products_iap_currency_premium().FindAll(x => !x.IsStarterPack).ToArray();
    }
    #endregion PopupProducts

    protected override void Awake()
    {
        base.Awake();
        // The number of widgets follows the full premium-currency product count, not the filtered
        // list from fetch_products.
        create_widgets_product<WidgetProductIAP>(ProductManager.ProductsIAPCurrencyPremium.Length);
    }
}
