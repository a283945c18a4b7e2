using System;
using UnityEngine;

/// <summary>
/// Reminds the player that a product coupon is about to expire.
/// </summary>
public class GameNotificationProductCouponExpiringA : GameNotificationBase
{
	#region Properties

	public override NotificationType NotificationType
	{
		get { return NotificationType.ProductCouponExpiringA; }
	}

	public override bool Schedulable
	{
		get { throw new NotImplementedException(); }
	}

	public override DateTime OriginalFireTime
	{
		get { throw new NotImplementedException(); }
	}

	#endregion
}
