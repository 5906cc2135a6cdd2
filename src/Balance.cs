/*
 * Singleton that loads the game's balance JSON once. It reads the copy in persistent data if that
 * file exists, otherwise the bundled "BalanceLocalCopy" resource. The data is split into typed
 * dictionaries for tasks, prices, games, levels, packs, features, achievements and timer values.
 * Lookups by game id cast to the GameName enum and use the member name as the key.
 * TryUpdateBalance only writes the file; it does not rebuild the dictionaries already loaded.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using LitJson;
using UnityEngine;

public class Balance : SingletonGameObject<Balance>
{
    /// <summary>
    /// Parsed root of the JSON; each section is serialized back to text and mapped to its own type.
    /// </summary>
    JsonData m_jsonData;

    /// <summary>
    /// Last text returned by GetJsonString, from whichever source it came.
    /// </summary>
    private static string m_jsonString;

    public static string PathToBalance
    {
        get
        {
            return Application.persistentDataPath + "/Balance.json"; 
        }
    }

    public UserStartStats StartStats { get; private set; }
    public Dictionary<string, List<Task>> TasksDictionary { get; private set; }
    public Dictionary<string, GamePrice> GamesPricesDictionary { get; private set; }
    public Dictionary<string, Game> GamesDictionary { get; private set; }
    public Dictionary<string,Game> UnavailableGamesDictionary { get; private set; }
    public Dictionary<string, Level> LevelsDictionary { get; private set; }
    public Dictionary<string,TaskPack> TaskPackDictionary { get; private set; }
    public Dictionary<string,GemsPack> GemsPacksDictionary { get; private set; }
    public Dictionary<string, GoldPack> GoldPacksDictionary { get; private set; }
    public Dictionary<string, Dictionary<string, Feature>> FullFeaturesDictionary { get; private set; }
    public Dictionary<string, List<Achievement>> AchievementsDictionary { get; private set; }
    public Dictionary<string, int[]> TimerVariablesDictionary { get; private set; }

    protected override void InitData()
	{
        base.InitData();

        // Sets the en-US culture on the current thread so that number handling during mapping uses
        // a dot as the decimal separator.
        Thread.CurrentThread.CurrentCulture = new CultureInfo("en-US");

        m_jsonData = JsonMapper.ToObject(GetJsonString());

        StartStats = JsonMapper.ToObject<UserStartStats>(m_jsonData["UserStartStats"].ToJson());
        TasksDictionary = JsonMapper.ToObject<Dictionary<string, List<Task>>>(m_jsonData["Tasks"].ToJson());
        GamesPricesDictionary = JsonMapper.ToObject<Dictionary<string, GamePrice>>(m_jsonData["Prices"].ToJson());
        LevelsDictionary = JsonMapper.ToObject<Dictionary<string, Level>>(m_jsonData["Levels"].ToJson());
        TaskPackDictionary = JsonMapper.ToObject<Dictionary<string, TaskPack>>(m_jsonData["TasksPacks"].ToJson());
        GemsPacksDictionary = JsonMapper.ToObject<Dictionary<string, GemsPack>>(m_jsonData["GemsPacks"].ToJson());
        GoldPacksDictionary = JsonMapper.ToObject<Dictionary<string, GoldPack>>(m_jsonData["GoldPacks"].ToJson());
        FullFeaturesDictionary = JsonMapper.ToObject<Dictionary<string, Dictionary<string, Feature>>>(m_jsonData["Features"].ToJson());
        TimerVariablesDictionary = JsonMapper.ToObject<Dictionary<string, int[]>>(m_jsonData["TimerVariables"].ToJson());
        // The "Games" section is mapped twice and split by id: ids up to 6 go to GamesDictionary
        // and higher ids to UnavailableGamesDictionary. A game with id 7 is therefore never seen
        // by code reading GamesDictionary.
        GamesDictionary = JsonMapper.ToObject<Dictionary<string, Game>>(m_jsonData["Games"].ToJson()).Where(x=>x.Value.id<=6)
                                    .ToDictionary(x=>x.Key, x=>x.Value);
        UnavailableGamesDictionary = JsonMapper.ToObject<Dictionary<string, Game>>(m_jsonData["Games"].ToJson()).Where(x => x.Value.id > 6)
                                    .ToDictionary(x => x.Key, x => x.Value);
        AchievementsDictionary = JsonMapper.ToObject<Dictionary<string, List<Achievement>>>(m_jsonData["Achievements"].ToJson());
	}

    private static string GetJsonString()
    {
        // A file written by TryUpdateBalance takes priority over the bundled copy.
        if(File.Exists(PathToBalance))
        {
            m_jsonString = File.ReadAllText(PathToBalance, Encoding.UTF8);
        }
        else
        {
            m_jsonString = Resources.Load<TextAsset>("BalanceLocalCopy").text;
        }

        return m_jsonString;
    }

    public Dictionary<string, Feature> GetFeaturesDictionaryFor(string gameName)
    {
        // Returns null, not an exception, for a game that has no feature section.
        return FullFeaturesDictionary.ContainsKey(gameName) ? FullFeaturesDictionary[gameName] : null;
    }
    public Dictionary<string, Feature> GetFeaturesDictionaryFor(int gameID)
    {
        // The int is cast to GameName and the member name becomes the key, so game ids must match
        // the enum values.
        return GetFeaturesDictionaryFor(((GameName)gameID).ToString());
    }

    public Feature GetFeature(int gameID, int featureId)
    {
        // Games outside GamesDictionary, such as those with an id above 6, return null before any
        // features are searched.
        if (GamesDictionary.ContainsKey(((GameName)gameID).ToString()) == false)
            return null;
        
        // Linear scan by feature id that returns the first match.
        foreach (var feature in GetFeaturesDictionaryFor(((GameName)gameID).ToString()).Values)
        {
            if (feature.id == featureId)
            {
                return feature;
            }
        }
        return null;
    }

    public List<Task> GetTasksListFor(string gameName)
    {
        // Unlike the feature lookup, an unknown name throws KeyNotFoundException.
        return TasksDictionary[gameName];
    }
    public List<Task> GetTasksListFor(int gameId)
    {
        return GetTasksListFor(((GameName)gameId).ToString());
    }

    public Level GetLevelFor(int lvl)
    {
        // Keys are expected in the form "Level_N". A level beyond the table falls back to "Level_"
        // + count; for example, asking for 40 with 30 entries returns Level_30, which relies on
        // levels being numbered 1 to count.
        return LevelsDictionary.ContainsKey("Level_" + lvl) ? 
            LevelsDictionary["Level_" + lvl] : LevelsDictionary["Level_" + LevelsDictionary.Count];
    }

    public GamePrice GetGamePricesFor(int gameNumber)
    {
        // Key is "Game_N"; an unknown number throws.
        return GamesPricesDictionary["Game_" + gameNumber];
    }

    public static double GetCurrVersion()
    {
        // Reads the version from whichever source GetJsonString selects, parsing the whole JSON
        // again.
        return GetVersionFromJson(GetJsonString()); 
    }

    public static double GetVersionFromJson(string json)
    {
        // "Version" is stored as a string and parsed as an en-US double; "1.25" gives 1.25.
        return double.Parse((string)JsonMapper.ToObject(json)["Version"], 
                           new CultureInfo("en-US"));
    }

    public static void TryUpdateBalance(string json)
    {
        // Equal versions also overwrite, so a payload with the same version replaces the stored
        // file; an older version is ignored.
        if (GetVersionFromJson(json) >= GetCurrVersion())
        {
            File.WriteAllText(PathToBalance, json);
        }
    }

}
