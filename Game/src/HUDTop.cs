using UnityEngine;

// The HUD bar at the top: the counters of the active lineage's soft currency and of the premium
// currency, the menu, the gem boost and the profit boost.
public class HUDTop : UIBase
{
    [SerializeField] private UIButton m_button_gem_boost = null;
    [SerializeField] private UIButton m_button_menu = null;
    [SerializeField] private WidgetPlayerResource m_widget_currency_soft = null;
    [SerializeField] private WidgetPlayerResource m_widget_currency_premium = null;

    public Transform ButtonGemBoostTransform { get { return m_button_gem_boost.transform; } }
    public Transform ButtonMenuTransform { get { return m_button_menu.transform; } }

    #region public methods
    public void on_gem_boost_click()
    {
        PopupManager.show<PopupGemBoost>(UIShowSource.Untracked);
    }

    public void on_profit_boost_click()
    {
        PopupManager.show<PopupProfitBoost>(UIShowSource.Untracked);
    }

    public void on_menu_click()
    {
        ScreenManager.show<ScreenMenu>(UIShowSource.HUDTopButtonMenu);
    }
    #endregion

    #region events
    protected override void Awake()
    {
        base.Awake();

        // The counters' foreground panel, over the popups, lies beside them in the HUD.
        foreach (WidgetPlayerResource widget in new WidgetPlayerResource[] { m_widget_currency_soft, m_widget_currency_premium })
        {
            UIPanel panel = widget.GetComponentInChildren<UIPanel>(true);
            if (panel != null)
                GameHelper.add_child_to_parent(panel.transform, transform);
        }
    }

    protected override void on_show_start()
    {
        m_widget_currency_soft.change_player_resource_type(KingdomManager.ActiveCurrencySoft);
        m_widget_currency_premium.change_player_resource_type(PlayerResourceType.CurrencyPremium);

        base.on_show_start();
    }
    #endregion
}
