/*
 * Keeps one persistent tutorial canvas across scenes and starts the first ready scenario on
 * request. Finished flags are stored in Data under each scenario's enum name, the same key IsEnd
 * uses.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class TutorialController : MonoBehaviour
{
    public static TutorialController Instance { get; private set; }

    [SerializeField] TutorialScenarioAbstract[] m_scenarios;

    private Canvas m_canvas;

    public TutorialScenarioAbstract CurrScenario { get; private set; }
    public TutorialScenarioAbstract[] AllScenarios
    {
        get { return m_scenarios; }
    }

    #region MonoBehaviour functions
    void Awake()
    {
        if (Instance == null)
        {
            // Canvas and scenarios survive scene loads, so the canvas camera is re-pointed to each
            // new scene's main camera in OnSceneWasLoaded.
            Instance = this;
        }
        else if (Instance != this)
        {
            Destroy(gameObject);
        }

        DontDestroyOnLoad(gameObject);
        m_canvas = GetComponent<Canvas>();
    }

    void OnEnable()
    {
        SceneManager.sceneLoaded += OnSceneWasLoaded;
    }

    void OnDisable()
    {
        SceneManager.sceneLoaded -= OnSceneWasLoaded;
    }

    private void OnSceneWasLoaded(Scene scene, LoadSceneMode mode)
    {
        m_canvas.worldCamera = Camera.main;
    }
    #endregion

    /// <summary>
    /// Array order sets priority: the first scenario whose CanIStartTutorial is true starts, and
    /// the rest are not checked.
    /// </summary>
    public bool TryInitTutorialOnTabsScreen()
    {
        for (int i = 0; i < m_scenarios.Length; i++)
        {
            if (m_scenarios[i].CanIStartTutorial())
            {
                StartTutorialByIndex(i);
                return true;
            }
        }
        return false;
    }

    private void StartTutorialByIndex(int index)
    {
        CurrScenario = m_scenarios[index];
        CurrScenario.StartTutorial();
    }


    public static void FinishTutorial(TutorialScenario scenario)
    {
        Data.SetBool(true, scenario.ToString());
    }

    public static bool IsTutorialFinished(TutorialScenario scenario)
    {
        return Data.GetBool(scenario.ToString());
    }
}
