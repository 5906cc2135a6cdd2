/*
 * Shows the player's profile statistics in a tab and keeps them current. Init fills the labels,
 * caches the opened-feature and owned-game counts, and subscribes to four events. The feature and
 * game handlers add one to those cached counts instead of rereading their sources, then call
 * RefreshStatistics to rewrite the labels. OnDisable removes the same four subscriptions that Init
 * adds.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabProfile : TabAbstract
{
    [SerializeField] private Button m_edirButton;

    [SerializeField]
    [Header("Statistic fileds")]
    private Text m_userName;
    [SerializeField] private Text m_playerLevel;
    [SerializeField] private Text m_gamesOpened;
    [SerializeField] private Text m_featuresOpened;
    [SerializeField] private Text m_bestScore;
    [SerializeField] private Text m_gamesPlayed;
    [SerializeField] private Text m_tasksComplete;
    [SerializeField] private Text m_totalHightScores;
    [SerializeField] private Button m_editUserNameBtn;

    /// <summary>
    /// These counts are read once in Init and then raised by one per event, so they stay in step
    /// only while the subscriptions are live.
    /// </summary>
    private int m_featuresOpenedCount;
    private int m_openedGamesCount;


    public override void Init()
    {
        m_edirButton.GetComponentInChildren<Text>().SetText(Localization.Get("btn_edit"));
        m_featuresOpenedCount = SingletonGameObject<GameStatistics>.Instance.TotalOpenedFeaturesCount;
        m_openedGamesCount = User.ActiveGames.Count;
        // The rename button shows only while ChangeNameCount is below 1, so it is hidden after the
        // first rename.
        m_editUserNameBtn.gameObject.SetActive(User.ChangeNameCount < 1);
        RefreshStatistics();
        EventManager.UserNameHasBeenChangedEvent += OnUserNameHasBeenChanged;
        EventManager.NewFeatureHasBeenOpenedEvent += OnFeatureOpened;
        EventManager.GameHasBeenAddedEvent += OnBuyGame;
        EventManager.LevelUpEvent += OnLevelUp;
    }

    private void OnDisable()
    {
        EventManager.UserNameHasBeenChangedEvent -= OnUserNameHasBeenChanged;
        EventManager.NewFeatureHasBeenOpenedEvent -= OnFeatureOpened;
        EventManager.GameHasBeenAddedEvent -= OnBuyGame;
        EventManager.LevelUpEvent -= OnLevelUp;
    }

    private void OnFeatureOpened(Feature feature)
    {
        m_featuresOpenedCount++;
        RefreshStatistics();
    }

    private void OnBuyGame(Game game)
    {
        m_openedGamesCount++;
        RefreshStatistics();
    }

    private void OnLevelUp(Level lvl)
    {
        RefreshStatistics();
    }

    /// <summary>
    /// Only the name label and the button visibility change here; the other statistics are not
    /// refreshed.
    /// </summary>
    private void OnUserNameHasBeenChanged(string newName)
    {
        m_userName.text = newName;
        m_editUserNameBtn.gameObject.SetActive(User.ChangeNameCount < 1);
    }

    /// <summary>
    /// Rewrites every label at once: the two counts come from the cached fields, the rest are read
    /// fresh from GameStatistics and User.
    /// </summary>
    private void RefreshStatistics()
    {
        m_userName.text = User.UserName;
        m_featuresOpened.text = m_featuresOpenedCount.ToString();
        m_gamesOpened.text = m_openedGamesCount.ToString();
        m_bestScore.text = SingletonGameObject<GameStatistics>.Instance.BestScore.ToString();
        m_tasksComplete.text = SingletonGameObject<GameStatistics>.Instance.TotalCompletedTasksCount.ToString();
        m_gamesPlayed.text = SingletonGameObject<GameStatistics>.Instance.TotalGamesPlayedCount.ToString();
        m_totalHightScores.text = SingletonGameObject<GameStatistics>.Instance.GetTotalBestScores().ToString();
        m_playerLevel.text = SingletonGameObject<User>.Instance.CurrentLevel.levelValue.ToString();
    }

    public void OnEditUserNameBtnDown()
    {
        MainMenuDialogs.instance.InputNameDlg.OpenDlg();
    }
}
