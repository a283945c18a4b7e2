/// <summary>
/// What a product coupon gives: a second pack for free or a lower price.
/// </summary>
public enum CouponType
{
	Invalid = -1,
	BOGO,
	Discount,
}
