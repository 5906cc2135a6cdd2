/*
 * Holds balance data for one level. It looks up the level's award task pack by name in Balance,
 * logging and returning null when the pack is missing. It also collects the games whose required
 * level equals this level.
 */
using System.Collections.Generic;
using UnityEngine;

public class Level
{
    #region Public properites
    public int levelValue { get; private set; }
    public int expRequired { get; private set; }
    public int maxGames { get; private set; }
    public string awardPackName { get; private set; }
    #endregion

    #region Public funcitons
    public TaskPack GetAwardTasksPack()
    {
        // ContainsKey is checked first, so an unknown awardPackName gives null instead of
        // throwing.
        if (SingletonGameObject<Balance>.Instance.TaskPackDictionary.ContainsKey(awardPackName))
        {
            return SingletonGameObject<Balance>.Instance.TaskPackDictionary[awardPackName];
        }
        else
        {
            Debug.Log("Error! Level " + levelValue + " doesn't have Pack: " + awardPackName);
            return null;
        }
    }

    public List<Game> GetNewGamesOnLevel()
    {
        List<Game> result = new List<Game>();

        // Only games with exactly this level as their requirement are returned, so games unlocked
        // at earlier levels are left out. The list is empty when there are none.
        foreach (var v in SingletonGameObject<Balance>.Instance.GamesDictionary.Values)
        {
            if (v.lvlReq == levelValue)
            {
                result.Add(v);
            }
        }

        return result;
    }
    #endregion
}
