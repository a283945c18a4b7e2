/// <summary>
/// The rewarded video or offer wall an incentive goes through.
/// </summary>
public enum IncentType
{
	Invalid = -1,
	IronSource,
	OfferWall,
	Tapjoy,
	VideoProvider,
}
