/*
 * Shows the player's gold, gems, experience and level in the menu header, and exposes the icons'
 * positions to other code. Init must be called before the header reacts: it fills every field once
 * and subscribes to gold, gem, level-up and tutorial events, which OnDisable removes. During a
 * tutorial the shop and add-level buttons are turned off. A debug-only AddLevel grants exactly the
 * experience needed for the next level.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuHeader : MonoBehaviour
{
    /// <summary>
    /// Uses the same first-wins pattern as the dialogs registry, but here a duplicate destroys its
    /// whole GameObject.
    /// </summary>
    public static MainMenuHeader instance;

    #region VARS_SERIALIZABLE
    [Header("Gold")]
    [SerializeField]
    private Text m_goldCountText;
    [SerializeField]
    private Image m_goldIcon;
    [SerializeField]
    private Button m_goToGoldBtn;

    [Header("Gem")]
    [SerializeField]
    private Text m_gemsCountText;
    [SerializeField]
    private Image m_gemsIcon;
    [SerializeField]
    private Button m_goToGemsBtn;

    [SerializeField]
    [Header("Exp/Lvl")]
    private Text m_levelText;
    [SerializeField]
    private Text m_expCountText;
    [SerializeField]
    private Image m_expIcon;
    [SerializeField]
    private Slider m_exprienceSlider;
    [SerializeField]
    private Button m_addLvlBtn;
    #endregion

    private void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            Destroy(gameObject);
        }
    }

    /// <summary>
    /// The add-level button is interactable only in debug builds. Subscriptions happen here rather
    /// than in OnEnable, so calling Init twice adds each handler twice.
    /// </summary>
    public void Init()
    {
        m_addLvlBtn.interactable = UnityEngine.Debug.isDebugBuild;

        RefreshHeader();
        EventManager.GoldHadBeenChangedOnEvent += OnAddGold;
        EventManager.GemsHadBeenChangedOnEvent += OnAddGems;
        EventManager.LevelUpEvent += OnLvlUp;
        EventManager.TutorialScenarioStartEvent += OnTutorialStart;
        EventManager.TutorialScenarioEndEvent += OnTutorialEnd;
    }

    private void OnDisable()
    {
        EventManager.GoldHadBeenChangedOnEvent -= OnAddGold;
        EventManager.GemsHadBeenChangedOnEvent -= OnAddGems;
        EventManager.LevelUpEvent -= OnLvlUp;
        EventManager.TutorialScenarioStartEvent -= OnTutorialStart;
        EventManager.TutorialScenarioEndEvent -= OnTutorialEnd;
    }

    /// <summary>
    /// shopSection is passed unchanged to the tab controller, which picks the section to show.
    /// </summary>
    public void GoToShop(string shopSection)
    {
        TabsController.instance.OpenShopTab(shopSection);
    }

    /// <summary>
    /// Tops experience up to the next level's requirement and then levels up: with 100 required and
    /// 70 held, needExp is 30. The header is refreshed before the level-up dialog opens with the
    /// new current level.
    /// </summary>
    public void AddLevel()
    {
        int needExp = SingletonGameObject<User>.Instance.NextLevel.expRequired - User.Experience;
        SingletonGameObject<User>.Instance.ChangeExperience(needExp);
        SingletonGameObject<User>.Instance.LevelUp();
        RefreshHeader();

        MainMenuDialogs.instance.DlgLvlUp.OpenDlg(SingletonGameObject<User>.Instance.CurrentLevel);
    }

    private void OnAddGold(int gold)
    {
        RefreshGoldText();
    }

    private void OnAddGems(int gems)
    {
        RefreshGemsText();
    }

    /// <summary>
    /// Only experience and level are redrawn, because gold and gems have their own events.
    /// </summary>
    private void OnLvlUp(Level currnetLevel)
    {
        RefreshExpText();
    }

    /// <summary>
    /// Each refresh skips a text field that is not assigned, so the header still works when only
    /// some fields are wired.
    /// </summary>
    private void RefreshGoldText()
    {
        if(m_goldCountText != null)
        {
            m_goldCountText.text = User.Gold.ToString();
        }
    }

    private void RefreshGemsText()
    {
        if (m_gemsCountText != null)
        {
            m_gemsCountText.text = User.Gems.ToString();
        }
    }

    /// <summary>
    /// The slider's maximum is the next level's requirement and its value is the current
    /// experience. With 70 of 100 it sits at 70 percent and the label reads "70/100"; the level
    /// label shows CurrentLevel's value.
    /// </summary>
    private void RefreshExpText()
    {
        int expRequired = SingletonGameObject<User>.Instance.NextLevel.expRequired;

        if (m_exprienceSlider != null)
        {
            m_exprienceSlider.maxValue = expRequired;
            m_exprienceSlider.value = User.Experience;
        }

        if (m_expCountText != null)
        {
            m_expCountText.text = User.Experience + "/" + expRequired;
        }

        if (m_levelText != null)
        {
            m_levelText.text = SingletonGameObject<User>.Instance.CurrentLevel.levelValue.ToString();
        }
    }

    public void RefreshHeader()
    {
        RefreshGoldText();
        RefreshGemsText();
        RefreshExpText();
    }

    /// <summary>
    /// Returns the icon's world position; the conversion to Vector2 drops z.
    /// </summary>
    public Vector2 GetGoldFieldPosition()
    {
        return m_goldIcon.transform.position;
    }

    public Vector2 GetGemFieldPosition()
    {
        return m_gemsIcon.transform.position;
    }

    public Vector2 GetExpFieldPosition()
    {
        return m_expIcon.transform.position;
    }

    /// <summary>
    /// Disabling the three Button components stops clicks until OnTutorialEnd enables all of them
    /// again, including the add-level button.
    /// </summary>
    private void OnTutorialStart(TutorialScenario scenario)
    {
        m_goToGemsBtn.enabled = false;
        m_addLvlBtn.enabled = false;
        m_goToGoldBtn.enabled = false;
    }

    private void OnTutorialEnd(TutorialScenario scenario)
    {
        m_goToGemsBtn.enabled = true;
        m_addLvlBtn.enabled = true;
        m_goToGoldBtn.enabled = true;
    }
}
