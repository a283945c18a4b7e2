/// <summary>
/// Where a product coupon came from.
/// </summary>
public enum CouponSource
{
	Invalid = -1,
	Advisor,
	Debug,
	IAP,
	RewardCrate,
}
