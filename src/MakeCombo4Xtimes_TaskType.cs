/// <summary>
/// Counts combos of exactly four. Each MakeComboEvent with a value of 4 adds one to progress, and
/// other combo sizes are ignored. Task.IsAvaliableType offers this type only when the game's Combo
/// feature equals 4.
/// </summary>
public class MakeCombo4Xtimes_TaskType : TaskType
{
    public MakeCombo4Xtimes_TaskType(Task task) : base(task)
    {
        m_task = task;
    }

    protected override void SubscribeToRightEvent(bool subscribe)
    {
        if (subscribe)
            GameController.MakeComboEvent += OnMake4Combo;
        else
            GameController.MakeComboEvent -= OnMake4Combo;
    }

    private void OnMake4Combo(int gameCombo)
    {
        if (gameCombo == 4)
        {
            ++TaskProgress; MakingTaskProgress(TaskProgress);
        }
    }
}
