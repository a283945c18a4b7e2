using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/// <summary>
/// A spin of the advisor gacha at one tier. It costs one gacha token of its tier when the player has
/// one, otherwise premium currency (less the advisors' gacha price perk and a running sale); a
/// time-based spin is free again each time its cooldown has run out.
/// </summary>
public class ProductAdvisorGachaSpin : ProductStandard
{
	#region Constants

	private const string SAVE_KEY_TIME_FREE_SPIN = "ProductAdvisorGachaSpin::{0}::TimeFreeSpin";

	private static readonly Dictionary<TierType, PlayerResourceType> TOKENS = new Dictionary<TierType, PlayerResourceType>()
	{
		{ TierType.Bronze, PlayerResourceType.TokenGachaBronze },
		{ TierType.Silver, PlayerResourceType.TokenGachaSilver },
		{ TierType.Gold,   PlayerResourceType.TokenGachaGold   },
	};

	#endregion

	#region Serialized

	[SerializeField] private TierType m_tier_type = TierType.Invalid;
	[SerializeField] private bool m_is_time_based;
	[SerializeField] private double m_cooldown;
	[SerializeField] private double m_sale_percent_off;
	[SerializeField] private string m_sale_date_start;
	[SerializeField] private string m_sale_date_end;

	#endregion

	#region Member

	private PlayerResourceDelta m_price_currency_premium = null;

	#endregion

	#region Properties

	/// <summary>
	/// Nothing is left to win at this tier: every advisor it draws is maxed.
	/// </summary>
	public bool IsLocked
	{
		get { return AdvisorManager.is_every_advisor_maxed(m_tier_type); }
	}

	public bool IsTimeBased
	{
		get { return m_is_time_based; }
	}

	public override bool IsOnSale
	{
		get { return SaleSecondsRemaining > 0d; }
	}

	public double SalePercentOff
	{
		get { return IsOnSale ? m_sale_percent_off : 0d; }
	}

	public double SaleSecondsRemaining
	{
		get
		{
			if (string.IsNullOrEmpty(m_sale_date_start) || string.IsNullOrEmpty(m_sale_date_end) || Main.Date < parse(m_sale_date_start))
			{
				return 0d;
			}
			return Math.Max(0d, (parse(m_sale_date_end) - Main.Date).TotalSeconds);
		}
	}

	/// <summary>
	/// Seconds until a time-based spin is free again; 0 when it is free (or not time-based).
	/// </summary>
	public double SecondsRemaining
	{
		get
		{
			if (!m_is_time_based)
			{
				return 0d;
			}
			return Math.Max(0d, SaveSystem.get_double(string.Format(SAVE_KEY_TIME_FREE_SPIN, EnumCache.TIER_TYPE[m_tier_type])) + m_cooldown - Main.CurrentTime);
		}
	}

	public TierType TierType
	{
		get { return m_tier_type; }
	}

	#endregion

	#region ProductBase

	/// <summary>
	/// Sets the price of the next spin: free, a token, or premium currency.
	/// </summary>
	public override void refresh()
	{
		if (m_price_currency_premium == null)
		{
			m_price_currency_premium = m_price;
		}

		PlayerResourceType token = TOKENS[m_tier_type];
		if (m_is_time_based && SecondsRemaining <= 0d)
		{
			m_price = new PlayerResourceDelta(token, 0d);
		}
		else if (PlayerResourceManager.has_amount(token))
		{
			m_price = new PlayerResourceDelta(token, 1d);
		}
		else
		{
			double multiplier = AdvisorManager.get_total_value(PerkType.GachaProductPrice, KingdomManager.ActiveLineage) * (1d - SalePercentOff);
			m_price = new PlayerResourceDelta(m_price_currency_premium.PlayerResourceType, Math.Ceiling(m_price_currency_premium.Amount * multiplier));
		}

		if (IsOnSale && SaveSystem.get_string(AdvisorGachaSale.SAVE_KEY_SALE_SEEN) != m_sale_date_end)
		{
			SaveSystem.set_string(AdvisorGachaSale.SAVE_KEY_SALE_SEEN, m_sale_date_end);
			PopupAdvisorGachaSale.IsPending = true;
		}
	}

	/// <summary>
	/// Takes the price and draws the advisor the spin screen reveals; a free spin restarts the
	/// cooldown. A locked spin takes nothing.
	/// </summary>
	public override void finalize_purchase(ProductSource source, bool is_gift = false)
	{
		bool is_free_spin = m_is_time_based && SecondsRemaining <= 0d && m_price != null && m_price.Amount <= 0d;
		if (IsLocked || !finalize_purchase_price(source, is_gift || is_free_spin))
		{
			return;
		}
		if (is_free_spin)
		{
			SaveSystem.set_double(string.Format(SAVE_KEY_TIME_FREE_SPIN, EnumCache.TIER_TYPE[m_tier_type]), Main.CurrentTime);
		}
		AdvisorManager.Gacha.select_advisor(m_tier_type);
		base.finalize_purchase(source, is_gift);
	}

	protected override string get_variant()
	{
		return EnumCache.TIER_TYPE[TierType];
	}

	#endregion

	#region Helpers

	private static DateTime parse(string date)
	{
		return DateTime.Parse(date, CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal);
	}

	#endregion
}
