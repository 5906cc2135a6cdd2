/*
 * Acts as the central registry for the main menu's dialog components, reached through the static
 * instance. On Awake it registers itself and hides every dialog and feature screen. While enabled,
 * it routes button events from EventManager straight into the matching dialog's OpenDlg, and two
 * handlers pick a dialog before opening it. Tutorial start and end events toggle a flag that
 * blocks the Cancel input. Otherwise Cancel closes the most recent dialog, or asks to exit the app
 * when none is open.
 */
using System.Collections.Generic;
using UnityEngine;

public class MainMenuDialogs : MonoBehaviour
{
    /// <summary>
    /// Set by the first instance to wake; other code, such as the header's AddLevel, reaches the
    /// dialogs through it.
    /// </summary>
    public static MainMenuDialogs instance;
    #region VARS_SERIALIZABLE
    [SerializeField]
    private DlgHelp m_dlgHelp;
    [SerializeField]
    private DlgRecords m_dlgRecords;
    [SerializeField]
    private DlgGoToShop m_dlgGoToShop;
    [SerializeField]
    private DlgSettings m_dlgSettings;
    [SerializeField]
    private DlgRemoveTask m_dlgRemoveTask;
    [SerializeField]
    private DlgBuyGame m_dlgAddGame;
    [SerializeField]
    private DlgInputName m_dlgInputName;
    [SerializeField]
    private DlgLvlUp m_dlgLvlUp;
    [SerializeField]
    private DlgRewardedVideo m_rewardedDlg;
    [SerializeField]
    private DlgFeatureDescription m_featureDescription;
    [SerializeField]
    private DlgBuyTaskPack m_buyTaskPack;
    [SerializeField]
    private DlgBuyGold m_buyGoldDlg;
    [SerializeField]
    private DlgSpeedUpTimerTask m_speedUpTimerTaskDlg;
    [SerializeField]
    private DlgRateUs m_rateUsDlg;
    [SerializeField]
    private DlgExitApp m_exitAppDlg;

    [Space(10)]
    [SerializeField]
    private FeatureList m_featureScreens;

    [SerializeField]
    private DlgAchievements m_dlgAchievement;
    #endregion

    public DlgHelp Help { get { return m_dlgHelp; } }
    public DlgRecords Records { get { return m_dlgRecords; } }
    public DlgGoToShop GoToShop { get { return m_dlgGoToShop; } }
    public DlgSettings Settings { get { return m_dlgSettings; } }
    public DlgBuyGame AddGame { get { return m_dlgAddGame; } }
    public DlgRemoveTask RemoveTask { get { return m_dlgRemoveTask; } }
    public DlgInputName InputNameDlg { get { return m_dlgInputName; } }
    public DlgAchievements Achievements { get { return m_dlgAchievement; } }
    public DlgLvlUp DlgLvlUp { get { return m_dlgLvlUp; } }
    public DlgFeatureDescription FeatureDescription { get { return m_featureDescription; } }
    public DlgBuyTaskPack BuyTaskPack { get { return m_buyTaskPack; } }
    public DlgBuyGold BuyGoldDlg { get { return m_buyGoldDlg; } }
    public DlgSpeedUpTimerTask SpeedUpTimerTaskDlg { get { return m_speedUpTimerTaskDlg; } }
    public DlgRateUs RateUsDlg { get { return m_rateUsDlg; } }
    public DlgRewardedVideo RewardedDlg { get { return m_rewardedDlg; } }
    public DlgExitApp ExitAppDlg { get { return m_exitAppDlg; } }

    private List<DlgAbstract> m_dlgs;
    /// <summary>
    /// Built from the serialized fields on first read and then cached, so every dialog must be
    /// assigned in the Inspector before DisableAllDialogs runs. Feature screens are not in this
    /// list and are hidden separately.
    /// </summary>
    private List<DlgAbstract> Dialogs
    {
        get
        {
            if(m_dlgs == null)
            {
                m_dlgs = new List<DlgAbstract>();
                m_dlgs.Add(m_dlgHelp);
                m_dlgs.Add(m_dlgRecords);
                m_dlgs.Add(m_dlgGoToShop);
                m_dlgs.Add(m_dlgSettings);
                m_dlgs.Add(m_rewardedDlg);
                m_dlgs.Add(m_dlgRemoveTask);
                m_dlgs.Add(m_dlgAchievement);
                m_dlgs.Add(m_dlgAddGame);
                m_dlgs.Add(m_dlgInputName);
                m_dlgs.Add(m_dlgLvlUp);
                m_dlgs.Add(m_featureDescription);
                m_dlgs.Add(m_buyTaskPack);
                m_dlgs.Add(m_buyGoldDlg);
                m_dlgs.Add(m_speedUpTimerTaskDlg);
                m_dlgs.Add(m_rateUsDlg);
                m_dlgs.Add(m_exitAppDlg);
            }

            return m_dlgs;
        }
    }

    /// <summary>
    /// True from a tutorial start event until the next end event; Update reads it so that Cancel
    /// does nothing while a tutorial runs.
    /// </summary>
    private bool m_isAnyTutorialRun;

    #region UNITY_METHODS
    /// <summary>
    /// Every dialog starts hidden, and each is shown only through its own OpenDlg.
    /// </summary>
    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(this);
        }

        DisableAllDialogs();
    }

    /// <summary>
    /// Handlers are bound through the property getters to the serialized dialog instances. The
    /// matching removals in OnDisable work because delegates compare equal by target and method.
    /// </summary>
    private void OnEnable()
    {
        EventManager.OpenDlgAddGameBtnClick += AddGame.OpenDlg;
        EventManager.OpenDlgFeatureDescriptionBtnClick += FeatureDescription.OpenDlg;
        EventManager.OpenDlgBuyTaskPackBtnClick += BuyTaskPack.OpenDlg;
        EventManager.OpenDlgBuyGoldBtnDown += BuyGoldDlg.OpenDlg;
        EventManager.OpenDlgSpeedUpTimerTaskBtnDown += SpeedUpTimerTaskDlg.OpenDlg;
        EventManager.OpenDlgFeaturesBtnDown += OpenRightFeatureDlg;
        EventManager.OpenDlgGameHelpBtnDown += Help.OpenDlg;
        EventManager.OpenDlgInutNameBtnDown += InputNameDlg.OpenDlg;
        EventManager.OpenDlgRecordBtnDown += OnOpenDlgRecordBtnDown;
        EventManager.TutorialScenarioStartEvent += OnTutorialStart;
        EventManager.TutorialScenarioEndEvent += OnTutorialEnd;
    }

    private void OnDisable()
    {
        EventManager.OpenDlgAddGameBtnClick -= AddGame.OpenDlg;
        EventManager.OpenDlgFeatureDescriptionBtnClick -= FeatureDescription.OpenDlg;
        EventManager.OpenDlgBuyTaskPackBtnClick -= BuyTaskPack.OpenDlg;
        EventManager.OpenDlgBuyGoldBtnDown -= BuyGoldDlg.OpenDlg;
        EventManager.OpenDlgSpeedUpTimerTaskBtnDown -= SpeedUpTimerTaskDlg.OpenDlg;
        EventManager.OpenDlgFeaturesBtnDown -= OpenRightFeatureDlg;
        EventManager.OpenDlgGameHelpBtnDown -= Help.OpenDlg;
        EventManager.OpenDlgInutNameBtnDown -= InputNameDlg.OpenDlg;
        EventManager.OpenDlgRecordBtnDown -= OnOpenDlgRecordBtnDown;
        EventManager.TutorialScenarioStartEvent -= OnTutorialStart;
        EventManager.TutorialScenarioEndEvent -= OnTutorialEnd;
    }

    private void Update()
    {
        // GetButtonDown is true only on the frame the Cancel input is pressed, so one press closes
        // at most one dialog.
        if (Input.GetButtonDown("Cancel") && !m_isAnyTutorialRun)
        {
            // Tracking of open dialogs lives in DlgAbstract's static members, not in this class.
            if (DlgAbstract.IsAnyDlgOpen)
            {
                DlgAbstract.CloseLastDlg();
            }
            else
            {
                m_exitAppDlg.OpenDlg();
            }
        }
    }
    #endregion

    /// <summary>
    /// Deactivates the GameObject of every entry in Dialogs, then the feature screens if a list is
    /// assigned; a null dialog entry would throw here.
    /// </summary>
    private void DisableAllDialogs()
    {
        for (int i = 0; i < Dialogs.Count; i++)
        {
            Dialogs[i].gameObject.SetActive(false);
        }

        if (m_featureScreens != null)
        {
            m_featureScreens.DisableAllScreens();
        }
    }

    /// <summary>
    /// Looks up the screen for a game by its id through the feature list, so m_featureScreens must
    /// be assigned.
    /// </summary>
    public FeatureScreen GetFeatureScreen(int gameId)
    {
        return m_featureScreens.GetFeatureScreen(gameId);
    }

    /// <summary>
    /// Opens the feature screen registered for the game's id and passes the game to it.
    /// </summary>
    private void OpenRightFeatureDlg(Game game)
    {
        var featureScreen = GetFeatureScreen(game.id);
        featureScreen.OpenDlg(game);
    }

    /// <summary>
    /// Records need a player name: with no name, the name-input dialog opens with the same game;
    /// otherwise the records dialog opens.
    /// </summary>
    private void OnOpenDlgRecordBtnDown(Game game)
    {
        if (string.IsNullOrEmpty(User.UserName))
        {
            InputNameDlg.OpenDlg(game);
        }
        else
        {
            Records.OpenDlg(game);
        }
    }

    /// <summary>
    /// The scenario is ignored: any start sets the flag and any end clears it, so overlapping
    /// tutorials are not counted.
    /// </summary>
    private void OnTutorialStart(TutorialScenario scenarion)
    {
        m_isAnyTutorialRun = true;
    }

    private void OnTutorialEnd(TutorialScenario scenarion)
    {
        m_isAnyTutorialRun = false;
    }
}
