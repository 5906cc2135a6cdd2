/*
 * Keeps the queue of playing pieces filled and writes it into GameController's static figure
 * slots. Each spawn moves the waiting "next" figure into the current slot and creates a fresh
 * "next" figure in its zone. Spawns are triggered by player moves, hold-zone swaps and the skip
 * button, and each is ignored while a current figure still exists. The prefab comes from the
 * tutorial list until the tutorial ends. After that it is a weighted random pick or, in testing
 * mode, a fixed repeating sequence. SetFigureLine instead rebuilds all three slots from prefab
 * names.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public abstract class FigureSpawner : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; later duplicates destroy their own GameObject, so the
    /// static position properties always read this instance's zones.
    /// </summary>
    public static FigureSpawner instance;

    #region Figures
    [SerializeField] bool m_testingMode;

    [Header("Figures:")]
    [SerializeField] private GameObject[] m_Figures;
    [SerializeField] private List<GameObject> m_tutorialFigures;
    [SerializeField] private GameObject[] m_testingFigures;
    [SerializeField, Space]private GameObject m_singleBlock;
    #endregion

    #region Figure Zone
    [SerializeField, Header("Figure Zones")]
    protected Transform m_nextFigureZone;
    [SerializeField]
    protected Transform m_currentFigureZone;
    [SerializeField]
    protected Transform m_holdFigureZone;

    public static Vector2 NextFigurePosition { get { return instance.m_nextFigureZone.position; } }
    public static Vector2 HoldZonePosition { get { return instance.m_holdFigureZone.position; } }
    public static Vector2 CurrentFigurePosition { get { return instance.m_currentFigureZone.position; } }
    #endregion

    Queue<GameObject> m_testFiguresQueue;

    #region Unity CallBacks
    void Awake()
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
        Grid.PlayerMoveEvent += OnPlayerMove;
        HoldZone.FiguresWereSwitchedEvent += Spawn;
        UseSkipFigureBtn.SkipFigureBtnDownEven += SkipFigure;
    }
    private void OnDisable()
    {
        Grid.PlayerMoveEvent -= OnPlayerMove;
        HoldZone.FiguresWereSwitchedEvent -= Spawn;
        UseSkipFigureBtn.SkipFigureBtnDownEven -= SkipFigure;
    }
    #endregion

    #region Spawn
    /// <summary>
    /// Two calls are needed: with no next figure yet, the first call only creates Next, and the
    /// second moves it to Current and creates a new Next.
    /// </summary>
    public virtual IEnumerator FirstSpawn()
    {
        Spawn();
        Spawn();
        yield return null;
    }

    protected virtual void Spawn()
    {
        // This guard makes the event-driven calls do nothing while the current figure is still in
        // play.
        if (GameController.CurrentFigure != null) return;
        GameObject figure = GameController.instance.Tutorial == null || GameController.instance.Tutorial.IsEnd ? GetRandomFigurePrefab() : GetCurrTutorialFigurePrefab();
        SpawnFigure(figure);
    }

    void SpawnFigure(GameObject _figure)
    {

        if (GameController.NextFigure != null)
        {
            GameController.CurrentFigure = GameController.NextFigure;
            GameController.CurrentFigure.SetFigureType(FigureType.Current);
        }

        GameController.NextFigure = InstantiateFigure(_figure, m_nextFigureZone.position);

        GameController.NextFigure.SetFigureType(FigureType.Next);
    }

    public Figure InstantiateFigure(GameObject _figure, Vector3 _figurePosition)
    {
        GameObject newObj = Instantiate(_figure, _figurePosition, Quaternion.identity);
        // Unity appends "(Clone)" to instantiated names; restoring the prefab name keeps the
        // instance name equal to the key GetFigureByName matches.
        newObj.name = _figure.name;
        return newObj.GetComponent<Figure>();
    }

    protected virtual GameObject GetRandomFigurePrefab()
    {
        if (m_testingMode)
        {
            return GetTestFigure();
        }
        //single block spawn chance (current game balance)
        if (Random.Range(1, 101) <= GameController.instance.SingleBlockSpawnChance && m_singleBlock != null)
        {
            return m_singleBlock;
        }
        else
        {
            return m_Figures[Random.Range(0, m_Figures.Length)];
        }
    }

    protected virtual GameObject GetCurrTutorialFigurePrefab()
    {
        if (m_tutorialFigures == null || m_tutorialFigures.Count == 0)
        {
            return GetRandomFigurePrefab();
        }
        else
        {
            // Removing from the serialized list uses each tutorial figure once, front first; when
            // the list runs out, picks revert to random.
            GameObject figure = m_tutorialFigures[0];
            m_tutorialFigures.RemoveAt(0);

            return figure;
        }
    }

    protected virtual GameObject GetFigureByName(string name)
    {
        // Returns the single block or the first prefab whose name matches, or null when none does.
        if (m_singleBlock != null && m_singleBlock.name == name)
        {
            return m_singleBlock;
        }
        foreach(var figure in m_Figures)
        {
            if(figure.name == name)
            {
                return figure;
            }
        }

        return null;
    }
    #endregion

    #region Spawn Conditions
    /// <summary>
    /// The move's score, rows and combo are not used; every move just requests a spawn.
    /// </summary>
    private void OnPlayerMove(int addedScore, int deletedRows, int combo)
    {
        Spawn();
    }

    public void SkipFigure()
    {
        // Clearing the slot lets the following Spawn pass its guard and move Next into the current
        // slot.
        GameController.CurrentFigure.ReduceFigure();
        GameController.CurrentFigure = null;
        Spawn();
    }
    #endregion

    public virtual void SetFigureLine(string nextFigureName, string currentFigureName, string holdFigureName)
    {
        // All three slots are destroyed first; each is then recreated only when its name is
        // non-empty.
        if (GameController.CurrentFigure != null)
            Destroy(GameController.CurrentFigure.gameObject);

        if (GameController.NextFigure != null)
            Destroy(GameController.NextFigure.gameObject);

        if (GameController.HoldFigure != null)
            Destroy(GameController.HoldFigure.gameObject);



        if (!string.IsNullOrEmpty(nextFigureName))
        {
            GameController.NextFigure = InstantiateFigure(GetFigureByName(nextFigureName), m_nextFigureZone.position);
            GameController.NextFigure.SetFigureType(FigureType.Next);
        }

        if (!string.IsNullOrEmpty(currentFigureName))
        {
            GameController.CurrentFigure = InstantiateFigure(GetFigureByName(currentFigureName), m_currentFigureZone.position);
            GameController.CurrentFigure.SetFigureType(FigureType.Current);
        }

        if(!string.IsNullOrEmpty(holdFigureName))
        {
            GameController.HoldFigure = InstantiateFigure(GetFigureByName(holdFigureName), m_holdFigureZone.position);
            GameController.HoldFigure.SetFigureType(FigureType.Hold);
        }
    }

    GameObject GetTestFigure()
    {
        // Refills from m_testingFigures whenever the queue is empty, so {A, B, C} yields A, B, C,
        // A, B and so on without end.
        if (m_testFiguresQueue == null || m_testFiguresQueue.Count == 0)
        {
            m_testFiguresQueue = new Queue<GameObject>(m_testingFigures);
        }

        return m_testFiguresQueue.Dequeue();
    }
}
