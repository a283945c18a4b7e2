/// <summary>
/// Offers a premium currency pack with the coupon the player holds.
/// </summary>
public class PopupProductCoupon : PopupProductPack
{
	#region Properties

	public static ProductIAPCurrencyPremium.Variant ProductVariant { get; private set; } = ProductIAPCurrencyPremium.Variant.Invalid;

	#endregion
}
