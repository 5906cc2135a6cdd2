/// <summary>
/// Counts every deleted row. Each Grid.DeleteRowsEvent adds its row count to progress, so clearing
/// three rows at once adds three.
/// </summary>
public class DropRows_TaskType : TaskType
{
    public DropRows_TaskType(Task task) : base(task)
    {
        m_task = task;
    }

    protected override void SubscribeToRightEvent(bool subscribe)
    {
        if (subscribe)
            Grid.DeleteRowsEvent += OnDeletedRows;
        else
            Grid.DeleteRowsEvent -= OnDeletedRows;
    }

    private void OnDeletedRows(int deletedRows)
    {
        TaskProgress += deletedRows; MakingTaskProgress(TaskProgress);
    }
}
