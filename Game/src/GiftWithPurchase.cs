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
		get { return m_player_resources.Count + m_products.Count; }
	}

	public List<PlayerResourceDelta> PlayerResources
	{
		get { return m_player_resources; }
	}

	public List<ProductBase> Products
	{
		get { return m_products; }
	}

	#endregion

	#region Methods

	/// <summary>
	/// False for a gift without a type, which stops the product's gift setup.
	/// </summary>
	public bool setup()
	{
		m_player_resources.RemoveAll(x => x == null || x.PlayerResourceType == PlayerResourceType.Invalid);
		m_products.RemoveAll(x => x == null);
		return m_gift_with_purchase_type != GiftWithPurchaseType.Invalid;
	}

	public void add_amount(PlayerResourceType player_resource_type, double amount)
	{
		int index = m_player_resources.FindIndex(x => x.PlayerResourceType == player_resource_type);
		if (index < 0)
		{
			m_player_resources.Add(new PlayerResourceDelta(player_resource_type, amount));
		}
		else
		{
			m_player_resources[index] += new PlayerResourceDelta(player_resource_type, amount);
		}
	}

	/// <summary>
	/// The VIP bonus adds its share of the premium currency, rounded up, as ProductIAP does.
	/// </summary>
	public double get_amount(PlayerResourceType player_resource_type, bool include_vip = true)
	{
		double amount = 0d;
		for (int i = 0; i < m_player_resources.Count; ++i)
		{
			if (m_player_resources[i].PlayerResourceType == player_resource_type)
			{
				amount += m_player_resources[i].Amount;
			}
		}

		if (include_vip && player_resource_type == PlayerResourceType.CurrencyPremium)
		{
			amount += Math.Ceiling(VIPManager.CoefficientCurrencyPremium * amount);
		}

		return amount;
	}

	/// <summary>
	/// The worth in US dollars of the premium currency in the gift.
	/// </summary>
	public double appraise()
	{
		return get_amount(PlayerResourceType.CurrencyPremium, false) * ProductManager.calculate_price_per_currency_premium();
	}

	public void claim(ProductSource source)
	{
		for (int i = 0; i < m_player_resources.Count; ++i)
		{
			PlayerResourceType player_resource_type = m_player_resources[i].PlayerResourceType;
			double amount = m_player_resources[i].Amount;
			if (player_resource_type == PlayerResourceType.CurrencyPremium)
			{
				amount += Math.Ceiling(VIPManager.CoefficientCurrencyPremium * amount);
			}
			PlayerResourceManager.add_amount(player_resource_type, amount, PlayerResourceSource.Pack);
		}

		for (int i = 0; i < m_products.Count; ++i)
		{
			m_products[i].finalize_purchase(source, true);
		}
	}

	#endregion
}
