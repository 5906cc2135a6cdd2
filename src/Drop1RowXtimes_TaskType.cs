/// <summary>
/// Counts single-row clears. Each Grid.DeleteRowsEvent that reports exactly one deleted row adds
/// one to progress, and clears of any other size are ignored.
/// </summary>
public class Drop1RowXtimes_TaskType : TaskType
{
    public Drop1RowXtimes_TaskType(Task task) : base(task)
    {
        m_task = task;
    }

    protected override void SubscribeToRightEvent(bool subscribe)
    {
        if (subscribe)
            Grid.DeleteRowsEvent += OnDeleted1Row;
        else
            Grid.DeleteRowsEvent -= OnDeleted1Row;
    }

    private void OnDeleted1Row(int deletedRows)
    {
        if (deletedRows == 1)
        {
            ++TaskProgress; MakingTaskProgress(TaskProgress);
        }
    }
}
