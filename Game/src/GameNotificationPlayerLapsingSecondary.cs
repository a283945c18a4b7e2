/*
 * Schedulable PlayerLapsed01 notification whose fire time is m_days days, set in the inspector,
 * after DateTime.Now at the moment OriginalFireTime is read, so it moves on every read.
 */
using UnityEngine;

public class GameNotificationPlayerLapsingSecondary : GameNotificationBase
{
	#region Members

	[SerializeField]
	private double m_days;

	#endregion

	#region Properties

	public override NotificationType NotificationType
	{
		get { return NotificationType.PlayerLapsed01; }
	}

	public override bool Schedulable { get { return true; } }

	public override System.DateTime OriginalFireTime
	{
		get { return System.DateTime.Now.AddDays(m_days); }
	}

	#endregion

	#region Public Methods

	#endregion

	#region Private Methods

	#endregion
}
