/// <summary>
/// Counts combos of exactly three. Each MakeComboEvent with a value of 3 adds one to progress, and
/// other combo sizes are ignored. Task.IsAvaliableType offers this type only when the game's Combo
/// feature equals 3.
/// </summary>
public class MakeCombo3Xtimes_TaskType : TaskType
{
    public MakeCombo3Xtimes_TaskType(Task task) : base(task)
    {
        m_task = task;
    }

    protected override void SubscribeToRightEvent(bool subscribe)
    {
        if (subscribe)
            GameController.MakeComboEvent += OnMake3Combo;
        else
            GameController.MakeComboEvent -= OnMake3Combo;
    }

    private void OnMake3Combo(int gameCombo)
    {
        if (gameCombo == 3)
        {
            ++TaskProgress; MakingTaskProgress(TaskProgress);
        }
    }
}
