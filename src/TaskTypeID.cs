/*
 * The kinds of task goal. The balance's Task.taskType holds the number, and TaskType.Create makes
 * the matching task type from it.
 */
public enum TaskTypeID
{
    DropRows,
    CollectScore,
    DropTopRows,
    Drop1RowXtimes,
    Drop2RowsXtimes,
    Drop3RowsXtimes,
    Drop4RowsXtimes,
    Drop5RowsXtimes,
    MakeCombo2Xtimes,
    MakeCombo3Xtimes,
    MakeCombo4Xtimes,
    MakeCombo5Xtimes,
    MakeCombo6Xtimes,
    CleanFiledXtimes
}
