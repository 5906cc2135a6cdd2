/// <summary>
/// Counts top-row deletions. Each Grid.DeleteTopRowEvent adds one to the persisted achievement
/// total, and the callback fires when that total reaches the tier threshold.
/// </summary>
public class AchDropTopRows : AchievementTypeAbstract
{
    public override void Subscribe()
    {
        Grid.DeleteTopRowEvent += OnDropTopRows;
    }

    public override void Unsubscribe()
    {
        Grid.DeleteTopRowEvent -= OnDropTopRows;
    }

    private void OnDropTopRows()
    {
        MakeProgress(1);
    }

    protected override void MakeProgress(int dropedTopRowsCount)
    {
        // Once the last threshold is met, any further events are ignored.
        if (AchievementIsDone())
            return;

        int taskValue = m_achievement.achValues[GetCurrentMadeTaskLevel()];
        m_currentProgress += dropedTopRowsCount;
        SavedProgress = m_currentProgress;
       
        if (m_currentProgress >= taskValue)
            CallBackAction.SafeInvoke();
    }
}
