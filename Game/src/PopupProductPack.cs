using UnityEngine;

/// <summary>
/// Base for popups that offer one premium currency pack in a pack widget: the widget for two items
/// (the currency and one gift item) or for three.
/// </summary>
public class PopupProductPack : PopupBase
{
	#region Serialized

	[SerializeField] private WidgetProductPack m_widget_product_pack_02;
	[SerializeField] private WidgetProductPack m_widget_product_pack_03;

	#endregion

	#region Member

	protected ProductIAPCurrencyPremium m_product;
	protected WidgetProductPack         m_widget_product_pack;

	private bool m_is_purchased;

	#endregion

	#region Properties

	/// <summary>
	/// True once the popup closed without its pack being bought.
	/// </summary>
	public bool IsDeclined { get; private set; }

	#endregion

	#region Methods

	/// <summary>
	/// Arguments: the ProductIAPCurrencyPremium pack and the show source. Without a pack the popup
	/// closes.
	/// </summary>
	public override void show(params object[] args)
	{
		m_product = args.get<ProductIAPCurrencyPremium>();
		if (m_product == null)
		{
			dismiss();
			return;
		}

		m_is_purchased = false;
		IsDeclined = false;
		assign_widget_product_pack(m_product.NumGifts + 1);
		base.show(args);
	}

	protected void assign_widget_product_pack(int num_items)
	{
		m_widget_product_pack = num_items >= 3 ? m_widget_product_pack_03 : m_widget_product_pack_02;
		NGUITools.SetActive(m_widget_product_pack_02, m_widget_product_pack == m_widget_product_pack_02);
		NGUITools.SetActive(m_widget_product_pack_03, m_widget_product_pack == m_widget_product_pack_03);
		m_widget_product_pack.populate(m_product);
	}

	protected override void on_dismiss_start()
	{
		base.on_dismiss_start();
		IsDeclined = !m_is_purchased;
	}

	protected override void add_listeners()
	{
		base.add_listeners();
		ProductBase.on_product_purchased_event += on_product_purchased_listener;
	}

	private void on_product_purchased_listener(ProductBase product, ProductSource source)
	{
		if (!IsShowing || product != m_product)
		{
			return;
		}

		m_is_purchased = true;
		dismiss();
	}

	#endregion
}
