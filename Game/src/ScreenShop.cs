/*
 * Shows the shop as a scrolling list of rows, each holding up to three products, and keeps it in
 * step with purchases, countdowns, sales and VIP expiry. fetch_data groups the available
 * premium-currency IAP products and shop products into rows, sorts them by weight, and has
 * add_widgets rebuild the pooled row widgets to match. show and the on_*_click handlers name a
 * target product by text, IAP variant or shop variant. snap_to_target or the hyperlink handlers
 * scroll to the row that holds that product. m_is_data_dirty is set by dismissal, purchases, timer
 * ticks and VIP expiry, and is passed to refresh_scrollable_base on the next refresh.
 */
using UnityEngine;

/// <summary>
/// Screen shop.
/// </summary>
public class ScreenShop : ScreenScrollable
{
	#region Constants

	public const string HYPERLINK_CURRENCY_SOFT = "CurrencySoftOne";
	/// <summary>
	/// Text passed by the pack button to the substring lookup in get_data(string).
	/// </summary>
	public const string HYPERLINK_IAP_PACK = "CurrencyPremiumPackTierOne";
	/// <summary>
	/// Fallback text searched when an IAP or text lookup finds no row.
	/// </summary>
	public const string HYPERLINK_IAP_VANILLA = "CurrencyPremiumVariant";
	
	#endregion
	
	#region Properties

	/// <summary>
	/// Reset to Invalid at the start of each fetch_data, then set to the variant of the last pack
	/// or starter pack placed in a row; static, so it can be read without a screen instance.
	/// </summary>
	public static ProductIAPCurrencyPremium.Variant ProductVariant { get; private set; }

	public WidgetPlayerResource WidgetIncomeMultiplier
	{
		get { return m_widget_income_multiplier; }
	}

	public WidgetPlayerResource WidgetVIP
	{
		get { return m_widget_vip; }
	}
	
	#endregion
	
	#region Events

	/// <summary>
	/// Raised after a hyperlink scroll to a shop or IAP variant succeeds, with that variant's
	/// cached name; the string overload of on_hyperlink_click does not raise it.
	/// </summary>
	public static event System.Action<string> on_hyperlink_click_event;
	
	#endregion

	#region Serialized

	[SerializeField] private WidgetPlayerResource m_widget_income_multiplier;
	[SerializeField] private WidgetPlayerResource m_widget_vip;
	[SerializeField] private GameObject			  m_display_advisor_double;
	[SerializeField] private GameObject			  m_display_advisor_standard;
	[SerializeField] private GameObject			  m_display_currency_premium_sale;
	[SerializeField] private GameObject			  m_display_income_multiplier_active;
	[SerializeField] private GameObject			  m_display_income_multiplier_inactive;
	[SerializeField] private GameObject			  m_display_midas_tap_active;
	[SerializeField] private GameObject			  m_display_midas_tap_inactive;
	[SerializeField] private GameObject			  m_display_new_product;
	[SerializeField] private UILabel			  m_label_midas_tap_coefficient;
	[SerializeField] private	UILabel			  m_label_vip_level;
	[SerializeField] private	UILabel			  m_label_timer_adivsor;
	[SerializeField] private	UILabel			  m_label_timer_adivsor_double;
	[SerializeField] private	UILabel			  m_label_timer_sale;
	[SerializeField] private	UILabel[]		  m_label_income_multiplier;
	[SerializeField] private	UILabel[]		  m_label_midas_tap;
	#endregion

	#region Member

	/// <summary>
	/// One timer label per pack widget, replaced by add_widgets; starts as an empty array rather
	/// than null.
	/// </summary>
	private UILabel[]				                          m_label_timer_pack = new UILabel[0];
	/// <summary>
	/// Passed to refresh_scrollable_base on refresh; fetch_data clears it once rows are rebuilt.
	/// </summary>
	private bool					                          m_is_data_dirty;
	/// <summary>
	/// True when no available advisor product has an advisor below max level; this hides both
	/// advisor displays and skips the midnight countdown.
	/// </summary>
	private bool					                          m_is_every_advisor_max;
	/// <summary>
	/// Widgets created by add_widgets; each is returned to its pool before the next rebuild.
	/// </summary>
	private System.Collections.Generic.List<IPoolResource>	  m_widgets_scrollable = new System.Collections.Generic.List<IPoolResource>(6);
	/// <summary>
	/// Pending scroll target. invoke_show sets at most one of these three and resets the others;
	/// snap_to_target reads them in the order text, IAP, shop and then clears all three, as does
	/// dismissal.
	/// </summary>
	private ProductIAPCurrencyPremium.Variant                 m_target_variant_iap = ProductIAPCurrencyPremium.Variant.Invalid;
	private ProductShop.Variant						          m_target_variant_shop = ProductShop.Variant.Invalid;
	private string							                  m_target_sub_string = string.Empty;
	/// <summary>
	/// Row index of the highest-weighted row holding a newly available product, or -1. Inside
	/// fetch_data it briefly holds a SortWeight instead of an index.
	/// </summary>
	private int								                  m_index_new = -1;

	#endregion
	
	#region Init

	public void on_adivsors_click()
	{
		on_hyperlink_click(ProductShop.Variant.AdvisorOne);
	}
	
	public void on_currency_premium_click()
	{
		// If no row holds variant Four, on_hyperlink_click falls back to the row matching
		// HYPERLINK_IAP_VANILLA.
		on_hyperlink_click(ProductIAPCurrencyPremium.Variant.Four);
	}
	
	public void on_currency_premium_pack_click()
	{
		on_hyperlink_click(HYPERLINK_IAP_PACK);
	}
	
	public void on_currency_prestige_click()
	{
		on_hyperlink_click(ProductShop.Variant.CurrencyPrestige);
	}
	
	public void on_currency_soft_click()
	{
		on_hyperlink_click(ProductShop.Variant.CurrencySoftOne);
	}
	
	public void on_midas_tap_click()
	{
		on_hyperlink_click(ProductShop.Variant.MidasTap);
	}
	
	public void on_multiplier_click()
	{
		on_hyperlink_click(ProductShop.Variant.IncomeMultiplierOne);
	}
	
	public void on_vip_click()
	{
		// VIP opens its own screen instead of scrolling within the shop.
		ScreenManager.show<ScreenVIP>(UIShowSource.ScreenShopButtonVIP);
	}
	
	#endregion
	
	#region Show / Refresh

	/// <summary>
	/// Arguments are tried in priority order: a non-empty string at index 0, then an IAP variant,
	/// then a shop variant. The first one found sets the target through invoke_show, which shows
	/// with only the source. With none of these, the base show gets the original arguments.
	/// </summary>
	public override void show(params object[] args)
	{
		UIShowSource source = args.get_enum<UIShowSource>(UIShowSource.Untracked);
		string sub_string = args.get_string(0, null);
		if(string.IsNullOrEmpty(sub_string) == false)
		{  
			invoke_show(sub_string, source);
			return;
		}
		
		ProductIAPCurrencyPremium.Variant iap_variant = args.get_enum<ProductIAPCurrencyPremium.Variant>(ProductIAPCurrencyPremium.Variant.Invalid);
		if(iap_variant != ProductIAPCurrencyPremium.Variant.Invalid)
		{
			invoke_show(iap_variant, source);
			return;
		}
		
		ProductShop.Variant shop_variant = args.get_enum<ProductShop.Variant>(ProductShop.Variant.Invalid);
		if(shop_variant != ProductShop.Variant.Invalid)
		{
			invoke_show(shop_variant, source);
			return;
		}
		
		base.show(args);
	}
	
	/// <summary>
	/// The base refresh gets the dirty flag and snap_to_target as its callback. Each inactive
	/// display is then set from its active partner's activeSelf, so every active display must be
	/// set before its partner.
	/// </summary>
	public override void refresh()
	{
		refresh_scrollable_base(m_is_data_dirty, snap_to_target);
		PlayerResourceType incomeMultiplier = KingdomManager.INCOME_MULTIPLIER[KingdomManager.ActiveLineage];
		
		//refresh currency display
		UIHelper.set_value(m_label_vip_level, VIPManager.Level);
		UIHelper.set_value(m_label_midas_tap_coefficient, string.Format("{0}x", TapManager.MidasTapCoefficient));
		
		// The standard advisor display shows when some advisor can still level and it is not a
		// double-advisor day. The double display shows when some advisor can still level and the
		// standard one is hidden.
		NGUITools.SetActive(m_display_advisor_standard, m_is_every_advisor_max == false && ProductManager.IsDoubleAdvisorDay == false);
		NGUITools.SetActive(m_display_advisor_double, m_is_every_advisor_max == false && m_display_advisor_standard.activeSelf == false);
		NGUITools.SetActive(m_display_income_multiplier_active, PlayerResourceManager.has_amount(incomeMultiplier, 2d));
		NGUITools.SetActive(m_display_income_multiplier_inactive, m_display_income_multiplier_active.activeSelf == false);
		NGUITools.SetActive(m_display_midas_tap_active, TapManager.MidasTapCoefficient > 1);
		NGUITools.SetActive(m_display_midas_tap_inactive, m_display_midas_tap_active.activeSelf == false);
		NGUITools.SetActive(m_display_currency_premium_sale, CurrencyPremiumSale.IsAvailable);
		refresh_display_new_product();
		
		// Restarts the pack countdown once m_seconds has run out.
		if(m_seconds <= 0)
		{
			start_timer();
		}
	}

	/// <summary>
	/// Sets labels for the active lineage and schedules on_vip_expire for when VIP time runs out.
	/// It then refreshes and scrolls to any target set by show.
	/// </summary>
	protected override void on_show_start()
	{
		base.on_show_start();
		NGUITools.SetActive(m_display_currency_premium_sale, CurrencyPremiumSale.IsAvailable);
		m_widget_income_multiplier.change_player_resource_type(KingdomManager.ActiveIncomeMultipler);
		UIHelper.set_value(m_label_income_multiplier, StringDefinitions.PHRASE_INCOME_MULTIPLIER[KingdomManager.ActiveLineage]);
		UIHelper.set_value(m_label_midas_tap, StringDefinitions.PHRASE_MIDAS_TAP_MULTIPLIER[KingdomManager.ActiveLineage]);
		UIHelper.set_value(m_label_vip_level, VIPManager.Level);
		
		if(VIPManager.SecondsRemaining > 0)
		{
			GameHelperTycoon.wait_to_call(this, on_vip_expire, (float) VIPManager.SecondsRemaining);
		}

		refresh();
		snap_to_target();
	}

	/// <summary>
	/// Marks the data dirty so the next show rebuilds the rows, drops any pending target, and sets
	/// WasAvailable on every shop product in the current rows.
	/// </summary>
	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();
		
		m_is_data_dirty = true;
		m_target_sub_string = string.Empty;
		m_target_variant_iap = ProductIAPCurrencyPremium.Variant.Invalid;
		m_target_variant_shop = ProductShop.Variant.Invalid;
		
		if(m_scrollable_base.Data == null)
		{
			return;
		}
		
		for(int j = 0; j < m_scrollable_base.Data.Length; j++)
		{
			WidgetScrollableShop.WidgetData widget_data = m_scrollable_base.Data[j] as WidgetScrollableShop.WidgetData;
			for(int i = 0; i < widget_data.Products.Count; i++)
			{
				ProductShop product_shop = widget_data.Products[i] as ProductShop;
				if(product_shop != null)
				{
					product_shop.WasAvailable = true;
				}
			}
		}
	}
	
	protected override void add_listeners()
	{
		base.add_listeners();
		// on_purchased_listener ignores purchases while the screen is hidden.
		ProductBase.on_product_purchased_event += on_purchased_listener;
	}
	
	/// <summary>
	/// Builds rows in two passes, IAP products first and shop products second, then sorts all rows
	/// by weight.
	/// </summary>
	protected override ISortable[] fetch_data()
	{
		ProductVariant = ProductIAPCurrencyPremium.Variant.Invalid;
		
		System.Collections.Generic.List<ProductShop> products_shop = ProductManager.get_available_products_shop();
		System.Collections.Generic.List<ProductIAPCurrencyPremium> products_iap_currency_premium = ProductManager.get_available_products_iap_currency_premium();
		System.Collections.Generic.List<WidgetScrollableShop.WidgetData> widget_data_array = new System.Collections.Generic.List<WidgetScrollableShop.WidgetData>(products_iap_currency_premium.Count + products_shop.Count);
		WidgetScrollableShop.WidgetData widget_data = null;
		m_index_new = -1;
		
		int count_iap_capacity = products_iap_currency_premium.Count;
		int count_advisor_capacity = 0;
		
		int count_packs = 0;
		// A row closes when it gets a pack or starter pack, or when it reaches three products. For
		// IAP order A, B, Pack, C this gives the rows [A, B, Pack] and [C], with [C] added after
		// the loop.
		for(int j = 0; j < count_iap_capacity; j++)
		{
			ProductIAPCurrencyPremium product_iap = products_iap_currency_premium[j];
			if(product_iap.IsAvailable == false)
			{
				continue;
			}
			
			// Starter packs stay out of the shop unless the A/B flag or the debug enable-all
			// switch allows them.
			if(product_iap.IsStarterPack && 
			   ABVariables.STARTER_PACK_SHOW_IN_SHOP.Value == false &&
			   ProductManager.IsDebugEnableAll == false)
			{
				continue;
			}
			
			if(widget_data == null)
			{
				widget_data = new WidgetScrollableShop.WidgetData();
			}
			
			widget_data.add_product(product_iap);
			if(product_iap.IsPack || product_iap.IsStarterPack)
			{
				ProductVariant = product_iap.ProductVariant;
				count_packs++;
			}
			
			if(product_iap.IsPack || product_iap.IsStarterPack || widget_data.Products.Count == 3)
			{
				widget_data_array.Add(widget_data);
				widget_data = null;
			}
		}
		
		if(widget_data != null) widget_data_array.Add(widget_data);
		widget_data = null;
		// Counts available advisor products below max level; the shop pass uses this count to
		// close a row of advisors early.
		m_is_every_advisor_max = true;
		// count_iap_capacity is reused here as the shop product count.
		count_iap_capacity = products_shop.Count;
		for(int j = 0; j < count_iap_capacity; j++)
		{
			ProductShopAdvisor advisor_product = products_shop[j] as ProductShopAdvisor;
			if(advisor_product == null)
			{
				continue;
			}
			
			if(advisor_product.IsAvailable && advisor_product.Advisor.IsMaxLevel == false)
			{
				m_is_every_advisor_max = false;
				count_advisor_capacity++;
			}
		}
		
		// Skips AdvisorCustom. A row closes at three products, or when an advisor product brings
		// the row's size to count_advisor_capacity. With a capacity of 2, [Adv1, Adv2] closes
		// after the second advisor.
		for(int j = 0; j < count_iap_capacity; j++)
		{
			ProductShop product_shop = products_shop[j] as ProductShop;
			if(product_shop.IsAvailable == false || product_shop.ProductVariant == ProductShop.Variant.AdvisorCustom)
			{
				continue;
			}
			
			if(widget_data == null)
			{
				widget_data = new WidgetScrollableShop.WidgetData();
			}
			
			widget_data.add_product(product_shop);
			if(product_shop.IsNewlyAvailable == true)
			{
				// Keeps the largest SortWeight of a row holding a newly available product, taken
				// when the product is added.
				m_index_new = Mathf.Max(m_index_new, widget_data.SortWeight);
			}
			
			if(widget_data.Products.Count == 3 || 
			   (widget_data.Products.Count == count_advisor_capacity && product_shop is ProductShopAdvisor))
			{
				widget_data_array.Add(widget_data);
				widget_data = null;
			}
		}
		
		if(widget_data != null) widget_data_array.Add(widget_data);
		SortingHelper.sort(widget_data_array, SortType.Weight);
		m_is_data_dirty = false;
		
		// Turns the remembered weight into a row index in the sorted list. An index below 2 counts
		// as none, so the new-product badge only appears for rows at index 2 or later.
		if(m_index_new != -1)
		{
			m_index_new = widget_data_array.IndexOf(widget_data_array.Find(x => x.SortWeight == m_index_new));
			if(m_index_new < 2)
			{
				m_index_new = -1;
			}
		}

		// The widgets are rebuilt with the pack and advisor counts before the rows are returned.
		add_widgets(count_packs, count_advisor_capacity);
		return widget_data_array.ToArray();
	}
	
	protected override void fetch_seconds()
	{
		// The screen countdown follows the time left on packs.
		m_seconds = ProductManager.SecondsRemainingPacks;
	}
	
	/// <summary>
	/// Copies the base timer text into every pack label, or "0:00" when there is no base label. It
	/// then updates the starter-pack, midnight-advisor and sale timers and refreshes if anything
	/// set the dirty flag.
	/// </summary>
	protected override void on_timer_changed()
	{
		base.on_timer_changed();
		
		UIHelper.set_value(m_label_timer_pack, m_label_timer != null ? m_label_timer.text : "0:00");
		// While the list is at its first row and the starter pack is offered in the shop, the
		// starter pack's own countdown replaces the copied text.
		if(StarterPack.IsAvailable && ABVariables.STARTER_PACK_SHOW_IN_SHOP.Value && m_scrollable_base.ScrollIndex == 0)
		{
			double seconds = StarterPack.SecondsRemaining;
			UIHelper.set_timer(m_label_timer_pack, seconds);
		}
		
		
		if(m_is_every_advisor_max == false)
		{
			double time_midnight = Main.SecondsUntilMidnight;
			UIHelper.set_timer(m_label_timer_adivsor_double, time_midnight);
			UIHelper.set_timer(m_label_timer_adivsor, time_midnight);
			// Within half a second of midnight the data is marked dirty, so the rows are rebuilt
			// for the new day.
			if(Main.SecondsUntilMidnight <= 0.5f)
			{
				m_is_data_dirty = true;
			}
		}

		// A change in sale availability toggles the sale display and marks the rows for rebuild.
		if(m_display_currency_premium_sale.activeSelf != CurrencyPremiumSale.IsAvailable)
		{
			NGUITools.SetActive(m_display_currency_premium_sale, CurrencyPremiumSale.IsAvailable);
			m_is_data_dirty = true;
		}
		
		UIHelper.set_timer(m_label_timer_sale, CurrencyPremiumSale.SecondsRemaining);
		
		if(m_is_data_dirty)
		{
			refresh();
		}
	}
	
	protected override void on_timer_complete()
	{
		base.on_timer_complete();
		m_is_data_dirty = true;
		refresh();
	}
	
	/// <summary>
	/// Returns the old widgets to their pools, then creates widgets in a fixed order: one per pack,
	/// num_advisors / 3 advisor widgets (integer division, so 7 gives 2), two shop widgets and two
	/// IAP widgets. Each is named by a running two-digit index, "00", "01" and so on.
	/// </summary>
	private void add_widgets(int num_packs, int num_advisors)
	{
		for(int j = 0; j < m_widgets_scrollable.Count; j++)
		{
			m_widgets_scrollable[j].return_to_pool();
		}
		
		m_widgets_scrollable.Clear();
		m_label_timer_pack = new UILabel[num_packs];
		
		Transform grid_transform = m_scrollable_base.GridTransform;
		int i = 0;
		for(int j = 0; j < num_packs; j++)
		{
			WidgetScrollableShopPack widget_pack = ResourceManager.create<WidgetScrollableShopPack>(UIPrefabReferences.get_resource_id<WidgetScrollableShopPack>(), grid_transform);
			m_label_timer_pack[j] = widget_pack.LabelTimer;
			m_widgets_scrollable.Add(widget_pack);
			
			WidgetScrollableShopPack go = widget_pack;
			int val = i++;
			go.name = val.ToString("00");
		}
		
		int num_advisor_widgets = num_advisors / 3;
		for(int j = 0; j < num_advisor_widgets; j++)
		{
			WidgetScrollableShopAdvisor widget = ResourceManager.create<WidgetScrollableShopAdvisor>(UIPrefabReferences.get_resource_id<WidgetScrollableShopAdvisor>(), grid_transform);
			widget.name = (i++).ToString("00");
			m_widgets_scrollable.Add(widget);
		}
		
		int num_currency_widgets = 2;
		for(int j = 0; j < num_currency_widgets; j++)
		{
			WidgetScrollableShop widget = ResourceManager.create<WidgetScrollableShop>(UIPrefabReferences.get_resource_id<WidgetScrollableShop>(), grid_transform);
			widget.name = (i++).ToString("00");
			m_widgets_scrollable.Add(widget);
		}
		
		for(int j = 0; j < 2; j++)
		{
			WidgetScrollableShopIAP widget = ResourceManager.create<WidgetScrollableShopIAP>(UIPrefabReferences.get_resource_id<WidgetScrollableShopIAP>(), grid_transform);
			widget.name = (i++).ToString("00");
			m_widgets_scrollable.Add(widget);
		}
		
		// The base timer label becomes the first pack's timer label.
		m_label_timer = m_label_timer_pack.first();
	}
	
	/// <summary>
	/// Empty text dismisses the screen. If the screen is already showing, it scrolls at once;
	/// otherwise on_show_start scrolls after the base show.
	/// </summary>
	private void invoke_show(string product_sub_string, UIShowSource source)
	{
		m_target_sub_string = product_sub_string;
		m_target_variant_iap = ProductIAPCurrencyPremium.Variant.Invalid;
		m_target_variant_shop = ProductShop.Variant.Invalid;
		if(string.IsNullOrEmpty(m_target_sub_string))
		{
			dismiss();
			return;
		}

		if(IsShowing)
		{
			snap_to_target();
		}
		else
		{
			base.show(source);
		}
	}

	/// <summary>
	/// Same flow as the text overload, with an IAP variant as the target.
	/// </summary>
	private void invoke_show(ProductIAPCurrencyPremium.Variant variant, UIShowSource source)
	{
		m_target_sub_string = string.Empty;
		m_target_variant_iap = variant;
		m_target_variant_shop = ProductShop.Variant.Invalid;
		if(IsShowing)
		{
			snap_to_target();
		}
		else
		{
			base.show(source);
		}
	}
	
	/// <summary>
	/// Same flow, with a shop variant as the target.
	/// </summary>
	private void invoke_show(ProductShop.Variant variant, UIShowSource source)
	{
		m_target_sub_string = string.Empty;
		m_target_variant_shop = variant;
		m_target_variant_iap = ProductIAPCurrencyPremium.Variant.Invalid;
		if(IsShowing)
		{
			snap_to_target();
		}
		else
		{
			base.show(source);
		}
	}
	
	/// <summary>
	/// Does nothing when no row holds the variant; otherwise it scrolls and raises the event with
	/// the variant's name.
	/// </summary>
	private void on_hyperlink_click(ProductShop.Variant variant)
	{
		WidgetScrollableShop.WidgetData widget_data = get_data(variant);
		if(widget_data == null)
		{
			return;
		}
		
		m_scrollable_base.scroll_to_data(widget_data);
		if(on_hyperlink_click_event != null)
		{
			on_hyperlink_click_event(EnumCache.PRODUCT_SHOP_VARIANT[variant]);
		}
	}
	
	/// <summary>
	/// After a fallback to the vanilla row, the event still carries the requested variant's name.
	/// </summary>
	private void on_hyperlink_click(ProductIAPCurrencyPremium.Variant variant)
	{
		WidgetScrollableShop.WidgetData widget_data = get_data(variant);
		if(widget_data == null)
		{
			widget_data = get_data(HYPERLINK_IAP_VANILLA);
		}
		
		if(widget_data == null)
		{
			return;
		}

		m_scrollable_base.scroll_to_data(widget_data);
		if(on_hyperlink_click_event != null)
		{
			on_hyperlink_click_event(EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[variant]);
		}
	}
		
	/// <summary>
	/// Same lookup and fallback as the IAP overload, but raises no event.
	/// </summary>
	private void on_hyperlink_click(string variant)
	{
		WidgetScrollableShop.WidgetData widget_data = get_data(variant);
		if(widget_data == null)
		{
			widget_data = get_data(HYPERLINK_IAP_VANILLA);
		}
		
		if(widget_data == null)
		{
			return;
		}
		
		m_scrollable_base.scroll_to_data(widget_data);
	}

	/// <summary>
	/// Runs when VIP time ends, so the rows and labels are rebuilt.
	/// </summary>
	private void on_vip_expire()
	{
		m_is_data_dirty = true;
		refresh();
	}

	/// <summary>
	/// With no rows yet it returns without clearing the target, so the target waits for data.
	/// Otherwise the targets are cleared before the snap.
	/// </summary>
	private void snap_to_target()
	{
		if(m_scrollable_base.Data == null || m_scrollable_base.Data.Length == 0)
		{
			return;
		}
		
		WidgetScrollableShop.WidgetData target = null;
		if(string.IsNullOrEmpty(m_target_sub_string) == false)
		{
			target = get_data(m_target_sub_string);
		}
		else if(m_target_variant_iap != ProductIAPCurrencyPremium.Variant.Invalid)
		{
			target = get_data(m_target_variant_iap);
		}
		else if(m_target_variant_shop != ProductShop.Variant.Invalid)
		{
			target = get_data(m_target_variant_shop);
		}
		
		m_target_sub_string = string.Empty;
		m_target_variant_iap = ProductIAPCurrencyPremium.Variant.Invalid;
		m_target_variant_shop = ProductShop.Variant.Invalid;	
		m_scrollable_base.snap_to_data(target);
	}
	
	/// <summary>
	/// The badge stays while the new row lies beyond ScrollIndex. With m_index_new 4 it shows at
	/// ScrollIndex 1; at ScrollIndex 4 it hides and the index resets to -1, so it stays hidden
	/// until the next fetch_data.
	/// </summary>
	private void refresh_display_new_product()
	{
		if(m_index_new > m_scrollable_base.ScrollIndex)
		{
			NGUITools.SetActive(m_display_new_product, true);
		}
		else
		{
			NGUITools.SetActive(m_display_new_product, false);
			m_index_new = -1;
		}
	}
	
	/// <summary>
	/// Returns the first row, in data order, holding an IAP product of this variant, or null.
	/// </summary>
	private WidgetScrollableShop.WidgetData get_data(ProductIAPCurrencyPremium.Variant variant)
	{
		if(m_scrollable_base.Data == null)
		{
			return null;
		}
		
		for(int j = 0; j < m_scrollable_base.Data.Length; j++)
		{
			WidgetScrollableShop.WidgetData widget_data = m_scrollable_base.Data[j] as WidgetScrollableShop.WidgetData;
			for(int i = 0; i < widget_data.Products.Count; i++)
			{
				ProductIAPCurrencyPremium product_iap_premium = widget_data.Products[i] as ProductIAPCurrencyPremium;
				if(product_iap_premium != null && product_iap_premium.ProductVariant == variant)
				{
					return widget_data;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Returns the first row, in data order, holding a shop product of this variant, or null.
	/// </summary>
	private WidgetScrollableShop.WidgetData get_data(ProductShop.Variant variant)
	{
		if(m_scrollable_base.Data == null)
		{
			return null;
		}
		
		for(int j = 0; j < m_scrollable_base.Data.Length; j++)
		{
			WidgetScrollableShop.WidgetData widget_data = m_scrollable_base.Data[j] as WidgetScrollableShop.WidgetData;
			for(int i = 0; i < widget_data.Products.Count; i++)
			{
				ProductShop product_shop = widget_data.Products[i] as ProductShop;
				if(product_shop != null && product_shop.ProductVariant == variant)
				{
					return widget_data;
				}
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// An IAP product matches when its variant name, offer name or offer ID contains the text, and
	/// a shop product matches when its variant name does. Matching is case-sensitive and the first
	/// matching row wins.
	/// </summary>
	private WidgetScrollableShop.WidgetData get_data(string sub_string)
	{
		if(m_scrollable_base.Data == null)
		{
			return null;
		}
		
		for(int j = 0; j < m_scrollable_base.Data.Length; j++)
		{
			WidgetScrollableShop.WidgetData widget_data = m_scrollable_base.Data[j] as WidgetScrollableShop.WidgetData;
			for(int i = 0; i < widget_data.Products.Count; i++)
			{
				ProductIAPCurrencyPremium product_iap_premium = widget_data.Products[i] as ProductIAPCurrencyPremium;
				if(product_iap_premium != null)
				{
					if(EnumCache.PRODUCT_IAP_CURRENCY_PREMIUM_VARIANT[product_iap_premium.ProductVariant].Contains(sub_string) ||
					   product_iap_premium.Offer.Name.Contains(sub_string) ||
					   product_iap_premium.Offer.OfferID.Contains(sub_string))
					{
					   return widget_data;
					}
				}
				
				ProductShop product_shop = widget_data.Products[i] as ProductShop;
				if(product_shop != null && EnumCache.PRODUCT_SHOP_VARIANT[product_shop.ProductVariant].Contains(sub_string))
				{
					return widget_data;
				}
			}
		}
		
		return null;
	}

	/// <summary>
	/// Asks each row widget for the widget showing this product and returns the first one found.
	/// </summary>
	private WidgetProductBase fetch_widget(ProductBase product)
	{
		for(int j = 0; j < m_scrollable_base.Widgets.Length; j++)
		{
			WidgetScrollableShop widget_scrollable = m_scrollable_base.Widgets[j] as WidgetScrollableShop;
			WidgetProductBase widget_product = widget_scrollable.fetch_widget(product);
			if(widget_product != null)
			{
				return widget_product;
			}
		}
		
		return null;
	}
	
	/// <summary>
	/// Waits a frame, plays the shop fly-off for shop products, and waits another frame before
	/// marking the data dirty. The screen then dismisses if a rebuild popup is pending, or
	/// refreshes otherwise.
	/// </summary>
	private System.Collections.IEnumerator on_purchased_coroutine(ProductBase product)
	{
		yield return null;
		if(product is ProductShop)
		{
			yield return StartCoroutine(product_shop_coroutine(product as ProductShop));
		}
		
		yield return null;
		m_is_data_dirty = true;
		if(PopupRebuild.IsPending)
		{
			dismiss();
		}
		else
		{
			refresh();
		}
	}

	/// <summary>
	/// Blocks input for as long as the fly-off takes. Midas tap flies toward its active display;
	/// prestige currency shows the amount from the previous purchase.
	/// </summary>
	private System.Collections.IEnumerator product_shop_coroutine(ProductShop product_shop)
	{
		if(product_shop == null)
		{
			yield break;
		}
		
		WidgetProductBase widget_product = fetch_widget(product_shop);
		if(widget_product == null)
		{
			yield break;
		}
		
		disable_input(this);
		float delay = 0;
		if(product_shop is ProductShopMidasTap)
		{
			delay = FlyoffManager.show_popup_midas_tap_flyoffs(this, product_shop.LineageType, 1, 1f, widget_product.TransformWidgetAttach, m_display_midas_tap_active.transform);
		}
		else
		{
			double amount = product_shop is ProductShopCurrencyPrestige ? (product_shop as ProductShopCurrencyPrestige).PreviousPurchaseAmount : product_shop.Amount;
			delay = FlyoffManager.show_popup_resource_flyoffs(this, product_shop.PlayerResourceType, amount, 1f, widget_product.TransformWidgetAttach);
		}
		
		yield return new WaitForSeconds(delay);
		enable_input(this);
	}

	private void on_purchased_listener(ProductBase product, ProductSource source)
	{
		if(IsShowing == false)
		{
			return;
		}
		
		StartCoroutine(on_purchased_coroutine(product));
	}

	private void on_stopped_moving_listener()
	{
		refresh_display_new_product();
	}
	
	#endregion
	
	#region Overrides

	/// <summary>
	/// Re-checks the new-product badge each time scrolling stops.
	/// </summary>
	protected override void Awake()
	{
		base.Awake();
		m_scrollable_base.OnStoppedMoving += on_stopped_moving_listener;
	}
	
	#endregion
}
