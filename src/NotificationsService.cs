/*
 * Schedules local Android notifications for running timer task packs while the app is paused. The
 * packs come from the user's saved timer tasks at Start and from NewTimerTaskHasBeenAddedEvent
 * while the app runs. On pause, one notification is sent for each unfinished timer; on resume, all
 * scheduled notifications are cancelled.
 */
using Assets.SimpleAndroidNotifications;
using System;
using System.Collections.Generic;
using UnityEngine;

public class NotificationsService : SingletonGameObject<NotificationsService>
{
    private List<TaskPack> m_timerPacks = new List<TaskPack>();
    private string m_title = Localization.Get("localNotification_timer_title");
    private string m_message = Localization.Get("localNotification_timer_message");

    private void OnEnable()
    {
        EventManager.NewTimerTaskHasBeenAddedEvent += OnTimerTaskAdded;
    }

    private void OnDisable()
    {
        EventManager.NewTimerTaskHasBeenAddedEvent -= OnTimerTaskAdded;
    }

    void Start()
    {
        // Notifications left over from an earlier session are cleared before the pack list is
        // rebuilt.
        NotificationManager.CancelAll();
        
        foreach (var key in User.Instance.TimersTasks)
        {
            // This indexer throws for a key missing from Balance, unlike OnTimerTaskAdded, which
            // skips unknown keys.
            m_timerPacks.Add(Balance.Instance.TaskPackDictionary[key]);
        }
    }

    void OnApplicationPause(bool pause)
    {
        bool pauseVal = true;
        // The setting is checked before both branches, so with notifications switched off,
        // resuming cancels nothing.
        if (!Settings.NotificationsOn)
            return;
        if (!pause)
        {
            NotificationManager.CancelAll();
        }
        else if (pause == pauseVal)
        {
            SetTimersIfTheyAre();
        }
    }

    private void SetTimersIfTheyAre()
    {
        for (int i = 0; i < m_timerPacks.Count; i++)
        {
            if(AppTimer.IsConnectedToServer && !m_timerPacks[i].IsTimerEnded)
                this.SendMessage(m_timerPacks[i].GetTimeLeft(), i, m_title, m_message);
        }
    }

    private void SendMessage(int delay, int id, string title, string message)
    {
        // Delay is the pack's remaining time in seconds, so the notification appears when the
        // timer should end.
        var sendNotificationParams = new NotificationParams
        {
            Id = id,
            Delay = TimeSpan.FromSeconds(delay),
            Title = title,
            Message = message,
            Ticker = "Ticker",
            Sound = true,
            Vibrate = true,
            Light = true,
            SmallIcon = NotificationIcon.Clock,
            SmallIconColor = Color.white,
            LargeIcon = "app_icon"
        };

        NotificationManager.SendCustom(sendNotificationParams);
    }

    private void OnTimerTaskAdded(string packKey)
    {
        if (Balance.Instance.TaskPackDictionary.ContainsKey(packKey))
        {
            m_timerPacks.Add(Balance.Instance.TaskPackDictionary[packKey]);
        }
    }
}
