/*
 * Keeps one instance of each notification prefab and schedules the schedulable ones with the
 * platform notifier when the game pauses or quits. It saves each scheduled fire time under a key
 * for its type. On resume, each saved time is read back and deleted; a time that has already
 * passed raises the processed event, and then every pending notification is cancelled. setup must
 * run first, because it fills the shared static list and hooks the session events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Schedules the game's local notifications when the game is left, and processes on return the
/// ones that fired while it was away.
/// </summary>
public class GameNotificationManager : MonoBehaviourSingleton<GameNotificationManager>
{
	#region Constants

	/// <summary>
	/// The {0} is the notification type's integer value, so each type has its own save slot.
	/// </summary>
	private const string SAVE_KEY_FIRE_TIME = "GameNotificationManager::FireTime{0}";
	private const string KEY_TITLE = "NOTIFICATION_TITLE";
	/// <summary>
	/// Filled with the upper-cased type name from EnumCache to form the localization key of the
	/// message.
	/// </summary>
	private const string KEY_MESSAGE = "NOTIFICATION_{0}";

	#endregion

	#region Static Events

	public static event Action<GameNotificationBase> on_game_notification_processed_event = null;
	public static event Action<PushNotificationType> on_push_notification_processed_event = null;

	#endregion

	#region Members

	/// <summary>
	/// The notification prefabs, created under the manager in setup.
	/// </summary>
	[SerializeField]
	private List<ResourceID> m_notifications = new List<ResourceID>();

	private static List<GameNotificationBase> s_notifications = new List<GameNotificationBase>();

	#endregion

	#region Public Methods

	public static void setup()
	{
		// Clearing first lets setup run again without duplicating instances; prefabs that fail to
		// create are left out.
		s_notifications.Clear();
		for (int i = 0; i < Data.m_notifications.Count; ++i)
		{
			GameNotificationBase notification = ResourceManager.create<GameNotificationBase>(Data.m_notifications[i], Data.transform, true);
			if (notification != null)
			{
				s_notifications.Add(notification);
			}
		}

		// Removing before adding keeps a repeated setup from subscribing the listeners twice.
		SessionManager.OnApplicationPauseEvent -= on_application_pause_listener;
		SessionManager.OnApplicationPauseEvent += on_application_pause_listener;
		SessionManager.OnApplicationQuitEvent -= schedule_notifications;
		SessionManager.OnApplicationQuitEvent += schedule_notifications;
		SessionManager.OnApplicationResumeEvent -= on_application_resume_listener;
		SessionManager.OnApplicationResumeEvent += on_application_resume_listener;
	}

	/// <summary>
	/// The notifications whose fire time passed while the game was away are processed; the rest are
	/// dropped, since the player is back.
	/// </summary>
	public static void check_for_push_notifications()
	{
		DateTime now = DateTime.Now;
		for (int i = 0; i < s_notifications.Count; ++i)
		{
			GameNotificationBase notification = s_notifications[i];
			string save_key = get_save_key(notification.NotificationType);
			if (!SaveSystem.has_key(save_key))
			{
				continue;
			}

			// The key is deleted once read, so a saved time is handled only once. For example, a
			// time saved as 10:00 and read at 11:00 raises the event, while one saved as 12:00 is
			// dropped silently.
			notification.FireTime = SaveSystem.get_date(save_key);
			SaveSystem.delete_key(save_key);
			if (notification.FireTime <= now && on_game_notification_processed_event != null)
			{
				on_game_notification_processed_event(notification);
			}
		}

		// Also removes notifications not yet due, since the player is back before they fire.
		NotificationsManager.Instance.cancel_all();
	}

	#endregion

	#region Private Methods

	private static string get_save_key(NotificationType notification_type)
	{
		return string.Format(SAVE_KEY_FIRE_TIME, (int)notification_type);
	}

	/// <summary>
	/// Nothing is scheduled while the player has notifications off.
	/// </summary>
	private static void schedule_notifications()
	{
		// Cancelling first clears the previous round, so with notifications off nothing remains
		// scheduled.
		NotificationsManager.Instance.cancel_all();
		if (!Main.NotificationsOn)
		{
			return;
		}

		for (int i = 0; i < s_notifications.Count; ++i)
		{
			GameNotificationBase notification = s_notifications[i];
			if (!notification.Schedulable)
			{
				continue;
			}

			// OriginalFireTime is computed from the current time, such as now plus m_days for the
			// coupon reminders, so it is read once and stored before it is used twice.
			notification.FireTime = notification.OriginalFireTime;
			string name = EnumCache.NOTIFICATION_TYPE[notification.NotificationType].ToUpperInvariant();
			NotificationsManager.Instance.schedule((int)notification.NotificationType, Localization.Get(KEY_TITLE), Localization.Get(string.Format(KEY_MESSAGE, name)), notification.FireTime);
			// check_for_push_notifications compares this saved time against the clock on return.
			SaveSystem.set_date(get_save_key(notification.NotificationType), notification.FireTime);
		}
	}

	private static void on_application_pause_listener(bool is_new_session_on_return)
	{
		schedule_notifications();
	}

	private static void on_application_resume_listener(bool is_new_session_on_return)
	{
		check_for_push_notifications();
	}

	#endregion
}
