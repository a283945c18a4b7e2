using System;

/// <summary>
/// The progression pack offered in the festival crate shop: one premium-currency product whose
/// variant is promoted or demoted between offers. An offer is available for a while, then goes on
/// cooldown until the next one.
/// </summary>
public static class FestivalProductProgression
{
	/// <summary>
	/// How the offered variant changed: the first offer, a bigger pack or a smaller one.
	/// </summary>
	public enum Delta
	{
		Demotion,
		Initial,
		Promotion,
	}

	#region Events

	public static event Action<Delta> on_festival_product_variant_changed_event;

	#endregion

	#region Properties

	public static ProductIAPCurrencyPremium.Variant CurrentVariant
	{
		get { throw new NotImplementedException(); }
	}

	public static bool IsAvailable
	{
		get { throw new NotImplementedException(); }
	}

	public static bool IsExpired
	{
		get { throw new NotImplementedException(); }
	}

	public static bool IsOnCooldown
	{
		get { throw new NotImplementedException(); }
	}

	/// <summary>
	/// Seconds until the current offer ends.
	/// </summary>
	public static double SecondsRemaining
	{
		get { throw new NotImplementedException(); }
	}

	/// <summary>
	/// Seconds until the next offer starts.
	/// </summary>
	public static double SecondsUntilAvailable
	{
		get { throw new NotImplementedException(); }
	}

	#endregion

	#region Methods

	/// <summary>
	/// The pack of the current variant at the price tier; null when there is none.
	/// </summary>
	public static ProductIAPCurrencyPremium get_product_festival(PriceTier price_tier)
	{
		throw new NotImplementedException();
	}

	#endregion
}
