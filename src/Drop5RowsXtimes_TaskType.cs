/// <summary>
/// Counts five-row clears. Each Grid.DeleteRowsEvent that reports exactly five deleted rows adds
/// one to progress, and clears of any other size are ignored.
/// </summary>
public class Drop5RowsXtimes_TaskType : TaskType
{
    public Drop5RowsXtimes_TaskType(Task task) : base(task)
    {
        m_task = task;
    }

    protected override void SubscribeToRightEvent(bool subscribe)
    {
        if (subscribe)
            Grid.DeleteRowsEvent += OnDeleted5Rows;
        else
            Grid.DeleteRowsEvent -= OnDeleted5Rows;
    }

    private void OnDeleted5Rows(int deletedRows)
    {
        if (deletedRows == 5)
        {
            ++TaskProgress; MakingTaskProgress(TaskProgress);
        }
    }
}
