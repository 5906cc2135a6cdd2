/// <summary>
/// Counts moves that produce a combo. A Grid.PlayerMoveEvent adds one only when its combo modifier
/// is above 1, and the callback fires when the saved count meets the current tier.
/// </summary>
public class AchMakeCombo : AchievementTypeAbstract
{
    public override void Subscribe()
    {
        Grid.PlayerMoveEvent += OnPlayerMoved;
    }

    public override void Unsubscribe()
    {
        Grid.PlayerMoveEvent -= OnPlayerMoved;
    }

    private void OnPlayerMoved(int score, int dropedRows, int madeComboModifire)
    {
        // A modifier of 0 or 1 adds nothing.
        if (madeComboModifire <= 1)
            return;

        MakeProgress(1);
    }

    protected override void MakeProgress(int madeCombosCount)
    {
        if (AchievementIsDone())
            return;

        int taskValue = m_achievement.achValues[GetCurrentMadeTaskLevel()];
        m_currentProgress += madeCombosCount;
        SavedProgress = m_currentProgress;

        if (m_currentProgress >= taskValue)
            CallBackAction.SafeInvoke();
    }
}
