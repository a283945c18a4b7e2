/// <summary>
/// Web redirect destination.
/// </summary>
public enum WebRedirectDestination
{
	/// <summary>
	/// Minus one marks no destination; real destinations start at zero.
	/// </summary>
	Invalid = -1,
	OfferWall,
	VideoProvider,
}
