/*
 * The kinds of achievement. The balance's Achievement.typeID holds the number.
 */
public enum AchievementType
{
    ScorePoints,
    DropRows,
    DrawFigures,
    CompletedTask,
    DropTopRow,
    CleanField,
    MadeCombo,
    MadeRecord
}
