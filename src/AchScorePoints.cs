/// <summary>
/// Accumulates score gained over time. Each reported score adds its difference from the previous
/// one to the progress, instead of the raw score.
/// </summary>
public class AchScorePoints : AchievementTypeAbstract
{
    private int m_previousGameScore;

    public override void Subscribe()
    {
        // The baseline restarts at 0 each time the tracker subscribes.
        m_previousGameScore = 0;
        EventManager.ChangeScoreEvent += MakeProgress;
    }

    public override void Unsubscribe()
    {
        EventManager.ChangeScoreEvent -= MakeProgress;
    }

    protected override void MakeProgress(int newScore)
    {
        if (AchievementIsDone())
            return;

        int taskValue = m_achievement.achValues[GetCurrentMadeTaskLevel()];
        // Example: a previous score of 120 and a new score of 200 add 80 to the progress.
        m_currentProgress += newScore - m_previousGameScore;
        m_previousGameScore = newScore;
        SavedProgress = m_currentProgress;

        if (m_currentProgress >= taskValue)
            CallBackAction.SafeInvoke();
    }
}
