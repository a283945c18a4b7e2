/*
 * Shows offer-wall points earned from one of two incentive providers and lets the player collect
 * them. The provider comes from the show args or from the last provider the incentive manager
 * used, and on_show_start closes the popup for any other value. refresh re-reads the points and
 * switches between the earned and empty displays. Collecting plays flyoffs, applies the points,
 * disables the buttons and refreshes again once the flyoffs end.
 */
using UnityEngine;

[AddComponentMenu("2D Toolkit/UI/Popups/PopupRewardVault")]
public class PopupRewardVault : PopupBase {
    #region Fields

    [SerializeField] private Transform m_flyoff_origin = null;

    [SerializeField] private GameObject m_display_tapjoy = null;
    [SerializeField] private GameObject m_display_ironsource = null;
    [SerializeField] private GameObject[] m_display_rewards_earned = null;
    [SerializeField] private GameObject[] m_display_no_rewards = null;

    [SerializeField] private UIButton[] m_button_collect = null;
    [SerializeField] private UILabel[] m_label_reward = null;

    /// <summary>
    /// Points read in refresh; on_collect_click also uses them as the flyoff amount.
    /// </summary>
    private double m_points = 0.0;
    private IncentType m_incent_type = IncentType.Invalid;

    /// <summary>
    /// Provider waiting for show_if_pending; Invalid means nothing is pending, and on_dismiss_start
    /// resets it to Invalid.
    /// </summary>
    private static IncentType s_pending = IncentType.Invalid;

    #endregion

    #region Properties

    public static IncentType Pending {
        get { return s_pending; }
        set { s_pending = value; }
    }

    #endregion

    #region Methods

    /// <summary>
    /// Shows the popup for the pending provider and clears it, so each pending value opens the
    /// popup once.
    /// </summary>
    public static bool show_if_pending(UIShowSource source) {
        if (Pending == IncentType.Invalid) {
            return false;
        }

        PopupManager.show<PopupRewardVault>(Pending, source);

        Pending = IncentType.Invalid;
        return true;
    }

    #region UI Callbacks

    /// <summary>
    /// Tapjoy points fly off as premium currency; other providers fly off as crate keys. The
    /// buttons stay disabled until refresh runs after the flyoff duration and re-enables them only
    /// if points remain.
    /// </summary>
    public void on_collect_click() {
        var resource_type = (m_incent_type == IncentType.Tapjoy) ? PlayerResourceType.CurrencyPremium : PlayerResourceType.CrateKey;
        var delta_time = FlyoffManager.show_popup_resource_flyoffs(
            this,
            resource_type,
            m_points,
            0.0f,
            m_flyoff_origin);
        if (m_incent_type == IncentType.Tapjoy) {
            IncentivizeManager.apply_offer_wall_points(PlayerResourceSource.Tapjoy);
        } else {
            IncentivizeManager.apply_offer_wall_points(PlayerResourceSource.IronSource);
        }
        
        UIHelper.set_available(m_button_collect, false);
        this.wait_to_call(refresh, delta_time);
    }

    #endregion

    #region Overridden Methods

    /// <summary>
    /// An enum in the args selects the provider; otherwise the manager's last provider is used. If
    /// neither is set, the popup is not shown.
    /// </summary>
    public override void show(params object[] args) {
        if (args.Length > 0) {
            invoke_show(args.get_enum(IncentType.Invalid), args);
        }
        // No args, use the saved value from last
        else if (IncentivizeManager.LastIncentType != IncentType.Invalid) {
            invoke_show(IncentivizeManager.LastIncentType, args);
        }
        // Unsupported operation - do nothing
        else {
            // Do Nothing
        }
    }

    protected override void on_show_start() {
        base.on_show_start();

        // Any provider other than IronSource or Tapjoy, including Invalid, closes the popup.
        if (m_incent_type != IncentType.IronSource && m_incent_type != IncentType.Tapjoy) {
            dismiss();
            return;
        }

        refresh();
    }

    protected override void on_dismiss_start() {
        base.on_dismiss_start();
        Pending = IncentType.Invalid;
    }

    #endregion

    #region Helper Methods

    private void invoke_show(IncentType incent_type, params object[] args) {
        m_incent_type = incent_type;
        base.show(args);
    }

    private void refresh() {
        m_points = IncentivizeManager.get_points(m_incent_type);

        NGUITools.SetActive(m_display_tapjoy, m_incent_type==IncentType.Tapjoy);
        NGUITools.SetActive(m_display_ironsource, m_incent_type==IncentType.IronSource);
        // The earned display needs points above zero, and the empty display needs exactly zero.
        NGUITools.SetActive(m_display_rewards_earned, (m_points > 0.0));
        NGUITools.SetActive(m_display_no_rewards, (m_points == 0.0));

        UIHelper.set_value(m_label_reward, m_points, 2);
        UIHelper.set_available(m_button_collect, m_points > 0.0);
    }

    #endregion

    #endregion
}
