using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A row of ScreenShop: up to three product widgets.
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
		public string            UniqueID    { get { throw new NotImplementedException(); } }
		public string            DisplayName { get { return UniqueID; } }
		public int               SortWeight  { get { throw new NotImplementedException(); } }

		public void add_product(ProductBase product)
		{
			Products.Add(product);
		}
	}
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

	public void return_to_pool()
	{
		throw new NotImplementedException();
	}

	#endregion
}
