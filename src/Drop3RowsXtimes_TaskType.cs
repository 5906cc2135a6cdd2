/// <summary>
/// Counts three-row clears. Each Grid.DeleteRowsEvent that reports exactly three deleted rows adds
/// one to progress, and clears of any other size are ignored.
/// </summary>
public class Drop3RowsXtimes_TaskType : TaskType
{
    public Drop3RowsXtimes_TaskType(Task task) : base(task)
    {
        m_task = task;
    }

    protected override void SubscribeToRightEvent(bool subscribe)
    {
        if (subscribe)
            Grid.DeleteRowsEvent += OnDeleted3Rows;
        else
            Grid.DeleteRowsEvent -= OnDeleted3Rows;
    }

    private void OnDeleted3Rows(int deletedRows)
    {
        if (deletedRows == 3)
        {
            ++TaskProgress; MakingTaskProgress(TaskProgress);
        }
    }
}
