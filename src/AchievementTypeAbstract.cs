/// <summary>
/// Base for achievement trackers. It caches the achievement's saved progress, lets subclasses add
/// to it in MakeProgress, persists it through SavedProgress and derives which tier has been
/// reached.
/// </summary>
public abstract class AchievementTypeAbstract
{
    protected int m_gameId;
    protected int m_currentProgress;

    protected System.Action CallBackAction;

    protected Achievement m_achievement;

    public abstract void Subscribe();
    public abstract void Unsubscribe();

    protected abstract void MakeProgress(int progress);

    public void SetAchievement(Achievement achievement)
    {
        m_achievement = achievement;
        m_currentProgress = m_achievement.GetProgress();
    }

    public void SetCallbackAction(System.Action callBack)
    {
        CallBackAction = callBack;
    }

    public int SavedProgress
    {
        get { return m_achievement.GetProgress(); }
        set { m_achievement.SetProgress(value); }
    }

    /// <summary>
    /// Returns the index of the first threshold above saved progress. For example, thresholds 10,
    /// 50 and 100 with progress 50 give 2, and progress 100 gives 3.
    /// </summary>
    public int GetCurrentMadeTaskLevel()
    {
        for (int i = 0; i < m_achievement.achValues.Length; i++)
        {
            if (SavedProgress < m_achievement.achValues[i])
                return i;
        }
        return m_achievement.achValues.Length;
    }

    /// <summary>
    /// Subclasses check this before indexing achValues with the level, which equals
    /// achValues.Length once the last threshold is met.
    /// </summary>
    public bool AchievementIsDone()
    {
        return m_currentProgress >= m_achievement.achValues[m_achievement.achValues.Length - 1];
    }
}
