/// <summary>
/// Treats the best score seen as achievement progress. A score change counts only if it beats the
/// stored value, and it then replaces that value instead of being added to it.
/// </summary>
public class AchMadeRecord : AchievementTypeAbstract
{
    public override void Subscribe()
    {
        EventManager.ChangeScoreEvent += MakeProgress;
    }

    public override void Unsubscribe()
    {
        EventManager.ChangeScoreEvent -= MakeProgress;
    }

    protected override void MakeProgress(int currScore)
    {
        // Example: with 500 stored, a score of 480 is ignored and a score of 620 stores 620.
        if (currScore <= m_currentProgress)
            return;

        if (AchievementIsDone())
            return;

        int taskValue = m_achievement.achValues[GetCurrentMadeTaskLevel()];
        m_currentProgress = currScore;
        SavedProgress = m_currentProgress;

        if (m_currentProgress >= taskValue)
            CallBackAction.SafeInvoke();
    }
}
