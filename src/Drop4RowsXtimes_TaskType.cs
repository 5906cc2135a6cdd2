/// <summary>
/// Counts four-row clears. Each Grid.DeleteRowsEvent that reports exactly four deleted rows adds
/// one to progress, and clears of any other size are ignored.
/// </summary>
public class Drop4RowsXtimes_TaskType : TaskType
{
    public Drop4RowsXtimes_TaskType(Task task) : base(task)
    {
        m_task = task;
    }

    protected override void SubscribeToRightEvent(bool subscribe)
    {
        if (subscribe)
            Grid.DeleteRowsEvent += OnDeleted4Rows;
        else
            Grid.DeleteRowsEvent -= OnDeleted4Rows;
    }

    private void OnDeleted4Rows(int deletedRows)
    {
        if (deletedRows == 4)
        {
            ++TaskProgress; MakingTaskProgress(TaskProgress);
        }
    }
}
