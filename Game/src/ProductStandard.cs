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

	/// <summary>
	/// Takes the price, or shows what is missing when it cannot be paid. A gift is free.
	/// </summary>
	protected bool finalize_purchase_price(ProductSource source, bool is_gift)
	{
		if (is_gift || m_price == null || m_price.PlayerResourceType == PlayerResourceType.Invalid)
		{
			return true;
		}

		if (!PlayerResourceManager.has_amount(m_price))
		{
			PopupManager.show<PopupNotEnoughCurrency>(m_price, UIShowSource.Untracked);
			return false;
		}

		return PlayerResourceManager.remove_amount(m_price, get_price_source(source));
	}

	private static PlayerResourceSource get_price_source(ProductSource source)
	{
		switch (source)
		{
		case ProductSource.Gacha:      return PlayerResourceSource.ProductGacha;
		case ProductSource.GoldEmpire: return PlayerResourceSource.ProductGoldEmpire;
		case ProductSource.CrateKey:   return PlayerResourceSource.CrateKey;
		default:                       return PlayerResourceSource.ProductShop;
		}
	}

	#endregion
}
