/*
 * Shows the result of a premium currency purchase: the bought product, the premium currency and
 * VIP amounts taken from the static PendingCurrencyPremium, and any gift pack. show pulls the
 * product from its arguments and dismisses at once when there is no product or nothing is pending.
 * When the show tweens finish, input is blocked while the VIP, currency and gift flyoffs play one
 * delay step apart. PendingCurrencyPremium is then cleared, and input returns after the longest
 * flyoff.
 */
using UnityEngine;

public class PopupPurchaseSuccessful : PopupBase {
    //--------------------------------------------------------------------------
    // Properties.

    public static double PendingCurrencyPremium { get; set; }

    //--------------------------------------------------------------------------
    // Fields - serialized.

    [SerializeField] private WidgetProductIAP m_widget_product_iap;
    /// <summary>
    /// Only one pack widget is filled at a time, chosen by how many items the purchase's pack gift
    /// has.
    /// </summary>
    [SerializeField] private WidgetProductPack m_widget_pack_02;
    [SerializeField] private WidgetProductPack m_widget_pack_03;

    [SerializeField] private UILabel     m_label_currency_premium;
    [SerializeField] private UILabel     m_label_vip;
    [SerializeField] private Transform   m_flyoff_origin_currency_premium;
    [SerializeField] private Transform   m_flyoff_origin_vip;
    [SerializeField] private float       m_flyoff_delay_step;
    //--------------------------------------------------------------------------
    // Fields - runtime.

    private ProductIAPCurrencyPremium m_product_iap;

    //--------------------------------------------------------------------------
    // Methods.

    public override void show(params object[] args) {
        // With no arguments the popup is not shown at all.
        if (args.Length > 0) {
            invoke_show(global::GameHelperTycoon.get<ProductIAPCurrencyPremium>(args), args);
        }
    }

    //--------------------------------------------------------------------------

    protected override void on_show_tweens_complete() {
        base.on_show_tweens_complete();

        m_widget_pack_02.refresh();
        m_widget_pack_03.refresh();

        disable_input(this);

        // Flyoffs start one step after the show tweens end and each group waits one more step;
        // with tweens of 0.5 and a step of 0.25, VIP starts at 0.75, currency at 1.0 and gifts at
        // 1.25.
        float delay = global::UIHelper.get_duration(m_show_tweens) + m_flyoff_delay_step;

        // The VIP flyoff uses the same pending amount as the premium currency, matching the VIP
        // label.
        float duration_vip = global::FlyoffManager.show_popup_resource_flyoffs(this
                                                   , global::PlayerResourceType.VIP
                                                   , PendingCurrencyPremium
                                                   , delay
                                                   , m_flyoff_origin_vip);

        delay += m_flyoff_delay_step;

        float duration_cp = global::FlyoffManager.show_popup_resource_flyoffs(this
                                                  , global::PlayerResourceType.CurrencyPremium
                                                  , PendingCurrencyPremium
                                                  , delay
                                                  ,m_flyoff_origin_currency_premium);
        delay += m_flyoff_delay_step;
        // Cleared once both flyoffs are queued, so the amount is shown for one purchase only.
        PendingCurrencyPremium = 0;

        // Uses whichever pack widget holds a product, falling back to the three-item widget when
        // neither does.
        WidgetProductPack widget = m_widget_pack_02.Product != null ? m_widget_pack_02 : m_widget_pack_03;
        // Input stays blocked for the longest of the three flyoff durations.
        float duration = System.Math.Max(System.Math.Max(duration_vip, duration_cp)
                                       , widget.show_gift_flyoffs(delay, m_flyoff_delay_step));

        enable_input(this, duration);
    }

    protected override void on_dismiss_start() {
        base.on_dismiss_start();
        // Emptying the widgets and the pending amount leaves nothing from this purchase for the
        // next show.
        m_widget_product_iap.populate(null);
        m_widget_pack_02.populate(null);
        m_widget_pack_03.populate(null);
        PendingCurrencyPremium = 0;
    }

    //--------------------------------------------------------------------------

    private void invoke_show(ProductIAPCurrencyPremium product, params object[] args) {
        // Nothing to report without a product or a pending amount, so the popup closes instead of
        // showing.
        if (product == null || PendingCurrencyPremium == 0) {
            dismiss();
            return;
        }

        m_product_iap = product;

        NGUITools.SetActive(m_widget_pack_02, false);
        NGUITools.SetActive(m_widget_pack_03, false);
        NGUITools.SetActive(m_label_vip, true);

        UIHelper.set_value(m_label_currency_premium, global::PlayerResourceType.CurrencyPremium, PendingCurrencyPremium);
        UIHelper.set_value(m_label_vip, global::PlayerResourceType.VIP, PendingCurrencyPremium);

        m_widget_product_iap.populate(m_product_iap);

        GiftWithPurchase gift_pack = 
            m_product_iap.Gifts.Find((x) => x.GiftWithPurchaseType == GiftWithPurchaseType.Pack);

        if (gift_pack != null) {
            int num_items = gift_pack.NumItems;
            // A one-item pack gift fills the first pack widget and a two-item gift the second; any
            // other count leaves both empty.
            m_widget_pack_02.populate(num_items == 1 ? m_product_iap : null);
            m_widget_pack_03.populate(num_items == 2 ? m_product_iap : null);
        }

        base.show(args);
    }
}
