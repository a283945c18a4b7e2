using UnityEngine;

/// <summary>
/// Base of the widgets that show one product and buy it on click. A widget without a product is
/// hidden.
/// </summary>
public abstract class WidgetProductBase : MonoBehaviour
{
	#region Serialized

	[SerializeField] private Transform m_transform_widget_attach;
	[SerializeField] protected UILabel m_label_display_name;

	#endregion

	#region Properties

	public ProductBase Data { get; private set; }

	public Transform TransformWidgetAttach
	{
		get { return m_transform_widget_attach; }
	}

	protected virtual ProductSource ProductSource
	{
		get { return ProductSource.Shop; }
	}

	#endregion

	#region Methods

	public abstract bool is_product_valid(ProductBase product);

	public void populate(ProductBase product)
	{
		Data = product;
		refresh();
	}

	public virtual void refresh()
	{
		NGUITools.SetActive(gameObject, Data != null);
		if (Data != null)
		{
			UIHelper.set_value(m_label_display_name, Data.DisplayName);
		}
	}

	public virtual void on_purchase_click()
	{
		if (Data != null)
		{
			Data.finalize_purchase(ProductSource);
		}
	}

	#endregion
}
