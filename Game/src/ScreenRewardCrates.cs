/*
 * Sells reward crate products and offers a Facebook invite or request, plus an offer-wall entry.
 * Awake creates one product widget per crate product when the prefab holds none, and widgets share
 * indices with ProductManager.ProductsRewardCrate. On show, prices are updated, every widget is
 * populated and at most one affordable widget plays its highlight tween; on dismiss, notices for
 * affordable tiers are suppressed. A timer counts down to midnight and restarts when it ends.
 */
using UnityEngine;

public class ScreenRewardCrates : ScreenBase
{
    [SerializeField] private GameObject             m_display_facebook_connect;
    [SerializeField] private GameObject             m_display_facebook_invite;
    [SerializeField] private GameObject             m_display_default;
    [SerializeField] private GameObject             m_display_ironsource;
    [SerializeField] private GameObject[]           m_display_inbox_overlay;
    [SerializeField] private GameObject[]           m_display_request_overlay;
    [SerializeField] private GameObject             m_display_products;
    [SerializeField] private WidgetPlayerResource   m_widget_crate_key;
    [SerializeField] private WidgetPlayerResourceDelta m_widget_friend_reward;
    [SerializeField] private WidgetProductRewardCrate[] m_widgets_product;

    public Transform DisplayFacebookConnectTransform { get { return m_display_facebook_connect.transform; } }
    public Transform                      DisplayProductTransform     { get { return m_display_products.transform; } }
    public WidgetPlayerResource         WidgetCrateKey              { get { return m_widget_crate_key; } }
    
    //------------------------------
    //Public Member Methods
    //------------------------------
    public void on_facebook_invite_click()
    {
         // Checked in order: connectivity first, then Facebook login, and only then the invite
         // popup.
         if (!NetworkStateManager.isConnected)
        {
            PopupManager.show<PopupNoInternet>(UIShowSource.ScreenRewardCratesButtonInvite);
        }
        else if(!GCFacebookManager.Instance.IsLoggedIn)
        {
            PopupManager.show<PopupFacebookInfo>(UIShowSource.ScreenRewardCratesButtonInvite);
        }
        else
        {
            PopupManager.show<PopupFacebookInvite>(UIShowSource.ScreenRewardCratesButtonInvite);
        }
    }

    public void on_facebook_request_click()
    {
        show_facebook_request(PlayerResourceType.CrateKey);
    }

    public override void on_iron_source_click()
    {
        // Dismissed first. The vault popup opens when offer-wall points exist; otherwise the base
        // handling runs.
        dismiss();

        if (IncentivizeManager.has_points(IncentType.IronSource))
        {
            PopupManager.show<PopupRewardVault>(IncentType.IronSource, UIShowSource.ScreenRewardCratesButtonIronSource);
        }
        else
        {
            base.on_iron_source_click();
        }
    }

    public override void refresh()
    {
        base.refresh();
        NGUITools.SetActive(m_display_facebook_connect, !GCFacebookManager.Instance.IsLoggedIn);
        // Reads the connect display's activeSelf, so it must follow the line above; exactly one of
        // the two is shown.
        NGUITools.SetActive(m_display_facebook_invite, !m_display_facebook_connect.activeSelf);

        // The A/B flag decides whether the offer-wall display or the default one is shown.
        NGUITools.SetActive(m_display_default, !ABVariables.IRON_SOURCE_OFFER_WALL_ENABLED.Value);
        NGUITools.SetActive(m_display_ironsource, ABVariables.IRON_SOURCE_OFFER_WALL_ENABLED.Value);

        NGUITools.SetActive(m_display_inbox_overlay,    GCFacebookManager.Instance.AreRequestsPending);
        NGUITools.SetActive(m_display_request_overlay, !GCFacebookManager.Instance.AreRequestsPending);

        // The friend reward widget is repopulated on every refresh.
        m_widget_friend_reward.populate(FacebookRewardManager.CurrentFriendReward);
    }
    
    //------------------------------
    //Protected/Private Member Methods
    //------------------------------
    protected override void Awake()
    {
        base.Awake();

        // The prefab's crate widgets: one per reward crate product.
        if (m_widgets_product.Length == 0)
        {
            ProductRewardCrate[] rewards = ProductManager.ProductsRewardCrate;
            m_widgets_product = new WidgetProductRewardCrate[rewards.Length];
            for (int i = 0; i < rewards.Length; i++)
            {
                m_widgets_product[i] = ResourceManager.create<WidgetProductRewardCrate>(UIPrefabReferences.get_resource_id<WidgetProductRewardCrate>(), m_display_products.transform);
                m_widgets_product[i].name = "WidgetProductRewardCrate" + rewards[i].TierType;
            }
        }
    }

    protected override void on_show_start()
    {
        base.on_show_start();

        FacebookRewardManager.clean_up_requests();

        bool is_first_affordable = false;
        ProductRewardCrate[] rewards = ProductManager.ProductsRewardCrate;

        // Walks from the last widget down, so the affordable widget with the highest index gets
        // the tween. If 0 and 1 are affordable and 2 is not, only widget 1 tweens and widget 0 is
        // reset.
        for (int i = m_widgets_product.Length - 1; i >= 0; i--)
        {
            ProductRewardCrate progress = rewards[i];
            // Prices are updated before population and the affordability test so that both use
            // current values.
            progress.update_price();

            WidgetProductRewardCrate product_display = m_widgets_product[i];
            product_display.populate(progress);

            if (!is_first_affordable && PlayerResourceManager.has_amount(progress.Price))
            {   
                UIHelper.play(product_display.TweenAffordable, true, true);
                is_first_affordable = true;
            }
            else
            {
                UIHelper.reset(product_display.TweenAffordable);
            }
        }

        refresh();
        start_timer();
    }

    protected override void on_dismiss_start()
    {
        base.on_dismiss_start();

        ProductRewardCrate[] rewards = ProductManager.ProductsRewardCrate;

        for (int i = 0; i < m_widgets_product.Length; i++)
        {
            ProductRewardCrate progress = rewards[i];

            // Leaving with an affordable tier suppresses that tier's notice.
            if (PlayerResourceManager.has_amount(progress.Price))
            {
                NoticeManager.set_reward_crate_suppressed(progress.TierType, true);
            }
        }
    }

    protected override void fetch_seconds()
    {
        m_seconds = Main.SecondsUntilMidnight;
    }

    protected override void on_timer_complete()
    {
        base.on_timer_complete();
        // At midnight the timer restarts toward the next midnight.
        start_timer();
    }

    protected override void add_listeners()
    {
        base.add_listeners();
        
        GCFacebookManager.on_login_complete_event  += on_login_complete_listener;
        GCFacebookManager.on_logout_complete_event += on_logout_complete_listener;
    }

    //-----------------------
    // Listeners
    //-----------------------
    private void on_login_complete_listener()
    {
        // Login and logout both change which Facebook display is shown.
        refresh();
    }

    private void on_logout_complete_listener()
    {
        refresh();
    }
}
