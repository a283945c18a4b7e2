using System;

/// <summary>
/// The coupon the player holds for a premium currency product.
/// </summary>
public static class ProductCoupon
{
	#region Events

	public static event Action<ProductIAPCurrencyPremium> on_product_coupon_claimed_event;

	#endregion

	#region Properties

	public static CouponSource CouponSource { get; private set; } = CouponSource.Invalid;

	public static CouponType CouponType { get; private set; } = CouponType.Invalid;

	#endregion
}
