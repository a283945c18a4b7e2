using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base of every product the player can buy, with soft, premium or real money. ProductManager holds
/// the products and sets them up.
/// </summary>
public abstract class ProductBase : MonoBehaviour
{
	#region Constants

	private const string SAVE_KEY_LAST_PURCHASE_DATE = "ProductBase::LastPurchaseDate::{0}::{1}";
	private const string SAVE_KEY_NUM_PURCHASES = "ProductBase::NumPurchases::{0}::{1}";

	#endregion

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

	public string DisplayName
	{
		get { return m_display_name_localized; }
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

	public int NumPurchases
	{
		get { return SaveSystem.get_int(get_save_key(SAVE_KEY_NUM_PURCHASES)); }
		private set { SaveSystem.set_int(get_save_key(SAVE_KEY_NUM_PURCHASES), value); }
	}

	#endregion

	#region Methods

	public virtual void setup()
	{
		LastPurchaseDate = SaveSystem.get_date(get_save_key(SAVE_KEY_LAST_PURCHASE_DATE));
	}

	/// <summary>
	/// Completes a purchase that is paid for (or a gift): hands out the gifts, records the purchase
	/// and raises the purchase event.
	/// </summary>
	public virtual void finalize_purchase(ProductSource source, bool is_gift = false)
	{
		for (int i = 0; i < m_gifts.Count; ++i)
		{
			if (m_gifts[i] != null)
			{
				m_gifts[i].claim(source);
			}
		}

		LastPurchaseDate = Main.Date;
		SaveSystem.set_date(get_save_key(SAVE_KEY_LAST_PURCHASE_DATE), LastPurchaseDate);
		NumPurchases++;

		if (on_product_purchased_event != null)
		{
			on_product_purchased_event(this, source);
		}
	}

	public virtual void localize_strings()
	{
		m_display_name_localized = Localization.Get(string.Format("DISPLAY_NAME_{0}_{1}", GetType().Name, get_variant()));
	}

	public virtual void refresh()
	{
	}

	public virtual void editor_validate()
	{
	}

	protected abstract string get_variant();

	private string get_save_key(string format)
	{
		return string.Format(format, GetType().Name, get_variant());
	}

	#endregion
}
