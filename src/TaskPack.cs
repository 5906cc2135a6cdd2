/*
 * Describes one purchasable task box and its cooldown timer. The end of the cooldown is stored in
 * Data as a Unix time under "EndTimer" plus the pack name and compared with AppTimer.AppTime:
 * RestartTimer sets it cooldown seconds ahead, and SpeedUpTimer sets it to now. OpenPack rolls
 * tasksCount tasks, each from a random active game and a weighted task level, preferring an unused
 * pre-roll task over a random template, then clones the result and generates its values. Speed-up
 * prices follow a linear formula per time interval, with coefficients from Balance.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class TaskPack : IIAPItem
{
    public int id { get; private set; }
    public int lvlRequired { get; private set; }
    public string name { get; private set; }
    public string nameKey { get; private set; }
    public double price { get; private set; }
    public int tasksCount { get; private set; }
    public int cooldown { get; private set; }
    public int skipPrice { get; private set; }
    public double hardLvl { get; private set; }
    public int dropChanceTaskLvl_1 { get; private set; }
    public int dropChanceTaskLvl_2 { get; private set; }
    public int dropChanceTaskLvl_3 { get; private set; }
    public int dropChanceTaskLvl_4 { get; private set; }
    public int dropChanceTaskLvl_5 { get; private set; }
    public bool resetTimer { get; private set; }
    public int minGold { get; private set; }
    public int maxGold { get; private set; }
    public int minXP { get; private set; }
    public int maxXP { get; private set; }
    public string commonKey { get; set; }
    public string googlePlayKey { get; set; }
    public string appleAppStoreKey { get; set; }

    /// <summary>
    /// Loaded from Balance on first use by GetSpeedUpPrice.
    /// </summary>
    [System.NonSerialized] private Dictionary<string, int[]> m_timerVariables;

    [System.NonSerialized] private int[] m_dropChances = new int[5];

    public bool IsTimerEnded { get { return AppTimer.AppTime >= EndTimerUnixTime; } }

    private int EndTimerUnixTime
    {
        get { return Data.GetInt("EndTimer" + name); }
        set { Data.SetInt(value, "EndTimer" + name); }
    }

    /// <summary>
    /// Compares pack names, so any owned key whose pack has the same name counts as bought.
    /// </summary>
    public bool IsAlreadyBought
    {
        get
        {
            foreach (string taskPackKey in SingletonGameObject<User>.Instance.TimersTasks)
                if (Balance.Instance.TaskPackDictionary[taskPackKey].name == name)
                    return true;

            return false;
        }
    }

    public int GetTimeLeft()
    {
        // A stored end more than cooldown seconds away is pulled back to now plus cooldown and
        // saved. An end already past gives 0.
        int result = EndTimerUnixTime - AppTimer.AppTime;

        if (result > cooldown)
        {
            EndTimerUnixTime = AppTimer.AppTime + cooldown;
            result = EndTimerUnixTime - AppTimer.AppTime;
        }
        else if (result < 0)
            result = 0;

        return result;
    }

    public int GetSpeedUpPrice()
    {
        float a = 0, xAt0 = 0, b = 0, xAt1 = 0; int timeLeft = GetTimeLeft();
        if (m_timerVariables == null) m_timerVariables = Balance.Instance.TimerVariablesDictionary;

        // Tiers: 0 when done, 1 for up to a minute, then intervals up to an hour, up to a day, and
        // beyond a day, each using its own four values.
        if (timeLeft == 0) return 0;
        else if (timeLeft > 0 && timeLeft <= 60) return 1;
        else if (timeLeft > 60 && timeLeft <= 3600)
        {
            a = m_timerVariables["Interval_1"][0];
            b = m_timerVariables["Interval_1"][1];
            xAt0 = m_timerVariables["Interval_1"][2];
            xAt1 = m_timerVariables["Interval_1"][3];
        }
        else if (timeLeft > 3600 && timeLeft <= 86400)
        {
            a = m_timerVariables["Interval_2"][0];
            b = m_timerVariables["Interval_2"][1];
            xAt0 = m_timerVariables["Interval_2"][2];
            xAt1 = m_timerVariables["Interval_2"][3];
        }
        else if(timeLeft > 86400)
        {
            a = m_timerVariables["Interval_3"][0];
            b = m_timerVariables["Interval_3"][1];
            xAt0 = m_timerVariables["Interval_3"][2];
            xAt1 = m_timerVariables["Interval_3"][3];
        }

        // This is the line through (xAt0, a) and (xAt1, b), cut toward zero. For example, with a
        // 20, b 5, xAt0 3600 and xAt1 600, a timeLeft of 2100 gives 0.005 × 1500 + 5 = 12.5, so
        // the price is 12.
        float k = (a - b) / (xAt0 - xAt1);
        return (int)(k * (timeLeft - xAt1) + b);
    }
    
    public string GetNameTranslate()
    {
        return Localization.Get(nameKey);
    }

    private int GetRandomTaskLevel()
    {
        m_dropChances[0] = dropChanceTaskLvl_1;
        m_dropChances[1] = dropChanceTaskLvl_2;
        m_dropChances[2] = dropChanceTaskLvl_3;
        m_dropChances[3] = dropChanceTaskLvl_4;
        m_dropChances[4] = dropChanceTaskLvl_5;

        // The chances are stacked into consecutive bands of 1 to 100. For example, with 50, 30,
        // 10, 5 and 5, a roll of 85 falls in the third band (81 to 90) and returns level 3.
        int random = UnityEngine.Random.Range(1, 101);
        int sum = 0;

        for (int i = 0; i < m_dropChances.Length; i++)
        {
            int range = m_dropChances[i] + sum;
            if (random > sum && random <= range)
                return ++i;

            sum += m_dropChances[i];
        }

        // Reached only when the roll exceeds the sum of the five chances.
        return 0;
    }

    /// <summary>
    /// One shared list is returned by every OpenPack call and cleared at the start of the next
    /// call.
    /// </summary>
    private static List<Task> s_cacheTasks = new List<Task>();
    public List<Task> OpenPack()
    {
        s_cacheTasks.Clear();

        // Counts consecutive rolls that repeat a game and task type already in the pack. On the
        // fifteenth repeat, the duplicate is accepted.
        int safe = 0;
        while (s_cacheTasks.Count < tasksCount)
        {
            Task task = GetGeneratedTask();
            if (s_cacheTasks.Any(t => t.gameID == task.gameID && t.taskType == task.taskType))
            {
                ++safe; if (safe < 15) continue;
            }

            s_cacheTasks.Add(task);
            safe = 0;
        }

        return s_cacheTasks;
    }

    private Task GetGeneratedTask()
    {
        int gameId = GetRandomAvaliableGame().id;
        int taskLevel = GetRandomTaskLevel();

        Task plannedTask = TryGetPreRollTask(gameId, taskLevel);
        if (plannedTask == null) plannedTask = GetRandomTask(gameId, taskLevel);

        // The template is cloned so that generated values never touch the shared Balance entry.
        return plannedTask.Clone().GenerateValues();
    }

    private Task GetRandomTask(int gameID, int taskLevel)
    {
        // Only task types 1 to 15 are drawn, and only those available for the game's current
        // features at the rolled level.
        IEnumerable<Task> reqTasks = Balance.Instance.GetTasksListFor(gameID).Where(task => task.IsAvaliableType() && task.taskLevel == taskLevel && task.taskType > 0 && task.taskType <= 15);
        return reqTasks.ToList()[UnityEngine.Random.Range(0, reqTasks.Count())];
    }
    
    private Task TryGetPreRollTask(int gameID, int taskLevel)
    {
        List<Task> reqTasks = Balance.Instance.TasksDictionary["PreRoll"];
        // Takes the first pre-roll task for this game and level that the user has not received
        // yet, and records its id so it is not handed out again.
        Task task = reqTasks.FirstOrDefault(x => x.gameID == gameID && x.IsAvaliableType() && x.taskLevel == taskLevel && !User.PreRollTaskIDs.Contains(x.id));
        if (task != null)
            User.AddPreRollTaskID(task.id);

        return task;
    }

    private Game GetRandomAvaliableGame()
    {
        return User.ActiveGames[UnityEngine.Random.Range(0, User.ActiveGames.Count)];
    }

    public void RestartTimer()
    {
        // Records in Data that a pack timer has been started at least once.
        Data.SetInt(1, "FirstTimerTask");
        EndTimerUnixTime = AppTimer.AppTime + cooldown;
    }

    public void SpeedUpTimer()
    {
        EndTimerUnixTime = AppTimer.AppTime;
    }

    public void Bought()
    {
        EventManager.TimerTaskkWasBoughtEvent.SafeInvoke(this);
        EventManager.SuccessfulIAPEvent.SafeInvoke(commonKey);
    }
}
