// Stand-in of the Simple Android Notifications plugin (Assets.SimpleAndroidNotifications): no
// phone shows anything here, so the scheduled notifications are kept in a list and logged.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.SimpleAndroidNotifications
{
    /// <summary>
    /// SendCustom adds each notification to a list that only CancelAll empties, so the count
    /// CancelAll logs also includes notifications whose delay has already passed.
    /// </summary>
    public enum NotificationIcon
    {
        Bell,
        Clock,
        Event,
        Heart,
        Message,
        Star,
    }

    public class NotificationParams
    {
        public int Id;
        public TimeSpan Delay;
        public string Title;
        public string Message;
        public string Ticker;
        public bool Sound;
        public bool Vibrate;
        public bool Light;
        public NotificationIcon SmallIcon;
        public Color SmallIconColor;
        public string LargeIcon;
    }

    public static class NotificationManager
    {
        private static readonly List<NotificationParams> s_scheduled = new List<NotificationParams>();

        public static int SendCustom(NotificationParams notificationParams)
        {
            s_scheduled.Add(notificationParams);
            Debug.Log("Notification " + notificationParams.Id + " scheduled in " + notificationParams.Delay
                + ": " + notificationParams.Title + " - " + notificationParams.Message);
            return notificationParams.Id;
        }

        public static void CancelAll()
        {
            Debug.Log("Notifications cancelled: " + s_scheduled.Count);
            s_scheduled.Clear();
        }
    }
}
