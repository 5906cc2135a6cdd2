/// <summary>
/// Counts cleared fields for an achievement. Each Grid.CleanFieldEvent adds one to the saved total,
/// and the completion callback fires when the total reaches the threshold of the current tier.
/// </summary>
public class AchCleanField : AchievementTypeAbstract
{
    public override void Subscribe()
    {
        Grid.CleanFieldEvent += OnCleanField;
    }

    public override void Unsubscribe()
    {
        Grid.CleanFieldEvent -= OnCleanField;
    }

    private void OnCleanField()
    {
        MakeProgress(1);
    }

    protected override void MakeProgress(int cleanedFieldsCount)
    {
        if (AchievementIsDone())
            return;

        // The tier is read from the saved total before the addition, so taskValue is the threshold
        // still being worked toward.
        int taskValue = m_achievement.achValues[GetCurrentMadeTaskLevel()];
        m_currentProgress += cleanedFieldsCount;
        SavedProgress = m_currentProgress;

        if (m_currentProgress >= taskValue)
            CallBackAction.SafeInvoke();
    }
}
