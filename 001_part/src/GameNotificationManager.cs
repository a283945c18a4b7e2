using System;
using UnityEngine;

/// <summary>
/// Schedules the game's local notifications and processes the push notifications the player
/// opened the game from.
/// </summary>
public class GameNotificationManager : MonoBehaviourSingleton<GameNotificationManager>
{
	#region Static Events

	public static event Action<GameNotificationBase> on_game_notification_processed_event = null;
	public static event Action<PushNotificationType> on_push_notification_processed_event = null;

	#endregion

	#region Public Methods

	public static void setup()
	{
		throw new NotImplementedException();
	}

	public static void check_for_push_notifications()
	{
		throw new NotImplementedException();
	}

	#endregion
}
