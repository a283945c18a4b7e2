using System;

/// <summary>
/// An interstitial the game shows itself in place of an ad: one of its own offers. The internal
/// ad provider picks them by identifier from the placement waterfalls.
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
}
