/*
 * Premium shop listing the available shop products in a scroll view. It also has an optional
 * free-gems display and a link to the premium currency popup. The scroll range is sized from the
 * product count, and the product widgets are redrawn after a purchase while the shop is showing.
 */
using System;
using UnityEngine;

public class PopupShop : PopupProducts {
    #region Fields

    [SerializeField]
    private GameObject m_display_tapjoy;
    [SerializeField]
    private UIGrid m_grid;
    [SerializeField]
    private UIScrollView m_scroll_view;
    [SerializeField]
    private int m_num_visible_widgets;
    [SerializeField]
    private int m_y_max_offset;
    #endregion
    #region UI

    public override void on_tapjoy_click() {
        dismiss();
        base.on_tapjoy_click();
    }

    public void on_get_currency_premium_click() {
        PopupManager.show<PopupCurrencyPremium>(UIShowSource.ScreenShopButtonCurrencyPremium);
    }
    #endregion

    #region PopupProducts

    protected override void on_show_start() {
        base.on_show_start();
        NGUITools.SetActive(m_display_tapjoy, ABVariables.SHOP_FREE_GEMS_BUTTON.Value);
        // The upper clamp is the height of the rows past the visible ones, plus an offset. For
        // example, 10 products, 4 visible, cellHeight 100 and offset 20 give 620.
        m_scroll_view.set_y_clamp(0, (m_products.Length - m_num_visible_widgets) * m_grid.cellHeight + m_y_max_offset);
    }

    protected override void fetch_products() {
        m_products = Array.FindAll(ProductManager.ProductsShop, (x) => { return x.IsAvailable; });
    }

    private void on_purchased_listener(ProductBase product, ProductSource source) {
        // Purchases made while the shop is hidden do not redraw its widgets.
        if (!IsShowing) {
            return;
        }
        refresh_widgets_product();
    }
    #endregion
    #region MonoBehaviour

    protected override void Awake() {
        base.Awake();
        // Subscribed once per instance so the shop hears about purchases made anywhere.
        ProductBase.on_product_purchased_event += on_purchased_listener;
    }
    #endregion
}
