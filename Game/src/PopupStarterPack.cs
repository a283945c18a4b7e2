/*
 * Starter-pack offer popup that passes the refreshed starter-pack product to the product-pack base
 * class. On show it picks one of two layouts, and toggles the bonus box, timer and VIP elements,
 * from A/B-test values. Its countdown reads the starter pack's remaining seconds.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/Popups/PopupStarterPack")]
public class PopupStarterPack : PopupProductPack {
    #region Nested Types

    public enum Variant {
        Invalid = -1,

        // Valid
        Default = 0,
        GoldBox
    }

    #endregion

    #region Fields

    [SerializeField] private GameObject m_display_default = null;
    [SerializeField] private GameObject m_display_gold_box = null;

    [SerializeField] private GameObject[] m_display_bonus_box = null;
    [SerializeField] private GameObject[] m_display_timer = null;
    [SerializeField] private GameObject[] m_display_vip = null;

    #endregion

    #region Methods

    /// <summary>
    /// The product is refreshed before it is read, so the base class gets the current starter pack;
    /// the show source defaults to Untracked.
    /// </summary>
    public override void show(params object[] args) {
        StarterPack.refresh_product();
        base.show(
            StarterPack.Product,
            args.get_enum<UIShowSource>(UIShowSource.Untracked));
    }

    protected override void on_show_start() {
        var variant = ABVariables.STARTER_PACK_POPUP_LAYOUT.Value;
        // Each layout is active only when the A/B value matches its cached variant value, so a
        // value matching neither hides both layouts.
        NGUITools.SetActive(m_display_default, variant == EnumCache.POPUP_STARTER_PACK_VARIANT[Variant.Default]);
        NGUITools.SetActive(m_display_gold_box, variant == EnumCache.POPUP_STARTER_PACK_VARIANT[Variant.GoldBox]);

        NGUITools.SetActive(m_display_bonus_box, ABVariables.STARTER_PACK_POPUP_SHOW_BONUS_BOX.Value);
        NGUITools.SetActive(m_display_timer, ABVariables.STARTER_PACK_POPUP_SHOW_TIMER.Value);
        NGUITools.SetActive(m_display_vip, ABVariables.STARTER_PACK_POPUP_SHOW_VIP.Value);

        // Layout and widget setup runs before base.on_show_start.
        assign_widget_product_pack(3);
        start_timer();

        base.on_show_start();
    }

    protected override void fetch_seconds() {
        m_seconds = StarterPack.SecondsRemaining;
    }

    #endregion
}
