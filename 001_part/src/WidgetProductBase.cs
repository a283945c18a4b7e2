using System;
using UnityEngine;

/// <summary>
/// Base of the widgets that show one product and buy it on click.
/// </summary>
public abstract class WidgetProductBase : MonoBehaviour
{
	#region Serialized

	[SerializeField] private Transform m_transform_widget_attach;

	#endregion

	#region Properties

	public ProductBase Data { get; private set; }

	public Transform TransformWidgetAttach
	{
		get { return m_transform_widget_attach; }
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
		throw new NotImplementedException();
	}

	public virtual void on_purchase_click()
	{
		throw new NotImplementedException();
	}

	#endregion
}
