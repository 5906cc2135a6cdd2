/// <summary>
/// Counts combos of exactly two. Each MakeComboEvent with a value of 2 adds one to progress, and
/// other combo sizes are ignored. Task.IsAvaliableType offers this type only when the game's Combo
/// feature equals 2.
/// </summary>
public class MakeCombo2Xtimes_TaskType : TaskType
{
    public MakeCombo2Xtimes_TaskType(Task task) : base(task)
    {
        m_task = task;
    }

    protected override void SubscribeToRightEvent(bool subscribe)
    {
        if (subscribe)
            GameController.MakeComboEvent += OnMake2Combo;
        else
            GameController.MakeComboEvent -= OnMake2Combo;
    }

    private void OnMake2Combo(int gameCombo)
    {
        if (gameCombo == 2)
        {
            ++TaskProgress; MakingTaskProgress(TaskProgress);
        }
    }
}
