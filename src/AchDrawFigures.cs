/// <summary>
/// Counts player moves on the grid as drawn figures. Each Grid.PlayerMoveEvent adds one whatever
/// its score, rows or combo, and completion is signalled when the saved total meets the current
/// tier.
/// </summary>
public class AchDrawFigures : AchievementTypeAbstract
{
    public override void Subscribe()
    {
        Grid.PlayerMoveEvent += OnPlayerMove;
    }

    public override void Unsubscribe()
    {
        Grid.PlayerMoveEvent -= OnPlayerMove;
    }

    private void OnPlayerMove(int score, int rows, int combo)
    {
        MakeProgress(1);
    }

    protected override void MakeProgress(int drawedFiguresCount)
    {
        if (AchievementIsDone())
            return;

        int taskValue = m_achievement.achValues[GetCurrentMadeTaskLevel()];
        m_currentProgress += drawedFiguresCount;
        SavedProgress = m_currentProgress;

        if (m_currentProgress >= taskValue)
            CallBackAction.SafeInvoke();
    }
}
