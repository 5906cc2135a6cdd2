/*
 * Singleton holding the player profile: currency, experience, level, active games, tasks, timer
 * tasks, purchased features, records and pre-roll task ids. List fields are loaded from the Data
 * store in InitData and written back whole after each change. Gold, Gems, Experience and the other
 * scalar properties read and write Data on every access. Handlers are attached in OnEnable and
 * removed in OnDisable, and the mutating methods raise EventManager events after saving. InitData
 * must run before list members are used.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public class User : SingletonGameObject<User>
{
    /// <summary>
    /// Null until InitData; after AddTasks it is kept sorted by game id, then task level.
    /// </summary>
    List<Task> m_activeTasks;
    List<Game> m_activeGames;
    List<String> m_timerTasks;
    List<Feature> m_purchasedFeatures;
    /// <summary>
    /// Rebuilt in InitData with one fresh Record per GameName and never loaded from Data.
    /// </summary>
    List<Record> m_records = new List<Record>();
    List<int> m_preRollTaskIDs;

    /// <summary>
    /// Cache filled lazily by ID.
    /// </summary>
    string m_userID = String.Empty;
    bool m_isPayer;

    /// <summary>
    /// Store keys
    /// </summary>
    public const string TasksKey = "Tasks"; //store tasks
    public const string GamesKey = "Games"; //store games
    public const string TimerTasksKey = "TimerTasks"; //store timerTasks
    public const string LevelKey = "UserLevel"; //store current level
    public const string GoldKey = "Gold"; //store gold
    public const string GemsKey = "Gems"; //store gems
    public const string ExpKey = "Exp"; //store exp

    public const string UserIDKey = "UserID"; //user id key
    public const string UserNameKey = "UserName";//user name key
    public const string FeaturesKey = "Features";//features key
    public const string SlotsKey = "Slots";//slots key

    public const string ProfileVerKey = "ProfileVersion";//version key
    public const string PreRollTasksKey = "PreRoll";
    /// <summary>
    /// Properties
    /// </summary>
    public Level CurrentLevel
    {
        get;
        private set;
    }
    /// <summary>
    /// Looks up levelValue + 1 on each access; PreviousLevel looks up levelValue - 1.
    /// </summary>
    public Level NextLevel
    {
        get
        {
            return Balance.Instance.GetLevelFor(CurrentLevel.levelValue + 1);

        }
    }
    public Level PreviousLevel
    {
        get
        {
            return Balance.Instance.GetLevelFor(CurrentLevel.levelValue - 1);
        }
    }

    /// <summary>
    /// User's tasks
    /// </summary>
    public List<Task> ActiveTasks
    {
        get
        {
            return m_activeTasks;
        }
    }

    /// <summary>
    /// User's games
    /// </summary>
    public  static List<Game> ActiveGames
    {
        get
        {
            return Instance.m_activeGames;
        }
    }

    public List<string> TimersTasks
    {
        get
        {
            return m_timerTasks;
        }
    }

    /// <summary>
    /// Returns list of purchased features.
    /// </summary>
    public List<Feature> PurchasedFeratures
    {
        get
        {
            return m_purchasedFeatures;
        }
    }

    /// <summary>
    /// Returns user's records for all games.
    /// </summary>
    public List<Record> UserRecords
    {
        get
        {
            return m_records;
        }
    }

    /// <summary>
    /// Returns awards bonus depending on level.
    /// </summary>
    public static float AwardModifare
    {
        get
        {
            // The percent from start stats is scaled linearly by level; for example, awardModifare
            // 5 gives 0.05, which is 0.15 at level 3 and 0 at level 0.
            return Balance.Instance.StartStats.AwardModifare * Instance.CurrentLevel.levelValue;
        }
    }
    /// <summary>
    /// Returns task value modifare depending on level.
    /// </summary>
    public static float TaskValueModifare
    {
        get
        {
            return Balance.Instance.StartStats.TaskValueModifare * Instance.CurrentLevel.levelValue;
        }
    }

    void OnEnable()
    {
        // Every subscription here has a matching removal in OnDisable, so a disabled user stops
        // reacting to task, feature and purchase events.
        EventManager.CompleteTaskEvent += OnTaskComplete;
        EventManager.NewFeatureHasBeenOpenedEvent += OnOpenFeature;
        EventManager.GemsPackWasBoughtEvent += OnGemsPackWasBought;
        EventManager.TimerTaskkWasBoughtEvent += OnTimerTaskWasBought;
        EventManager.SuccessfulIAPEvent += OnSuccsesfullAIP;
    }
    void OnDisable()
    {
        EventManager.CompleteTaskEvent -= OnTaskComplete;
        EventManager.NewFeatureHasBeenOpenedEvent -= OnOpenFeature;
        EventManager.GemsPackWasBoughtEvent -= OnGemsPackWasBought;
        EventManager.TimerTaskkWasBoughtEvent -= OnTimerTaskWasBought;
        EventManager.SuccessfulIAPEvent -= OnSuccsesfullAIP;
    }

    /// <summary>
    /// Init user.
    /// </summary>
    protected override void InitData()
    {
        base.InitData();

        // The base data is set up first, and ProfileEventsMonitor is forced to exist before any
        // profile values are read.
        SingletonGameObject<ProfileEventsMonitor>.ForcedInit();

        m_isPayer = Data.GetBool("isPayer");
        CurrentLevel = Balance.Instance.GetLevelFor(Data.GetInt(User.LevelKey));

        // Games must load before tasks, because InitActiveTasks builds default tasks from
        // ActiveGames.
        InitActiveGames();
        InitActiveTasks();
        InitTimerTasks();

        m_preRollTaskIDs = Data.GetObjectOrNew<List<int>>(PreRollTasksKey);

        m_purchasedFeatures = Data.GetObjectOrNew<List<Feature>>(User.FeaturesKey);

        // Clearing first keeps a second InitData, such as the one after RestoreProfile, from
        // doubling the records.
        m_records.Clear();
        foreach (GameName gameName in Enum.GetValues(typeof(GameName)))
        {
            m_records.Add(new Record((int)gameName));
        }
    }

    #region LocalProfile

    public int ProfileVersion
    {
        get
        {
            return Data.GetInt(ProfileVerKey);
        }

        set
        {
            Data.SetInt(value, ProfileVerKey);
        }
    }

    public static bool IsPayer
    {
        get
        {
            return Instance.m_isPayer;
        }

        set
        {
            Data.SetBool(value, "isPayer");
            Instance.m_isPayer = value;
        }
    }

    public static string ID
    {
        get
        {
            // Resolution order is the cached value, then the stored id, then the device
            // identifier, then a new GUID. Only a freshly chosen id is written back to Data, so it
            // stays the same on later runs.
            if (String.IsNullOrEmpty(Instance.m_userID))
            {
                Instance.m_userID = Data.GetString(User.UserIDKey);
                if (String.IsNullOrEmpty(Instance.m_userID))
                {
                    Instance.m_userID = SystemInfo.deviceUniqueIdentifier;
                    if (String.IsNullOrEmpty(Instance.m_userID))
                    {
                        Instance.m_userID = Guid.NewGuid().ToString();
                    }

                    Data.SetString(Instance.m_userID, User.UserIDKey);
                }
            }

            return Instance.m_userID;
        }
    }

    public static string UserName
    {
        get
        {
            return Data.GetString(User.UserNameKey);
        }

        set
        {
            // Setting a name also increments ChangeNameCount and raises the name-changed event
            // with the new value.
            Data.SetString(value, User.UserNameKey);
            ChangeNameCount++;
            EventManager.UserNameHasBeenChangedEvent.SafeInvoke(value);
        }
    }

    /// <summary>
    /// Gets or sets the purchased slots count.
    /// </summary>
    /// <value>
    /// The purchased slots count.
    /// </value>
    public int PurchasedSlotsCount
    {
        get
        {
            // The first read with no stored value saves the current active game count; for
            // example, 2 games store and return 2.
            if (!Data.ContainsKey(User.SlotsKey))
            {
                PurchasedSlotsCount = ActiveGames.Count;
            }
            return Data.GetInt(User.SlotsKey);
        }

        set
        {
            Data.SetInt(value, User.SlotsKey);
        }
    }

    public static int Gold
    {
        get
        {
            // A missing key is seeded with the starting gold. The value is stored as an encoded
            // string through EncodeFrom and DecodeToInt.
            if (!Data.ContainsKey(User.GoldKey))
            {
                Gold = Balance.Instance.StartStats.startGold;
            }
            return Data.GetString(User.GoldKey).DecodeToInt();
        }

        private set
        {
            // Negative values are saved as 0.
            int valueToSave = value < 0 ? 0 : value;
            Data.SetString(valueToSave.EncodeFrom(), User.GoldKey);
        }
    }
    public static int Gems
    {
        get
        {
            if (!Data.ContainsKey(User.GemsKey))
            {
                Gems = Balance.Instance.StartStats.startGems;
            }
            return Data.GetString(User.GemsKey).DecodeToInt();
        }

        private set
        {
            // Values of zero or less save as 0, which has the same effect as Gold's clamp.
            int valueToSave = value <= 0 ? 0 : value;
            Data.SetString(valueToSave.EncodeFrom(), User.GemsKey);
        }
    }
    public static int Experience
    {
        get
        {
            // Unlike Gold and Gems, Experience is not seeded with a starting value.
            return Data.GetString(User.ExpKey).DecodeToInt();
        }

        private set
        {
            Data.SetString((value <= 0 ? 0 : value).EncodeFrom(), User.ExpKey);
        }
    }
    public static int ChangeNameCount
    {
        get
        {
            return Data.GetInt("ChangeName");
        }

        private set
        {
            Data.SetInt(value, "ChangeName");
        }
    }

    public static IList<int> PreRollTaskIDs
    {
        get
        {
            // Returns a read-only view, creating the list if needed; additions go through
            // AddPreRollTaskID.
            if (Instance.m_preRollTaskIDs == null)
            {
                Instance.m_preRollTaskIDs = new List<int>();
            }
            return Instance.m_preRollTaskIDs.AsReadOnly();
        }
    }

    #endregion

    public static bool CanShowInterstitial
    {
        get
        {
            // True only for non-payers whose level is at least the interstitial level requirement.
            return !IsPayer && Instance.CurrentLevel.levelValue >= Balance.Instance.StartStats.interstitialLvlReq;
        }
    }

    #region Manage Tasks
    public void AddTasks(List<Task> tasks)
    {
        // A batch containing any null entry is dropped whole, with no save and no event.
        if (tasks.Contains(null))
        {
            return;
        }
        m_activeTasks.AddRange(tasks);
        // OrderBy and ToList create a new list, so a reference taken earlier from ActiveTasks
        // keeps the old contents.
        m_activeTasks = m_activeTasks.OrderBy(_task => _task.gameID).ThenBy(_task => _task.taskLevel).ToList();
        Data.SetObject(m_activeTasks, User.TasksKey);

        EventManager.NewTasksHadBeenAddedEvent.SafeInvoke(tasks);
    }

    public void RemoveTask(Task task)
    {
        // Removes the first equal entry. If the task is absent, the list is still saved and the
        // event still fires.
        m_activeTasks.Remove(task);
        Data.SetObject(m_activeTasks, User.TasksKey);

        EventManager.TaskHasBeenRemovedEvent.SafeInvoke(task);
    }
    #endregion

    #region Manage Money
    public void ChangeGold(int gold)
    {
        // A zero change returns early, so no event fires.
        if (gold == 0)
        {
            return;
        }

        // The setter clamps at 0, but the event carries the requested delta; for example, 30 gold
        // with ChangeGold(-50) stores 0 and reports -50.
        User.Gold += gold;

        EventManager.GoldHadBeenChangedOnEvent.SafeInvoke(gold);
    }
    public void ChangeGems(int gems)
    {
        if (gems == 0)
        {
            return;
        }

        User.Gems += gems;

        EventManager.GemsHadBeenChangedOnEvent.SafeInvoke(gems);
    }
    public void ChangeExperience(int experience)
    {
        if (experience == 0)
        {
            return;
        }

        User.Experience += experience;

        EventManager.ExpHadBeenChangedOnEvent.SafeInvoke(experience);
    }
    #endregion

    public void AddGame(Game game)
    {
        m_activeGames.Add(game);
        Data.SetObject(m_activeGames, User.GamesKey);

        EventManager.GameHasBeenAddedEvent.SafeInvoke(game);
    }

    public void AddTimerTask(string taskKey)
    {
        m_timerTasks.Add(taskKey);
        Data.SetObject(m_timerTasks, TimerTasksKey);

        EventManager.NewTimerTaskHasBeenAddedEvent.SafeInvoke(taskKey);
    }

    void OnTaskComplete(Task task)
    {
        // The order is: award gold, remove the task, then report the earning with the reason
        // "taskCompleted".
        ChangeGold(task.AwardGold);

        RemoveTask(task);

        EventManager.CoinsEarningEvent.SafeInvoke("taskCompleted", task.AwardGold);
    }

    void OnOpenFeature(Feature openedFeautre)
    {

        // No duplicate check is made, so a feature opened twice appears twice.
        m_purchasedFeatures.Add(openedFeautre);
        Data.SetObject(m_purchasedFeatures, User.FeaturesKey);

    }

    /// <summary>
    /// Check user has game or not.
    /// </summary>
    /// <param name="gameID"></param>
    /// <returns></returns>
    public bool HasGame(int gameID)
    {
        // Linear scan comparing each game's id.
        for (int i = 0; i < ActiveGames.Count; i++)
        {
            if (ActiveGames[i].id == gameID)
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Get record by game id.
    /// </summary>
    /// <param name="gameID"></param>
    /// <returns></returns>
    public Record GetRecordByGameId(int gameID)
    {
        // Returns null when no record has the id. Records exist only for GameName values cast to
        // int.
        for (int i = 0; i < UserRecords.Count; i++)
        {
            if (UserRecords[i].GameID == gameID)
            {
                return UserRecords[i];
            }
        }

        return null;
    }

    /// <summary>
    /// Raise user's level.
    /// </summary>
    public void LevelUp()
    {
        // Subtracts the next level's requirement before advancing; for example, 120 experience
        // against 100 leaves 20. There is no check that enough experience exists, and a shortfall
        // saves 0.
        Experience -= NextLevel.expRequired;

        CurrentLevel = NextLevel;
        Data.SetInt(CurrentLevel.levelValue, User.LevelKey);

        EventManager.LevelUpEvent.SafeInvoke(CurrentLevel);
    }

    public byte[] GetProfileDataBytes()
    {
        // UTF-8 bytes of the JSON built from a ProfileMap of this user.
        return System.Text.Encoding.UTF8.GetBytes(GetProfileDataString());
    }

    public string GetProfileDataString()
    {
        var map = new ProfileMap(this);
        return LitJson.JsonMapper.ToJson(map);
    }

    public void RestoreProfile(ProfileMap map)
    {
        // The restorer writes the map's values, and InitData then reloads every cached list and
        // field from Data.
        var restorer = new PostProfileContainer.RestoreProfile(map);
        restorer.Restore();
        InitData();
    }

    public static void AddPreRollTaskID(int taskID)
    {
        // The whole list is saved after each addition.
        Instance.m_preRollTaskIDs.Add(taskID);
        Data.SetObject(Instance.m_preRollTaskIDs, PreRollTasksKey);
    }

    #region Shop operations
    void OnGemsPackWasBought(GemsPack pack)
    {
        ChangeGems(pack.addGems);
    }

    void OnTimerTaskWasBought(TaskPack pack)
    {
        // Finds the dictionary key whose value is this pack. First throws
        // InvalidOperationException when no entry matches.
        AddTimerTask(Balance.Instance.TaskPackDictionary.Where(x => x.Value == pack).First().Key);
    }

    void OnSuccsesfullAIP(string itemName)
    {
        // Only the first successful purchase goes through the setter, which persists the flag.
        if (!IsPayer)
        {
            IsPayer = true;
        }
    }
    #endregion
    #region Initialization
    void InitActiveGames()
    {
        // Stored games win; otherwise the default set is every balance game with lvlReq 0, saved
        // at once.
        if (Data.ContainsKey(GamesKey))
        {
            m_activeGames = Data.GetObjectOrNew<List<Game>>(GamesKey);
        }
        else
        {
            m_activeGames = new List<Game>();
            foreach (var _game in Balance.Instance.GamesDictionary.Values)
            {
                if (_game.lvlReq == 0)
                {
                    m_activeGames.Add(_game);
                }
            }
            Data.SetObject(m_activeGames, GamesKey);
        }
    }

    void InitActiveTasks()
    {

        // Stored tasks win; otherwise each active game contributes one bonus task.
        if (Data.ContainsKey(TasksKey))
        {
            m_activeTasks = Data.GetObjectOrNew<List<Task>>(User.TasksKey);
        }
        else
        {
            m_activeTasks = new List<Task>();
            for (int i = 0; i < ActiveGames.Count; i++)
            {
                m_activeTasks.Add(ActiveGames[i].GetBonusTask());
            }
            Data.SetObject(m_activeTasks, User.TasksKey);
        }
    }

    void InitTimerTasks()
    {
        if (Data.ContainsKey(TimerTasksKey))
        {
            m_timerTasks = Data.GetObjectOrNew<List<string>>(TimerTasksKey);
        }
        else
        {
            // With no stored timer tasks, the defaults are the two keys "Wooden" and "Silver",
            // saved at once.
            m_timerTasks = new List<string> { "Wooden",
                                              "Silver"};
            Data.SetObject(m_timerTasks, TimerTasksKey);
        } 
    }
    #endregion
}
