/// <summary>
/// Counts whole-field clears. Each Grid.CleanFieldEvent adds one to the task's progress and reports
/// the new total through MakingTaskProgress.
/// </summary>
public class CleanFiledXtimes_TaskType : TaskType
{
    public CleanFiledXtimes_TaskType(Task task) : base(task)
    {
        m_task = task;
    }

    protected override void SubscribeToRightEvent(bool subscribe)
    {
        if (subscribe)
            Grid.CleanFieldEvent += OnCleanField;
        else
            Grid.CleanFieldEvent -= OnCleanField;
    }

    private void OnCleanField()
    {
        ++TaskProgress; MakingTaskProgress(TaskProgress);
    }
}
