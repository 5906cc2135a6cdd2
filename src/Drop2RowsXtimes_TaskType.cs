/// <summary>
/// Counts two-row clears. Each Grid.DeleteRowsEvent that reports exactly two deleted rows adds one
/// to progress, and clears of any other size are ignored.
/// </summary>
public class Drop2RowsXtimes_TaskType : TaskType
{
    public Drop2RowsXtimes_TaskType(Task task) : base(task)
    {
        m_task = task;
    }

    protected override void SubscribeToRightEvent(bool subscribe)
    {
        if (subscribe)
            Grid.DeleteRowsEvent += OnDeleted2Rows;
        else
            Grid.DeleteRowsEvent -= OnDeleted2Rows;
    }

    private void OnDeleted2Rows(int deletedRows)
    {
        if (deletedRows == 2)
        {
            ++TaskProgress; MakingTaskProgress(TaskProgress);
        }
    }
}
