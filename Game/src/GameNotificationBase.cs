using System;
using UnityEngine;

/// <summary>
/// One local notification kind, kept by GameNotificationManager. A subclass says whether it can be
/// scheduled and when it would fire.
/// </summary>
public abstract class GameNotificationBase : MonoBehaviour
{
	#region Properties

	public abstract NotificationType NotificationType { get; }

	public abstract bool Schedulable { get; }

	public abstract DateTime OriginalFireTime { get; }

	/// <summary>
	/// The time the notification was scheduled for.
	/// </summary>
	public DateTime FireTime { get; set; }

	#endregion
}
