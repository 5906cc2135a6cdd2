/*
 * Records player activity as numbered, timestamped events in a shared in-memory list and uploads
 * them through ServerConnector. Each event takes the next value of a counter stored via Data, so
 * numbering continues across sessions. An upload starts when ten events are queued and none is in
 * flight, or when the app pauses. The list is copied as a snapshot, and the server callback
 * removes that many events from the front, so events added during an upload wait for the next one.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

/// <summary>
/// One logged event: num is its sequence number, val is the value already turned into text, and
/// time is the local time string at the moment of logging.
/// </summary>
public struct ProfileEvent
{
    public int num;
    public string name;
    public string val;
    public string time;

    public ProfileEvent(int eventNumber, string eventName, string eventValue, string time)
    {
        num = eventNumber;
        name = eventName;
        val = eventValue;
        this.time = time;
    }
}

public class ProfileEventsMonitor : SingletonGameObject<ProfileEventsMonitor>
{
    /// <summary>
    /// Static, so the queue is shared across instances and outlives any one of them; Events exposes
    /// this live list to other code.
    /// </summary>
    private static List<ProfileEvent> m_events = new List<ProfileEvent>();
    /// <summary>
    /// Non-null while an upload is pending; its count is how many events the callback removes.
    /// </summary>
    private static List<ProfileEvent> m_uploadedEvents;
    private bool isSubscrubed;

    private const int MAX_EVENTS = 10;

    public static List<ProfileEvent> Events
    {
        get
        {
            return m_events;
        }
    }

    /// <summary>
    /// Stored under the key "EventsCount"; AddEvent reads it for each event's number and then
    /// increments it.
    /// </summary>
    private int EventsCount
    {
        get
        {
            return Data.GetInt("EventsCount");
        }

        set
        {
            Data.SetInt(value, "EventsCount");
        }
    }

    /// <summary>
    /// Pausing acts as a flush point and sends whatever is queued, regardless of MAX_EVENTS, unless
    /// an upload is still pending.
    /// </summary>
    private void OnApplicationPause(bool pause)
    {
        if (pause)
        {
            SendProfileIfThereAreEvents();
        }
    }

    /// <summary>
    /// The flag stops handlers from being added twice. Most handlers are lambdas that cannot be
    /// removed later, so a second subscription would log every event twice.
    /// </summary>
    protected override void InitData()
    {
        if (isSubscrubed)
        {
            return;
        }

        isSubscrubed = true;
        EventManager.GoldHadBeenChangedOnEvent += OnGoldHasBeenChangedOn;
        EventManager.GemsHadBeenChangedOnEvent += OnGemsHadBeenChangedOn;
        EventManager.ExpHadBeenChangedOnEvent += OnExpHadBeenChangedOn;
        EventManager.CompleteTaskEvent += OnTaskComplete;
        EventManager.NewTasksHadBeenAddedEvent += OnTasksHadBeenAdded;
        EventManager.GameHasBeenAddedEvent += (Game game) =>
        {
            AddEvent("game_added", game.name);
        };

        EventManager.LevelUpEvent += (Level level) =>
        {
            AddEvent("level_up", level.levelValue);
        };

        EventManager.NewTimerTaskHasBeenAddedEvent += (string taskName) =>
        {
            AddEvent("timerTask_addedKEY", taskName);
        };

        EventManager.SlotWasBoughtEvent += (int price) =>
        {
            AddEvent("gameSlot_bought", price);

        };

        EventManager.FeatureHasBeenBoughtEvent += (Feature f) =>
        {
            AddEvent("feature_bought", "id:" + f.id + ";lvl:" + f.CurrentLevel);
        };

        EventManager.AchievementCompletedEvent += (Achievement ach) =>
        {
            AddEvent("achievement_completed", "id:" + ach.id + ";name:" + ach.GetGeneratedNameTranslate());
        };

        EventManager.AchievementWasAwardedEvent += (Achievement ach) =>
        {
            AddEvent("achievement_awarded", "id:" + ach.id + ";name:" + ach.GetGeneratedNameTranslate());
        };

        EventManager.TutorialScenarioStartEvent += (TutorialScenario sc) =>
        {
            AddEvent("tutorial_start", sc);
        };

        EventManager.TutorialScenarioEndEvent += (TutorialScenario sc) =>
        {
            AddEvent("tutorial_end", sc);
        };
    }

    private void AddEvent(string eventName, object value)
    {
        // value must not be null, because ToString is called on it. When the stored count is 0,
        // the new event gets num 0 and the counter becomes 1.
        m_events.Add(new ProfileEvent(EventsCount, eventName, value.ToString(), DateTime.Now.ToString()));
        EventsCount++;

        // While an upload is pending, events keep queuing past ten. The next upload starts at the
        // first AddEvent after the callback, or on a pause after it.
        if (m_events.Count >= MAX_EVENTS && m_uploadedEvents == null)
        {
            SendProfileIfThereAreEvents();
        }
    }

    private void SendProfileIfThereAreEvents()
    {
        // One upload at a time: its callback removes just the events it sent.
        if (m_events.Count > 0 && m_uploadedEvents == null)
        {
            m_uploadedEvents = new List<ProfileEvent>(m_events);
            ServerConnector.Instance.UpdateProfile(OnProfileHasBeenUpdated);
        }
    }

    /// <summary>
    /// For example, a snapshot of 10 plus 3 events logged during the upload leaves those 3 queued
    /// once the first 10 are removed.
    /// </summary>
    void OnProfileHasBeenUpdated(WWW www)
    {
        // A failed upload keeps the events for the next one.
        if (!string.IsNullOrEmpty(www.error))
        {
            m_uploadedEvents = null;
            return;
        }

        if (m_events.Count == 0 || m_uploadedEvents.Count == 0)
        {
            return;
        }

        m_events.RemoveRange(0, m_uploadedEvents.Count);
        m_uploadedEvents = null;
        Debug.Log("Profile was updated!");
    }

    /// <summary>
    /// Each currency change logs two events, the change amount and the resulting total, so one
    /// change uses two event numbers.
    /// </summary>
    private void OnGoldHasBeenChangedOn(int gold)
    {
        AddEvent("gold_changed", gold);
        AddEvent("gold_current", User.Gold);
    }

    private void OnGemsHadBeenChangedOn(int gems)
    {
        AddEvent("gems_changed", gems);
        AddEvent("gems_current", User.Gems);
    }

    private void OnExpHadBeenChangedOn(int exp)
    {
        AddEvent("exp_changed", exp);
        AddEvent("exp_current", User.Experience);
    }

    /// <summary>
    /// Each task becomes one event with the value "id;game;name;level:n;gold:n;exp:n". The game id
    /// is cast to GameName so that the concatenation writes the enum's name.
    /// </summary>
    private void OnTasksHadBeenAdded(List<Task> tasks)
    {
        for (int taskIndex = 0; taskIndex < tasks.Count; taskIndex++)
        {
            AddEvent("task_added", tasks[taskIndex].id + ";" +
                (GameName)tasks[taskIndex].gameID + ";" + tasks[taskIndex].GetNameTranslate() +
                    ";level:" + tasks[taskIndex].taskLevel + ";gold:" + tasks[taskIndex].AwardGold +
                        ";exp:" + tasks[taskIndex].AwardXP);
        }
    }

    private void OnTaskComplete(Task task)
    {
        AddEvent("task_completeID", task.id + ";" +
            (GameName)task.gameID + ";" + task.GetNameTranslate() +
                ";level:" + task.taskLevel + ";gold:" + task.AwardGold +
                    ";exp:" + task.AwardXP);
    }
}
