/*
 * A shop popup for festival crate products plus one progression pack, with a countdown.
 * fetch_products loads the crates and picks a price tier: tier Zero, unless no IAP has been bought
 * and the A/B variable names a tier. It then fetches the festival pack and records its variant in
 * a static. refresh_widgets_product shows at most one of the pack, expired and cooldown displays,
 * then starts the timer, and fetch_seconds chooses which countdown to show. A festival state
 * change dismisses the popup. IsPending lets show_if_pending open it later.
 */
using UnityEngine;

public class PopupFestivalCrates : PopupProducts
{
    [SerializeField] private GameObject m_display_cooldown;
    [SerializeField] private GameObject m_display_expired;
    [SerializeField] private GameObject m_display_timer;
    [SerializeField] private WidgetPlayerResource m_widget_currency_festival;
    [SerializeField] private WidgetProductIAP m_widget_product_pack;
    [SerializeField] private UILabel[] m_labels_timer;

    private ProductIAPCurrencyPremium m_product_pack;

    /// <summary>
    /// Reset to Invalid on every fetch, and left Invalid when no pack is found.
    /// </summary>
    public static ProductIAPCurrencyPremium.Variant ProductVariant { get; private set; } = ProductIAPCurrencyPremium.Variant.Invalid;
    public static bool IsPending { get; set; }
    public WidgetPlayerResource WidgetCurrencyFestival { get { return m_widget_currency_festival; } }

    #region Statics

    public static bool show_if_pending(UIShowSource source)
    {
        // If the popup is already showing, the pending flag is cleared and false is returned.
        if (PopupManager.is_active<PopupFestivalCrates>())
            IsPending = false;

        if (!FestivalProductProgression.IsAvailable)
            IsPending = false;

        if (!IsPending)
            return false;

        PopupManager.show<PopupFestivalCrates>(source);
        IsPending = false;
        return true;
    }

    #endregion

    #region PopupProducts

    protected override void fetch_products()
    {
        ProductVariant = ProductIAPCurrencyPremium.Variant.Invalid;

        m_products = ProductManager.ProductsFestivalCrate;

        PriceTier price_tier = ProductManager.get_price_tier(ProductTier.Zero);
        // The A/B tier applies only when no IAP has been bought and its value is non-empty.
        if ((!ProductManager.HasPurchasedProductIAP) && !string.IsNullOrEmpty(ABVariables.SHOP_FESTIVAL_PROGRESSION_PRICE_TIER.Value))
            price_tier = ProductManager.get_price_tier(ABVariables.SHOP_FESTIVAL_PROGRESSION_PRICE_TIER.Value);
        m_product_pack = FestivalProductProgression.get_product_festival(price_tier);
        // A null pack keeps the variant Invalid, and refresh then shows the expired display.
        if (m_product_pack == null)
            return;

        ProductVariant = m_product_pack.ProductVariant;
        m_product_pack.refresh();
    }

    protected override void refresh_widgets_product()
    {
        base.refresh_widgets_product();

        // Everything is hidden first, so at most one of the branches below turns a display on.
        NGUITools.SetActive(m_widget_product_pack, false);
        NGUITools.SetActive(m_display_expired, false);
        NGUITools.SetActive(m_display_cooldown, false);
        NGUITools.SetActive(m_display_timer, ABVariables.SHOP_FESTIVAL_PROGRESSION_AVAILABLE.Value);

        // Order matters: availability wins over expiry, and a missing or expired pack wins over
        // cooldown. If no branch matches, nothing is shown.
        if (m_product_pack != null && FestivalProductProgression.IsAvailable)
        {
            m_widget_product_pack.populate(m_product_pack);
        }
        else if (m_product_pack == null || FestivalProductProgression.IsExpired)
        {
            NGUITools.SetActive(m_display_expired, true);
        }
        else if (FestivalProductProgression.IsOnCooldown)
        {
            NGUITools.SetActive(m_display_cooldown, true);
        }

        start_timer();
    }

    protected override void fetch_seconds()
    {
        if (ABVariables.SHOP_FESTIVAL_PROGRESSION_AVAILABLE.Value)
        {
            // While the pack widget is visible the timer counts down to its end; otherwise it
            // counts down until the pack is available.
            m_seconds = m_widget_product_pack.gameObject.activeSelf ? FestivalProductProgression.SecondsRemaining : FestivalProductProgression.SecondsUntilAvailable;
        }
        else
        {
            m_seconds = FestivalManager.SecondsRemaining;
        }
    }

    protected override void add_listeners()
    {
        base.add_listeners();

        FestivalManager.on_festival_state_changed_event += on_festival_state_changed_listener;
    }

    #endregion

    protected override void Awake()
    {
        base.Awake();
        // One widget is created per festival crate product.
        create_widgets_product<WidgetProductFestivalCrate>(ProductManager.ProductsFestivalCrate.Length);
    }

    #region Internal

    protected override void on_timer_changed()
    {
        base.on_timer_changed();

        // Copies the main timer text into the extra timer labels.
        UIHelper.set_value(m_labels_timer, m_label_timer.text);
    }

    #endregion

    #region Event Handlers

    private void on_festival_state_changed_listener()
    {
        dismiss();
    }

    #endregion
}
