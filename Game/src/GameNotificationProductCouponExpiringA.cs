using System;
using UnityEngine;

/// <summary>
/// Reminds the player, m_days after leaving, that the product coupon they hold is still unused.
/// </summary>
public class GameNotificationProductCouponExpiringA : GameNotificationBase
{
	#region Members

	[SerializeField]
	private double m_days;

	#endregion

	#region Properties

	public override NotificationType NotificationType
	{
		get { return NotificationType.ProductCouponExpiringA; }
	}

	public override bool Schedulable
	{
		get { return ProductCoupon.CouponType != CouponType.Invalid; }
	}

	public override DateTime OriginalFireTime
	{
		get { return DateTime.Now.AddDays(m_days); }
	}

	#endregion
}
