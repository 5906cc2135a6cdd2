/// <summary>
/// Counts combos of exactly six. Each MakeComboEvent with a value of 6 adds one to progress, and
/// other combo sizes are ignored. Task.IsAvaliableType offers this type only when the game's Combo
/// feature equals 6.
/// </summary>
public class MakeCombo6Xtimes_TaskType : TaskType
{
    public MakeCombo6Xtimes_TaskType(Task task) : base(task)
    {
        m_task = task;
    }

    protected override void SubscribeToRightEvent(bool subscribe)
    {
        if (subscribe)
            GameController.MakeComboEvent += OnMake6Combo;
        else
            GameController.MakeComboEvent -= OnMake6Combo;
    }

    private void OnMake6Combo(int gameCombo)
    {
        if (gameCombo == 6)
        {
            ++TaskProgress; MakingTaskProgress(TaskProgress);
        }
    }
}
