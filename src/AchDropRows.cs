/// <summary>
/// Adds the row count carried by Grid.DeleteRowsEvent to the saved achievement total, and signals
/// completion when that total meets the current tier's threshold. The event is subscribed straight
/// to MakeProgress.
/// </summary>
public class AchDropRows : AchievementTypeAbstract
{
    public override void Subscribe()
    {
        Grid.DeleteRowsEvent += MakeProgress;
    }

    public override void Unsubscribe()
    {
        Grid.DeleteRowsEvent -= MakeProgress;
    }

    protected override void MakeProgress(int dropedRowsCount)
    {
        if (AchievementIsDone())
            return;

        int taskValue = m_achievement.achValues[GetCurrentMadeTaskLevel()];
        m_currentProgress += dropedRowsCount;
        SavedProgress = m_currentProgress;

        if (m_currentProgress >= taskValue)
            CallBackAction.SafeInvoke();
    }
}
