using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every product the player can buy, with soft, premium or real money. ProductManager holds
/// the products and sets them up.
/// </summary>
public abstract class ProductBase : MonoBehaviour
{
	#region Events

	public static event Action<ProductBase, ProductSource> on_product_purchased_event;

	#endregion

	#region Serialized

	[SerializeField] private List<GiftWithPurchase> m_gifts = new List<GiftWithPurchase>();

	#endregion

	#region Member

	protected string m_display_name_localized = string.Empty;

	#endregion

	#region Properties

	public List<GiftWithPurchase> Gifts
	{
		get { return m_gifts; }
	}

	public virtual bool IsOnSale
	{
		get { return false; }
	}

	public virtual LineageType LineageType
	{
		get { return LineageType.Invalid; }
	}

	public DateTime LastPurchaseDate { get; protected set; }

	#endregion

	#region Methods

	public virtual void setup()
	{
		throw new NotImplementedException();
	}

	public virtual void finalize_purchase(ProductSource source, bool is_gift = false)
	{
		throw new NotImplementedException();
	}

	public virtual void localize_strings()
	{
		throw new NotImplementedException();
	}

	public virtual void refresh()
	{
		throw new NotImplementedException();
	}

	public virtual void editor_validate()
	{
	}

	protected abstract string get_variant();

	#endregion
}
