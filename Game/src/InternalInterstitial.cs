using System;

/// <summary>
/// An interstitial the game shows itself in place of an ad: one of its own offers. Each registers
/// with the internal ad provider under its class name, which picks them by identifier from the
/// placement waterfalls; the first one that can show answers the request.
/// </summary>
public abstract class InternalInterstitial
{
	#region Events

	public static event Action<InternalInterstitial> on_show_event;

	#endregion

	#region Properties

	public string Identifier { get; protected set; }

	public string PlacementID { get; protected set; }

	#endregion

	#region Methods

	public static void setup()
	{
		register(new InternalInterstitialAdvisorProductAvailable());
		register(new InternalInterstitialCurrencyPremiumSale());
		register(new InternalInterstitialMidasTap());
		register(new InternalInterstitialRateUs());
		register(new InternalInterstitialStarterPack());
	}

	protected abstract bool can_show();

	protected abstract void on_show(string placement_alias);

	private static void register(InternalInterstitial interstitial)
	{
		interstitial.Identifier = interstitial.GetType().Name;
		InternalInterstitialAdapter.register(interstitial.Identifier, interstitial.show);
	}

	private bool show(string placement_alias)
	{
		if (!can_show())
		{
			return false;
		}

		PlacementID = placement_alias;
		on_show(placement_alias);

		if (on_show_event != null)
		{
			on_show_event(this);
		}
		return true;
	}

	#endregion
}
