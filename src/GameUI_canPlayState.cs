/*
 * Fills the card for an owned game. Init caches the game's achievements and features from Balance,
 * then sets the icon, title, new-record label and two badge counters. The feature badge counts
 * features that are available and not at their last level, and it is recounted on feature purchase
 * and level-up events while the card is enabled. The achievement badge counts done but not fully
 * awarded achievements. Opening this game's records dialog clears the new-record flag. The buttons
 * raise events for the help, records and features dialogs, open the achievements dialog directly,
 * or start play.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class GameUI_canPlayState : MonoBehaviour, IGameUIState
{
    [SerializeField] private Image m_gameIcon;
    [SerializeField] private Text m_gameTitle;
    [SerializeField] private Button[] m_btns;

    [Header("Labels:")]
    [SerializeField] private Image m_recordNewLabel;
    [SerializeField] private Image m_featuresCount;
    [SerializeField] private Image m_achievemntsCount;

    private Dictionary<string, Feature> m_featureDic;
    private List<Achievement> m_achievementList;

    public Game Game { get; private set; }

    public Button[] Buttons
    {
        get { return m_btns; }
    }

    private void OnDisable()
    {
        EventManager.FeatureHasBeenBoughtEvent -= OnBuyFeature;
        EventManager.LevelUpEvent -= OnLevelUp;
        EventManager.DlgHasBeenOpenedEvent -= OnRecordsDlgOpened;
    }

    private void OnEnable()
    {
        EventManager.FeatureHasBeenBoughtEvent += OnBuyFeature;
        EventManager.LevelUpEvent += OnLevelUp;
        EventManager.DlgHasBeenOpenedEvent += OnRecordsDlgOpened;
    }

    public void Init(Game game)
    {
        Game = game;

        m_achievementList = SingletonGameObject<Balance>.Instance.AchievementsDictionary[game.name];
        m_featureDic = SingletonGameObject<Balance>.Instance.GetFeaturesDictionaryFor(game.id);

        m_gameIcon.sprite = ResourcesLoader.GetBlueGameIconSprite(game.id);
        m_gameTitle.text = game.GetNameTranslate();
        m_recordNewLabel.gameObject.SetActive(game.GetGameRecord().IsNewRecord);

        SetFeaturesCountCircle(HowManyFeaturesAvaliable());
        SetAchievementsCountCircle(HowManyAchievementsCompleted());
    }

    private void SetFeaturesCountCircle(int count)
    {
        // At zero the badge is hidden, but its text is still written.
        m_featuresCount.gameObject.SetActive(count > 0);
        m_featuresCount.GetComponentInChildren<Text>().text = count.ToString();
    }

    private void SetAchievementsCountCircle(int count)
    {
        m_achievemntsCount.gameObject.SetActive(count > 0);
        m_achievemntsCount.GetComponentInChildren<Text>().text = count.ToString();
    }

    private int HowManyAchievementsCompleted()
    {
        // Example: of three achievements, one with its task done and not fully awarded gives 1.
        return m_achievementList.Where(x => x.CurrentTaskIsDone && !x.IsCompletelyAwarded).Count();
    }

    private int HowManyFeaturesAvaliable()
    {
        return m_featureDic.Values.Where(x => x.IsAvailabe && !x.IsLastLevel).Count();
    }

    private void OnBuyFeature(Feature feature)
    {
        SetFeaturesCountCircle(HowManyFeaturesAvaliable());
    }

    private void OnLevelUp(Level level)
    {
        SetFeaturesCountCircle(HowManyFeaturesAvaliable());
    }

    private void OnRecordsDlgOpened(DlgAbstract dlg)
    {
        // Only a records dialog for this same game clears the flag. The flag lives on the cached
        // Record, so it stays cleared when Init runs again.
        if (dlg is DlgRecords && ((DlgRecords)dlg).Game.id == Game.id)
        {
            Game.GetGameRecord().IsNewRecord = false;
            m_recordNewLabel.gameObject.SetActive(false);
        }
    }

    public void OnOpenHelpDlgBtnDown()
    {
        EventManager.OpenDlgGameHelpBtnDown.SafeInvoke(Game);
    }

    public void OnOpenRecordsDlgBtnDown()
    {
        EventManager.OpenDlgRecordBtnDown.SafeInvoke(Game);
    }

    public void OnOpenFeatureDlgBtnDown()
    {
        EventManager.OpenDlgFeaturesBtnDown.SafeInvoke(Game);
    }

    public void OnOpenAchievementDlgBtnDown()
    {
        // The callback recounts achievements and updates the badge whenever the dialog invokes it.
        MainMenuDialogs.instance.Achievements.OpenDlg(Game, () => SetAchievementsCountCircle(HowManyAchievementsCompleted()));
    }

    public void OnPlayBtnDown()
    {
        // The task is initialized before the free-play event and the scene load.
        SingletonGameObject<TaskObject>.Instance.InitTask();
        EventManager.FreePlayBtnDownEvent.SafeInvoke(Game.id, false);
        SceneLoader.LoadScene(Game.id);
    }
}
