/*
 * Holds one task. A template row from Balance carries value and award ranges, and Clone followed
 * by GenerateValues turns it into a concrete task by rolling its target, gold and XP, and possibly
 * making it a timer or total task. Progress is kept in memory for ordinary tasks but in Data for
 * total tasks, so total tasks accumulate across games. A TaskType built for the task listens to
 * game events between StartExecution and StopExecution, and Complete raises the completion event.
 */
using System;
using System.Linq;
using UnityEngine;

public class Task
{
    private string m_taskName;
    private TaskType m_type;
    private int m_progress;

    public int id { get; private set; }
    public string nameKey { get; private set; }
    public int taskLevel { get; private set; }
    public int taskType { get; private set; }
    public int gameID { get; private set; }
    public int featureID { get; private set; }
    public int xMin { get; private set; }
    public int xMax { get; private set; }
    public int awardMin { get; private set; }
    public int awardMax { get; private set; }
    public int xpMin { get; private set; }
    public int xpMax { get; private set; }
    public int timer { get; private set; }
    public int timerChance { get; private set; }
    public double timerRate { get; private set; }
    public double totalRate { get; private set; }
    public int totalChance { get; private set; }
    public int TaskValue { get; protected set; }
    public int AwardGold { get; protected set; }
    public int AwardXP { get; protected set; }
    public bool IsTotal { get; private set; }
    public bool IsTimer { get; private set; }
    public bool IsComplete { get { return GetTaskType().IsComplete; } }

    public int GetProgress()
    {
        // Total tasks read their saved counter; all other tasks use the in-memory field.
        return IsTotal ? Data.GetInt(GetDataKey()) : m_progress;
    }
    
    public void SetProgress(int value)
    {
        if (IsTotal) Data.SetInt(value, GetDataKey());
        else m_progress = value;
    }

    /// <summary>
    /// The key is built from the rolled values, so it is fixed only after GenerateValues. Changing
    /// TaskValue or an award afterwards points at different saved progress.
    /// </summary>
    private string GetDataKey()
    {
        return "T:" + id + gameID + taskType + TaskValue + AwardGold + AwardXP;
    }

    public TaskType GetTaskType()
    {
        if (m_type == null)
            m_type = TaskType.Create(taskType, this);

        return m_type;
    }

    public Task Clone()
    {
        // A shallow copy: the clone starts out sharing the template's m_type, which GenerateValues
        // replaces.
        return (Task)MemberwiseClone();
    }

    public Task GenerateValues()
    {
        // The int overload of Random.Range excludes its upper bound, hence the +1. rangeQuality is
        // the number of values the target can take, forced to at least 1.
        TaskValue = UnityEngine.Random.Range(xMin, xMax + 1);
        float rangeQuality = (xMax - xMin + 1);
        if (rangeQuality <= 0) rangeQuality = 1;

        // For example, with xMin 10, xMax 19, awardMin 100, awardMax 200 and a TaskValue of 13,
        // the step is 10, so gold is rolled between 130 and 140.
        AwardGold = CalculateAwardGold(rangeQuality);
        AwardXP = CalculateAwardXP(rangeQuality);

        // Bonus-game tasks skip the user modifiers and the timer/total roll, and keep their
        // configured timer.
        if (!IsIBonusGameTask())
        {
            AwardGold += Mathf.RoundToInt(AwardGold * User.AwardModifare);
            AwardXP += Mathf.RoundToInt(AwardXP * User.AwardModifare);
            TaskValue += Mathf.RoundToInt(TaskValue * User.TaskValueModifare);

            // One roll from 1 to 100 picks the kind: up to timerChance gives a timer task, up to
            // timerChance plus totalChance gives a total task, and anything higher gives a plain
            // task with no timer.
            int random = UnityEngine.Random.Range(1, 101);
            if (random <= timerChance)
                SetAsTimerTask();
            else if (random <= timerChance + totalChance)
                SetAsTotalTask();
            else
                timer = 0;
        }

        // Rebuilt so that the TaskType refers to this clone rather than the template.
        m_type = TaskType.Create(taskType, this);
        return this;
    }

    private int CalculateAwardGold(float rangeQuality)
    {
        // The award range is split into one step per possible target, so a higher TaskValue maps
        // to a higher award band of width step.
        float step = (awardMax - awardMin) / rangeQuality;

        int min = Mathf.RoundToInt(awardMin + step * (TaskValue - xMin));
        int max = Mathf.RoundToInt(min + step);

        return UnityEngine.Random.Range(min, max + 1);
    }

    private int CalculateAwardXP(float rangeQuality)
    {
        float step = (xpMax - xpMin) / rangeQuality;

        int min = Mathf.RoundToInt(xpMin + step * (TaskValue - xMin));
        int max = Mathf.RoundToInt(min + step);

        return UnityEngine.Random.Range(min, max + 1);
    }

    private void SetAsTimerTask()
    {
        IsTimer = true;
        // Timer tasks lower the target, for example 20 with a timerRate of 0.25 becomes 15. The
        // timer field keeps its configured value.
        TaskValue -= Mathf.RoundToInt(TaskValue * (float)timerRate);
    }

    private void SetAsTotalTask()
    {
        IsTotal = true;
        TaskValue += Mathf.RoundToInt(TaskValue * (float)totalRate);
        timer = 0;

        // The raised target is rounded up to a tidy multiple: 5 up to 50, 10 up to 200, 50 up to
        // 500, and 100 above that. For example, 43 becomes 45 and 137 becomes 140. Targets of 10
        // or less stay unchanged.
        if (TaskValue > 10 && TaskValue <= 50) TaskValue = (int)(Math.Ceiling(TaskValue * 0.2) * 5);
        else if (TaskValue > 50 && TaskValue <= 200) TaskValue = (int)(Math.Ceiling(TaskValue * 0.1f) * 10);
        else if (TaskValue > 200 && TaskValue <= 500) TaskValue = (int)(Math.Ceiling(TaskValue * 0.02) * 50);
        else if (TaskValue > 500) TaskValue = (int)(Math.Ceiling(TaskValue * 0.01f) * 100);
    }

    public string GetNameTranslate()
    {
        m_taskName = Localization.GetRightTranslateWithFormat(nameKey, TaskValue);

        // A timer label takes precedence, and the total label is used only when there is no timer.
        if (timer > 0)
            m_taskName += " " + Localization.GetWithFormat("task_lbl_type_timer", timer);
        else if (IsTotal)
            m_taskName += " " + Localization.Get("task_lbl_type_total");

        return m_taskName;
    }

    public string GetHelpDescription()
    {
        return Localization.Get("task_help_type_" + taskType);
    }

    public bool IsAvaliableType()
    {
        // Only tasks tied to a feature are filtered. Combo tasks must match the game's current
        // Combo value, and if that feature is missing, every task is allowed.
        if (featureID == 0) return true;

        Feature feature;
        Balance.Instance.GetFeaturesDictionaryFor(gameID).TryGetValue("Combo", out feature);
        if (feature == null) return true;

        if (GetTaskType() is MakeCombo2Xtimes_TaskType) return feature.CurrentValue == 2;
        if (GetTaskType() is MakeCombo3Xtimes_TaskType) return feature.CurrentValue == 3;
        if (GetTaskType() is MakeCombo4Xtimes_TaskType) return feature.CurrentValue == 4;
        if (GetTaskType() is MakeCombo5Xtimes_TaskType) return feature.CurrentValue == 5;
        if (GetTaskType() is MakeCombo6Xtimes_TaskType) return feature.CurrentValue == 6;

        return true;
    }
    
    public bool IsIBonusGameTask()
    {
        // A task counts as a bonus-game task when its id appears in Balance's "GameTask" list.
        return Balance.Instance.TasksDictionary["GameTask"].Any(x => x.id == id);
    }

    public void StartExecution()
    {
        // Ordinary tasks restart from zero in each game, while total tasks keep their saved
        // progress.
        if (!IsTotal) SetProgress(0);
        GetTaskType().StartExecution();
    }

    public void StopExecution()
    {
        GetTaskType().StopExecution();
    }

    public void Complete()
    {
        Data.SetBool(true, "FirstTaskComplete");
        EventManager.CompleteTaskEvent.SafeInvoke(this);
    }
}
