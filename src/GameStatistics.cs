/*
 * Keeps the running figures of the current game and the lifetime counters. The current game's
 * score, cleared rows and starting record are held only in memory, as strings passed through B64X,
 * and Init resets them at game start. Lifetime counters and per-game data live in Data under
 * string keys. Event handlers keep these up to date: cleared rows add to the row count, and the
 * end of a game updates games played, completed tasks and the records.
 */
using UnityEngine;
public class GameStatistics : SingletonGameObject<GameStatistics>
{
    private int m_currentGameID;

    private string m_currScoreStr;
    private string m_currGameRecordStr;
    private string m_currDeletedRowsCountStr;

    /// <summary>
    /// Each read decodes and each write re-encodes, so "+=" does a full round trip.
    /// </summary>
    public int CurrentDeletedRowsCount {
        get{ return B64X.DecodeToInt( m_currDeletedRowsCountStr ); }
        set{ m_currDeletedRowsCountStr = B64X.EncodeFrom( value ); }
    }
	public int CurrGameRecord {
		get {return B64X.DecodeToInt(m_currGameRecordStr); }
		private set {m_currGameRecordStr = B64X.EncodeFrom(value); }
	}
	public int CurrScore {
        get{ return B64X.DecodeToInt( m_currScoreStr ); }
        set {
            m_currScoreStr = B64X.EncodeFrom(value);
            // Every write, including the reset in Init, raises ChangeScoreEvent with the new value
            // as read back.
            EventManager.ChangeScoreEvent.SafeInvoke(CurrScore);
        }
    }
    public void Init(int gameID)
    {
        m_currentGameID = gameID;

        CurrScore = 0;
        CurrentDeletedRowsCount = 0;

        // Captured at game start; OnGameEnd compares the final score with this value, not with the
        // live user record.
        CurrGameRecord = SingletonGameObject<User>.Instance.GetRecordByGameId(m_currentGameID).RecordValue;
    }

    #region Unity CallBacks
    private void OnEnable()
    {
        Grid.DeleteRowsEvent += OnDeletRows;
        GameController.EndOfGameEvent += OnGameEnd;
        EventManager.NewFeatureHasBeenOpenedEvent += OnOpenFeature;
        EventManager.GameHasBeenAddedEvent += OnNewGameAdded;
    }

    private void OnDisable()
    {
        GameController.EndOfGameEvent -= OnGameEnd;
        EventManager.NewFeatureHasBeenOpenedEvent -= OnOpenFeature;
        EventManager.GameHasBeenAddedEvent -= OnNewGameAdded;
        Grid.DeleteRowsEvent -= OnDeletRows;
    }
    #endregion

    #region Global Statistics
    private void SaveGameData(int gameID, string key, int value)
    {
        // Keys start with the game id, so game 3 with the key "GameRecord" uses "3GameRecord".
        Data.SetInt(value, gameID.ToString() + key);
    }

    public int GetGameData(int gameID, string key)
    {
        return Data.GetInt(gameID.ToString() + key);
    }

    public int TotalGamesPlayedCount
    {
        get
        {
            return Data.GetInt("TotalGamesCount");
        }
        private set
        {
            Data.SetInt(value, "TotalGamesCount");
        }
    }

    public int BestScore
    {
        get
        {
            return  Data.GetInt("BestScore");
        }
        private set
        {
            Data.SetInt(value, "BestScore");
        }
    }

    public int TotalCompletedTasksCount
    {
        get
        {
            return Data.GetInt("TotalCompletedTasks");
        }
        private set
        {
            Data.SetInt(value, "TotalCompletedTasks");
        }
    }

    public int TotalOpenedFeaturesCount
    {
        get
        {
            return Data.GetInt("TotalOpenedFeatures");
        }
        private set
        {
            Data.SetInt(value, "TotalOpenedFeatures");
        }
    }

    public int TotalOpenedGamesCount
    {
        get
        {
            return Data.GetInt("TotalOpenedGames");
        }
        private set
        {
            Data.SetInt(value, "TotalOpenedGames");
        }
    }
    #endregion

    public int GetTotalBestScores()
    {
        int val = 0;

        // Sums the stored "GameRecord" value of each game in User.ActiveGames only.
        foreach (Game game in User.ActiveGames)
        {
            val += GetGameData(game.id, "GameRecord");
        }

        return val;
    }

    #region Unity Event CallBacks
    private void OnGameEnd(bool isGameOver)
    {
        // Every game end counts as played; a win (isGameOver false) also counts as a completed
        // task.
        TotalGamesPlayedCount++;

        if (!isGameOver)
        {
            TotalCompletedTasksCount++;
        }

        if (CurrScore > CurrGameRecord) // CurrGameRecord - current record in current game
        {
            // The per-game record is written to the user's record object, while BestScore below
            // keeps the highest score across all games.
            SingletonGameObject<User>.Instance.GetRecordByGameId(m_currentGameID).RecordValue = CurrScore;
        }

        if (CurrScore > BestScore) // BestScore - The Best score Total for all games
        {
            BestScore = CurrScore;
        }
    }

    private void OnOpenFeature(Feature feature)
    {
        TotalOpenedFeaturesCount++;
    }

    private void OnNewGameAdded(Game newGame)
    {
        TotalOpenedGamesCount++;
    }

    private void OnDeletRows(int dropedRowsCount)
    {
        // Adds up over the whole game until Init resets it.
        CurrentDeletedRowsCount += dropedRowsCount;
    }
    #endregion
}
