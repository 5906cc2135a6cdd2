/// <summary>
/// Counts completed tasks for an achievement. Every EventManager.CompleteTaskEvent adds one to the
/// persisted total, and the completion callback runs once that total meets the active tier's
/// threshold.
/// </summary>
public class AchCompletedTasks : AchievementTypeAbstract
{
    public override void Subscribe()
    {
        EventManager.CompleteTaskEvent += OnTaskComplete;
    }

    public override void Unsubscribe()
    {
        EventManager.CompleteTaskEvent -= OnTaskComplete;
    }

    /// <summary>
    /// Only the count matters here; the completed task itself is not inspected.
    /// </summary>
    private void OnTaskComplete(Task task)
    {
        MakeProgress(1);
    }

    protected override void MakeProgress(int taskCompleteCount)
    {
        if (AchievementIsDone())
            return;

        int taskValue = m_achievement.achValues[GetCurrentMadeTaskLevel()];
        m_currentProgress += taskCompleteCount;
        SavedProgress = m_currentProgress;

        if (m_currentProgress >= taskValue)
            CallBackAction.SafeInvoke();
    }
}
