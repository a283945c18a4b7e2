using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A gift that comes with a real-money product: extra player resources and products, such as an
/// advisor.
/// </summary>
public class GiftWithPurchase : MonoBehaviour
{
	#region Serialized

	[SerializeField] private GiftWithPurchaseType m_gift_with_purchase_type = GiftWithPurchaseType.Invalid;
	[SerializeField] private List<PlayerResourceDelta> m_player_resources = new List<PlayerResourceDelta>();
	[SerializeField] private List<ProductBase> m_products = new List<ProductBase>();

	#endregion

	#region Properties

	public GiftWithPurchaseType GiftWithPurchaseType
	{
		get { return m_gift_with_purchase_type; }
	}

	public int NumItems
	{
		get { throw new NotImplementedException(); }
	}

	public List<ProductBase> Products
	{
		get { return m_products; }
	}

	#endregion

	#region Methods

	public bool setup()
	{
		throw new NotImplementedException();
	}

	public void add_amount(PlayerResourceType player_resource_type, double amount)
	{
		throw new NotImplementedException();
	}

	public double get_amount(PlayerResourceType player_resource_type, bool include_vip = true)
	{
		throw new NotImplementedException();
	}

	public double appraise()
	{
		throw new NotImplementedException();
	}

	#endregion
}
