/*
 * Sets up the main menu scene. Input is switched off in Awake, and a first-launch event is fired
 * once. A coroutine then opens the starting tab and initialises the tabs and header. It shows the
 * level-up dialog and, after it, possibly the rate-us dialog, waiting for each to close. Then it
 * starts the tutorial, requests a reward video and turns input back on.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;

public class Initializer : MonoBehaviour
{
    #region Public variables
    /// <summary>
    /// Static, so the value keeps across scene loads and is read by InitRoutine.
    /// </summary>
    public static int FirstOpenedTabIndex = 1;
    #endregion

    #region Inspector variables
    [SerializeField] MainMenuHeader m_header;
    [SerializeField] TabShop m_shopTab;
    [SerializeField] TabTasks m_tasksTab;
    [SerializeField] TabGames m_gamesTab;
    [SerializeField] TabProfile m_profileTab;
    [SerializeField] EventSystem m_eventSystem;
    #endregion

    #region MonoBehaviour funcitons
    void Awake()
    {
        // Input stays off until InitRoutine, or the level-up dialog, enables it.
        m_eventSystem.enabled = false;
    }

    void Start()
    {
        FirstInit();
        StartCoroutine(InitRoutine());
    }
    #endregion

    #region Coroutines
    IEnumerator InitRoutine()
    {
        Application.targetFrameRate = 60;

        TabsController.instance.OpenTabImmediately(FirstOpenedTabIndex);

        // Any tab or header left unassigned in the inspector is skipped.
        if (m_shopTab != null)
        {
            m_shopTab.Init();
        }
        if (m_gamesTab != null)
        {
            m_gamesTab.Init();
        }
        if (m_tasksTab != null)
        {
            m_tasksTab.Init();
        }
        if (m_profileTab != null)
        {
            m_profileTab.Init();
        }
        if (m_header != null)
        {
            m_header.Init();
        }

        yield return StartCoroutine(TryToOpenLvlUpDlg());

        TutorialController.Instance.TryInitTutorialOnTabsScreen();

        ADSManager.RequestRewardVideo();

        // When a level-up dialog was shown, input is already on, so the half-second delay applies
        // only when there was no level-up.
        if (!m_eventSystem.enabled)
        {
            yield return new WaitForSeconds(0.5f);
            m_eventSystem.enabled = true;
        }
    }

    IEnumerator TryToOpenLvlUpDlg()
    {
        // At most one LevelUp call happens per run of this coroutine, even if the experience
        // covers several levels.
        if (User.Experience >= SingletonGameObject<User>.Instance.NextLevel.expRequired)
        {
            SingletonGameObject<User>.Instance.LevelUp();
            MainMenuDialogs.instance.DlgLvlUp.OpenDlg(SingletonGameObject<User>.Instance.CurrentLevel);
            m_eventSystem.enabled = true;

            // The rate-us check waits until no dialog is open and the tasks box is closed.
            while (DlgAbstract.IsAnyDlgOpen || TasksBox_OpenScene.instance.IsOpen)
            {
                yield return null;
            }

            // The rate-us dialog is considered only after a level-up.
            yield return StartCoroutine(TryToOpenRateUsDlg());
        }
    }

    IEnumerator TryToOpenRateUsDlg()
    {
        if (MainMenuDialogs.instance.RateUsDlg.CanIShowRateUs())
        {
            MainMenuDialogs.instance.RateUsDlg.OpenDlg();
            while (DlgAbstract.IsAnyDlgOpen)
            {
                yield return null;
            }
        }
    }
    #endregion

    #region Private functions
    private void FirstInit()
    {
        // The flag is stored through Data, so FirstInitEvent is raised once across launches.
        if (!Data.GetBool("FirstInit"))
        {
            Data.SetBool(true, "FirstInit");

            EventManager.FirstInitEvent.SafeInvoke();
        }
    }
    #endregion
}
