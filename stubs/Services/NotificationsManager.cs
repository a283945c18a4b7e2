// Stand-in for the device's local-notification service: scheduled notifications are kept in a list and
// printed; cancel removes them. Nothing is delivered while the game is not running.
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotificationsManager
{
    #region Classes

    public class Notification
    {
        public int Id { get; private set; }

        public string Title { get; private set; }

        public string Message { get; private set; }

        public DateTime FireTime { get; private set; }

        public Notification(int id, string title, string message, DateTime fire_time)
        {
            Id = id;
            Title = title;
            Message = message;
            FireTime = fire_time;
        }
    }

    #endregion

    #region Members

    private bool m_is_enabled;

    #endregion

    #region Properties

    public static NotificationsManager Instance { get; } = new NotificationsManager();

    /// <summary>
    /// Turning notifications off drops everything scheduled.
    /// </summary>
    public bool NotificationsEnabled
    {
        get { return m_is_enabled; }
        set
        {
            m_is_enabled = value;
            if (!value)
                cancel_all();
        }
    }

    public List<Notification> Scheduled { get; private set; } = new List<Notification>();

    #endregion

    #region Methods

    /// <summary>
    /// While notifications are off nothing is scheduled. A new notification replaces one with the same id.
    /// </summary>
    public void schedule(int id, string title, string message, DateTime fire_time)
    {
        if (!NotificationsEnabled)
            return;

        cancel(id);
        Scheduled.Add(new Notification(id, title, message, fire_time));
        Debug.Log(string.Format("NotificationsManager: scheduled {0} '{1}' at {2:u}", id, title, fire_time));
    }

    public void cancel(int id)
    {
        Scheduled.RemoveAll(x => x.Id == id);
    }

    public void cancel_all()
    {
        Scheduled.Clear();
    }

    #endregion
}
