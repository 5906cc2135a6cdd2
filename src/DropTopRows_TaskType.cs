/// <summary>
/// Counts clears of the top row. Each Grid.DeleteTopRowEvent adds one to the task's progress and
/// reports it through MakingTaskProgress.
/// </summary>
public class DropTopRows_TaskType : TaskType
{
    public DropTopRows_TaskType(Task task) : base(task)
    {
        m_task = task;
    }

    protected override void SubscribeToRightEvent(bool subscribe)
    {
        if (subscribe)
            Grid.DeleteTopRowEvent += OnDeleteTopRow;
        else
            Grid.DeleteTopRowEvent -= OnDeleteTopRow;
    }

    private void OnDeleteTopRow()
    {
        ++TaskProgress; MakingTaskProgress(TaskProgress);
    }
}
