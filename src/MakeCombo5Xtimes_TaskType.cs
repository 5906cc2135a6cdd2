/// <summary>
/// Counts combos of exactly five. Each MakeComboEvent with a value of 5 adds one to progress, and
/// other combo sizes are ignored. Task.IsAvaliableType offers this type only when the game's Combo
/// feature equals 5.
/// </summary>
public class MakeCombo5Xtimes_TaskType : TaskType
{
    public MakeCombo5Xtimes_TaskType(Task task) : base(task)
    {
        m_task = task;
    }

    protected override void SubscribeToRightEvent(bool subscribe)
    {
        if (subscribe)
            GameController.MakeComboEvent += OnMake5Combo;
        else
            GameController.MakeComboEvent -= OnMake5Combo;
    }

    private void OnMake5Combo(int gameCombo)
    {
        if (gameCombo == 5)
        {
            ++TaskProgress; MakingTaskProgress(TaskProgress);
        }
    }
}
