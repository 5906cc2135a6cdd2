/// <summary>
/// Tracks points scored. Progress grows by the change in score since the previous ChangeScoreEvent,
/// so it follows the running score one step at a time.
/// </summary>
public class CollectScore_TaskType : TaskType
{
    private int m_previousScore;

    public CollectScore_TaskType(Task task) : base(task)
    {
        m_task = task;
    }

    protected override void SubscribeToRightEvent(bool subscribe)
    {
        if (subscribe)
            EventManager.ChangeScoreEvent += OnkChangeScore;
        else
            EventManager.ChangeScoreEvent -= OnkChangeScore;
    }

    private void OnkChangeScore(int score)
    {
        // For example, scores of 100 and then 250 add 100 and then 150.
        TaskProgress += score - m_previousScore;
        MakingTaskProgress(TaskProgress);
        m_previousScore = score;
    }

    public override void StartExecution()
    {
        // Reset so that the first score of a new run counts in full.
        m_previousScore = 0;
        base.StartExecution();
    }
}
