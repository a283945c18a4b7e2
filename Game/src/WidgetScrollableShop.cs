using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of ScreenShop: up to three product widgets, one per product of its data, made to fit the
/// product's kind. A row without products is hidden.
/// </summary>
public class WidgetScrollableShop : WidgetScrollable, IPoolResource
{
	#region Data
	public class WidgetData : ISortable
	{
		public WidgetData()
		{
			Products = new List<ProductBase>(3);
		}

		public List<ProductBase> Products    { get; private set; }
		public string            UniqueID    { get { return Products.Count > 0 ? Products[0].name + Products[0].GetInstanceID() : string.Empty; } }
		public string            DisplayName { get { return UniqueID; } }

		/// <summary>
		/// Rows sort by what they hold: packs first, then plain premium currency, then the shop
		/// products in the order of their variants.
		/// </summary>
		public int               SortWeight
		{
			get
			{
				ProductIAPCurrencyPremium product_iap = Products.Count > 0 ? Products[0] as ProductIAPCurrencyPremium : null;
				if (product_iap != null)
				{
					return (product_iap.IsPack || product_iap.IsStarterPack) ? 0 : 100;
				}

				ProductShop product_shop = Products.Count > 0 ? Products[0] as ProductShop : null;
				return product_shop != null ? 200 + (int)product_shop.ProductVariant : 1000;
			}
		}

		public void add_product(ProductBase product)
		{
			Products.Add(product);
		}
	}
	#endregion

	#region Member

	private List<WidgetProductBase> m_widgets_product = new List<WidgetProductBase>(3);

	#endregion

	#region Methods

	public WidgetProductBase fetch_widget(ProductBase product)
	{
		WidgetProductBase[] widgets = GetComponentsInChildren<WidgetProductBase>(true);
		for (int i = 0; i < widgets.Length; i++)
		{
			if (widgets[i].Data == product)
			{
				return widgets[i];
			}
		}

		return null;
	}

	public override void refresh()
	{
		WidgetData data = Data as WidgetData;
		List<ProductBase> products = data != null ? data.Products : new List<ProductBase>();
		NGUITools.SetActive(gameObject, products.Count > 0);

		for (int i = 0; i < products.Count; ++i)
		{
			if (i < m_widgets_product.Count && !is_widget_kind(m_widgets_product[i], products[i]))
			{
				Destroy(m_widgets_product[i].gameObject);
				m_widgets_product[i] = null;
			}
			if (i >= m_widgets_product.Count)
			{
				m_widgets_product.Add(null);
			}
			if (m_widgets_product[i] == null)
			{
				m_widgets_product[i] = create_widget(products[i]);
			}
			m_widgets_product[i].name = get_widget_name(products[i]);
			m_widgets_product[i].populate(products[i]);
		}

		for (int i = products.Count; i < m_widgets_product.Count; ++i)
		{
			m_widgets_product[i].populate(null);
		}
	}

	public void return_to_pool()
	{
		Destroy(gameObject);
	}

	/// <summary>
	/// Packs show in a pack widget, other real-money products in an IAP widget, and shop products in
	/// a shop widget.
	/// </summary>
	private WidgetProductBase create_widget(ProductBase product)
	{
		ProductIAPCurrencyPremium product_iap = product as ProductIAPCurrencyPremium;
		if (product_iap != null && (product_iap.IsPack || product_iap.IsStarterPack))
		{
			return ResourceManager.create<WidgetProductPack>(UIPrefabReferences.get_resource_id<WidgetProductPack>(), transform);
		}
		if (product is ProductIAP)
		{
			return ResourceManager.create<WidgetProductIAP>(UIPrefabReferences.get_resource_id<WidgetProductIAP>(), transform);
		}
		return ResourceManager.create<WidgetProductShop>(UIPrefabReferences.get_resource_id<WidgetProductShop>(), transform);
	}

	/// <summary>
	/// A product widget is named after its store offer or its shop variant.
	/// </summary>
	private static string get_widget_name(ProductBase product)
	{
		ProductIAP product_iap = product as ProductIAP;
		if (product_iap != null && product_iap.Offer != null)
		{
			return product_iap.Offer.OfferID;
		}
		ProductShop product_shop = product as ProductShop;
		return product_shop != null ? EnumCache.PRODUCT_SHOP_VARIANT[product_shop.ProductVariant] : product.name;
	}

	private static bool is_widget_kind(WidgetProductBase widget, ProductBase product)
	{
		ProductIAPCurrencyPremium product_iap = product as ProductIAPCurrencyPremium;
		bool is_pack = product_iap != null && (product_iap.IsPack || product_iap.IsStarterPack);
		return widget != null && widget.is_product_valid(product) && (widget is WidgetProductPack) == is_pack;
	}

	#endregion

	#region MonoBehaviour

	/// <summary>
	/// A row waits hidden until it is given products; ScreenShop's pooled rows never are.
	/// </summary>
	protected virtual void Awake()
	{
		NGUITools.SetActive(gameObject, Data != null);
	}

	#endregion
}
