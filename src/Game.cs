/*
 * Holds one mini-game's balance values and localization keys. Its helpers look up the game's bonus
 * task in Balance, its achievements, its translated texts and its shop availability. A Record for
 * the game is created on first request and kept.
 */
using System.Linq;
using System.Collections.Generic;

public class Game
{
    private Record m_record;

    public int id { get; private set; }
    public string name { get; private set; }
    public string iconKey { get; private set; }
    public int lvlReq { get; private set; }
    public string helpKey { get; private set; } 
    public string shopDescriptionKey { get; private set; }
    public string nameKey { get; private set; }
    public int drawingScore { get; private set; }
    public int[] rowsScores { get; private set; }
    public int expPerAction { get; private set; }
    public int goldCellPoints { get; private set; }
    public int taskId { get; private set; }

    public Task GetBonusTask()
    {
        var task = SingletonGameObject<Balance>
            .Instance.GetTasksListFor("GameTask")
            .FirstOrDefault(x => x.id == taskId);

        // Returns null when no GameTask has this taskId, otherwise the task after GenerateValues.
        return task != null ? task.GenerateValues() : null;
    }

    public List<Achievement> GetAchievements()
    {
        // The key is the GameName enum name of this id, not the name property.
        return SingletonGameObject<Balance>.Instance.AchievementsDictionary[((GameName)id).ToString()];
    }

    public string GetDescriptionTranslate()
    {
        return Localization.Get(shopDescriptionKey);
    }

    public string GetShortDescriptionTranslate()
    {
        // The key is built from name, so a name of "Xy" looks up "xy_short_desc".
        return Localization.Get((name + "_short_desc").ToLower());
    }

    public string GetNameTranslate()
    {
        return Localization.Get(nameKey);
    }

    public string GetHelpTranslate()
    {
        return Localization.Get(helpKey);
    }

    public bool IsAvaliableInShop()
    {
        // Example: lvlReq 5 and level 5 with the game not owned gives true; owning it gives false
        // at any level.
        return SingletonGameObject<User>.Instance.CurrentLevel.levelValue >= lvlReq && !SingletonGameObject<User>.Instance.HasGame(id);
    }

    public Record GetGameRecord()
    {
        // Cached after the first call, so every caller shares one Record and its flags, such as
        // IsNewRecord.
        if (m_record == null)
            m_record = new Record(id);

        return m_record;
    }
}
