using System;
using UnityEngine;

/// <summary>
/// A product bought with an in-game price.
/// </summary>
public abstract class ProductStandard : ProductBase
{
	#region Serialized

	[SerializeField] protected PlayerResourceDelta m_price;

	#endregion

	#region Properties

	public PlayerResourceDelta Price
	{
		get { return m_price; }
	}

	#endregion

	#region Methods

	protected bool finalize_purchase_price(ProductSource source, bool is_gift)
	{
		throw new NotImplementedException();
	}

	#endregion
}
