/*
 * Abstract base for one game mode's rules. Init loads balance values, features and achievements
 * for a Game, and subclasses supply InitFeatures and the game-over test. The static figure slots
 * are shared with the spawner, which fills them. Scores come from MakeCombo feeding
 * CalculateScore, which adds a per-row score and a capped bonus from the game's rowsScores table.
 * End-of-game checks run as one restartable coroutine: it pauses input, waits for the grid to
 * settle, then declares a win or a loss, or resumes play. When the timer runs out, the same check
 * runs and a loss is forced if it did not end the game.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class GameController : MonoBehaviour
{
    public enum PlayMode { Free, Task };
    public PlayMode CurrPlayMode { get; set; }

    public static event System.Action<bool> EndOfGameEvent;

    public static System.Action<bool> ChangePauseStateEvent;

    public static event System.Action<int> MakeComboEvent;

    public static GameController instance;

    public int MinScoreByMove { get; protected set; }
    public int ScorePerOneRow { get; protected set; }
    public int ComboCounter { get; set; }

    public int MaxCombo { get; protected set; }
    public int MaxDropRowsBonus { get; protected set; }
    public int SingleBlockSpawnChance { get; protected set; }
    public int GoldFigureSpawnChance { get; protected set; }
    public int SkipFigureQuantity { get; protected set; }
    public int RollBackQuantity { get; protected set; }
    public int GoldCellPoints { get; protected set; }
    public int ExpPerAction { get; protected set; }

    public bool IsPause { get; protected set; }
    public bool NextFigureAvailable { get; protected set; }
    public bool HoldZoneAvailable { get; protected set; }

    public static Figure CurrentFigure { get; set; }
    public static Figure NextFigure { get; set; }
    public static Figure HoldFigure { get; set; }

    public static Figure DragFigure { get; set; }

    /// <summary>
    /// Returns the hold figure if there is one, otherwise the next figure.
    /// </summary>
    public static Figure SecondFigure { get { return HoldFigure != null ? HoldFigure : NextFigure; } }

    public GameTutorialAbstract Tutorial { get; private set; }

    protected Game m_game;

    #region Features
    /// <summary>
    /// Handle of the running end-of-game check, kept so that a new request can stop the old one.
    /// </summary>
    protected Coroutine m_endOfGameRoutine;

    public Dictionary<string, Feature> Features { get; protected set; }
    protected int[] m_rowsScores;

    public List<Achievement> Achievements { get; protected set; }
    protected int m_currScore;

    protected Dictionary<string, Feature> m_features;

    protected List<Achievement> m_achievements;
    #endregion

    #region Fields
    private GameObject m_inputs;
    /// <summary>
    /// Set once GameOverOrWin runs; the timer path reads it so the game is not ended twice.
    /// </summary>
    private bool m_isEndOfGame;
    #endregion

    #region Unity CallBacks
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this.gameObject);
        }
    }

    private void OnEnable()
    {
        GameTimer.TimerEndedEvent += OnTimerEnded;
    }

    private void OnDisable()
    {
        // Unsubscribes the achievements; InitAchievements(true) in Init is the matching subscribe,
        // so a controller disabled before Init has none.
        if (m_game != null)
            InitAchievements(false);

        GameTimer.TimerEndedEvent -= OnTimerEnded;
    }
    #endregion

    public void Init(Game game)
    {
        m_game = game;
        // Task mode whenever TaskObject holds a task; this decides whether a loss also raises
        // TaskWasFailedEvent.
        CurrPlayMode = SingletonGameObject<TaskObject>.Instance.MyTask == null ? PlayMode.Free : PlayMode.Task;
        Tutorial = FindObjectOfType<GameTutorialAbstract>();

        m_rowsScores = m_game.rowsScores;

        MinScoreByMove = m_game.drawingScore;
        GoldCellPoints = m_game.goldCellPoints;
        // The first entry of rowsScores is the per-row base score, and the whole array also serves
        // as the bonus table.
        ScorePerOneRow = m_game.rowsScores[0];
        ExpPerAction = m_game.expPerAction;

        Features = SingletonGameObject<Balance>.Instance.GetFeaturesDictionaryFor(m_game.name.ToString());

        // Runs after Features is loaded so subclasses can read it. Values with protected setters
        // that are not set here, such as MaxCombo and MaxDropRowsBonus, stay 0 unless the subclass
        // sets them.
        InitFeatures();

        #region NEW_ACHIVMENTS_SYSTEM
        InitAchievements(true);
        #endregion
    }

    #region NEW_ACHIVMENTS_SYSTEM
    private void InitAchievements(bool state)
    {
        // Loaded once from Balance by game name and reused for later subscribe and unsubscribe
        // calls.
        if(Achievements == null)
        {
            Achievements = SingletonGameObject<Balance>.Instance.AchievementsDictionary[m_game.name.ToString()];
        }

        foreach(Achievement ach in Achievements)
        {
            ach.Subscribe(state);
        }
    }
    #endregion

    protected abstract void InitFeatures();

    public virtual void SetPause(bool state)
    {
        // The "Inputs" object is found by name once and cached; deactivating it while paused stops
        // player input.
        if (m_inputs == null)
        {
            m_inputs = GameObject.Find("Inputs");
        }
        if (m_inputs != null)
        {
            m_inputs.SetActive(!state);
        }
        IsPause = state;
        ChangePauseStateEvent.SafeInvoke(state);
    }

    public virtual void CheckEndGame()
    {
        // Stopping the previous check keeps only one check running at a time.
        if (m_endOfGameRoutine != null)
        {
            StopCoroutine(m_endOfGameRoutine);
        }
        m_endOfGameRoutine = StartCoroutine(CheckEndOfGameCoroutine());
    }

    protected void GameOverOrWin(bool isGameOver)
    {
        SetPause(true);

        m_isEndOfGame = true;

        EndOfGameEvent.SafeInvoke(isGameOver);

        // The bool is true for a loss; only a loss in task mode also reports the task as failed.
        if (isGameOver && CurrPlayMode == PlayMode.Task)
        {
            EventManager.TaskWasFailedEvent.SafeInvoke(SingletonGameObject<TaskObject>.Instance.MyTask);
        }
    }

    #region Bonus Score Calculation
    public virtual int MakeCombo()
    {
        // The counter rises on each call but is capped at MaxCombo: with MaxCombo 3, successive
        // calls return 1, 2, 3, 3, and the combo event fires only from 2 upward.
        ComboCounter++;
        if (ComboCounter > MaxCombo)
        {
            ComboCounter = MaxCombo;
        }
        if (ComboCounter > 1)
        {
            MakeComboEvent.SafeInvoke(ComboCounter);
        }
        return ComboCounter;
    }

    public void ResetCombo()
    {
        ComboCounter = 0;
    }

    public virtual int CalculateScore(int rowsCount, int combo)
    {
        // Example with drawingScore 10, rowsScores {20, 50, 100}, MaxDropRowsBonus 3, 2 rows and
        // combo 2: the row score is 2 × 20 = 40 and the bonus is rowsScores[1] = 50, so the result
        // is 10 + (40 + 50) × 2 = 190. A combo of 0 yields only MinScoreByMove.
        return MinScoreByMove + (GetScorePerRows(rowsCount) + GetBonusScorePerRows(rowsCount)) * combo;
    }

    protected virtual int GetScorePerRows(int rowsCount)
    {
        return rowsCount * m_game.rowsScores[0];
    }

    protected virtual int GetBonusScorePerRows(int rows)
    {
        if (MaxDropRowsBonus == 0 || rows == 0) return 0;
        //max drop rows bonus (balance)
        if (rows > MaxDropRowsBonus) rows = MaxDropRowsBonus;
        // Clamping to both limits keeps rows - 1 a valid index: 5 rows with a cap of 3 read
        // m_rowsScores[2].
        if (rows > m_rowsScores.Length) rows = m_rowsScores.Length;
        return m_rowsScores[rows - 1];
    }
    #endregion

    private void OnTimerEnded()
    {
        StartCoroutine(OnTimerEndCoroutine());
    }

    private IEnumerator OnTimerEndCoroutine()
    {
        if (m_endOfGameRoutine != null)
        {
            StopCoroutine(m_endOfGameRoutine);
        }

        // Waits for a full check, so a task finished at the moment the timer ends still counts as
        // a win.
        yield return StartCoroutine(CheckEndOfGameCoroutine());

        // If the check only resumed play, time has run out anyway, so the game is lost.
        if (!m_isEndOfGame)
        {
            GameOverOrWin(true);
        }
            
    }

    protected virtual IEnumerator CheckEndOfGameCoroutine()
    {
        // Input stays blocked while the grid moves, so the board is judged only after movement
        // stops.
        SetPause(true);

        while (Grid.instance.IsMoving)
        {
            yield return null;
        }

        //check for win (for tasks)
        if (SingletonGameObject<TaskObject>.Instance.IsComplete)
        {
            SingletonGameObject<TaskObject>.Instance.CompleteTask();
            GameOverOrWin(false);
        }
        //game over
        else if (GetGameOverState())
        {
            GameOverOrWin(true);
        }
        else
        {
            // With neither outcome, play resumes.
            SetPause(false);
        }
    }

    protected abstract bool GetGameOverState();
}
