using System;
using UnityEngine;

/// <summary>
/// Base for popups that offer one premium currency pack in a pack widget.
/// </summary>
public class PopupProductPack : PopupBase
{
	#region Serialized

	[SerializeField] private WidgetProductPack[] m_widgets_product_pack;

	#endregion

	#region Member

	protected ProductIAPCurrencyPremium m_product;
	protected WidgetProductPack         m_widget_product_pack;

	#endregion

	#region Properties

	public bool IsDeclined { get; private set; }

	#endregion

	#region Methods

	public override void show(params object[] args)
	{
		throw new NotImplementedException();
	}

	protected void assign_widget_product_pack(int num_items)
	{
		throw new NotImplementedException();
	}

	#endregion
}
