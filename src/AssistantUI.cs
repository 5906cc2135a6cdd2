/*
 * Shows one assistant card for a single offer or action and routes its button press to the
 * matching action. AssistantUI holds the shared widgets. Init checks the runtime type of the data,
 * picks one of ten preallocated IAssistantState objects and calls its Init, which switches widget
 * groups on or off and fills in icon, text and price. OnUseBtnDown then forwards to whichever
 * state was chosen last, and that state mostly raises an EventManager event or opens a dialog. The
 * state objects are reused, so every Init overwrites the data of the previous one.
 */
using UnityEngine;
using UnityEngine.UI;

public class AssistantUI : MonoBehaviour
{
    [Header("Main:")]
    public Text m_description;
    public Image m_mainIcon;
    [Header("Achievement stars:")]
    public GameObject m_startsParrent;
    public Image[] m_stars;
    public Sprite m_activeStar;
    public Sprite m_unactiveSprite;
    [Header("Use button:")]
    public Text m_btnMainText;
    public Text m_priceText;
    public Image m_btnCurrencyIcon;
    public Sprite m_coinIcon;
    public Sprite m_gemIcon;
    [Header("Other:")]
    public Sprite m_shareIcon;
    public GameObject m_rateUsStars;

    /// <summary>
    /// Set only through SetState. It stays null until Init receives a type it handles, and
    /// OnUseBtnDown needs it to be set.
    /// </summary>
    private IAssistantState m_currState;

    /// <summary>
    /// One instance per state is created with the component and reused for every Init, so a state
    /// keeps only the data from its latest Init.
    /// </summary>
    private AssistantUI_freeGame m_freeGameState = new AssistantUI_freeGame();
    private AssistantUI_buyGame m_buyGameState = new AssistantUI_buyGame();
    private AssistantUI_getAchievement m_getAchievementState = new AssistantUI_getAchievement();
    private  AssistantUI_buyFeature m_buyFeatureState = new AssistantUI_buyFeature();
    private AssistantUI_buyTaskPack m_buyTaskPackState = new AssistantUI_buyTaskPack();
    private AssistantUI_videoState m_videState = new AssistantUI_videoState();
    private AssistantUI_buyGold m_buyGoldState = new AssistantUI_buyGold();
    private AssistantUI_openBox m_openBoxState = new AssistantUI_openBox();
    private AssistantUI_rateState m_rateState = new AssistantUI_rateState();
    private AssistantUI_shareState m_shareState = new AssistantUI_shareState();

    /// <summary>
    /// The type tests run in order and the first match wins. Data of any other type, or null,
    /// leaves the current state and the widgets as they were.
    /// </summary>
    public void Init(object data)
    {
        if (data is Game)
        {
            SetAsSomeGameState(data);
        }
        else if (data is Feature)
        {
            SetState(m_buyFeatureState, data);
        }
        else if (data is TaskPack)
        {
            SetAsSomeTaskPackState(data as TaskPack);
        }
        else if (data is Achievement)
        {
            SetState(m_getAchievementState, data);
        }
        else if (data is GoldPack)
        {
            SetState(m_buyGoldState, data);
        }
        else if (data is string)
        {
            SetAsSomeOtherState(data as string);
        }
    }

    /// <summary>
    /// Precondition: Init must already have selected a state; otherwise m_currState is still null
    /// here.
    /// </summary>
    public void OnUseBtnDown()
    {
        m_currState.OnBtnUseDown();
    }

    /// <summary>
    /// The state is assigned before its Init is called, so it is already current while it fills the
    /// widgets.
    /// </summary>
    private void SetState(IAssistantState state, object data)
    {
        m_currState = state;
        m_currState.Init(this, data);
    }

    private void SetAsSomeGameState(object data)
    {
        // Owned games get the play card and all others get the purchase card, based on the user's
        // game list at the moment Init runs.
        if (SingletonGameObject<User>.Instance.HasGame((data as Game).id))
        {
            SetState(m_freeGameState, data);
        }
        else
        {
            SetState(m_buyGameState, data);
        }
    }

    private void SetAsSomeTaskPackState(TaskPack pack)
    {
        // The "VideoPack" name check comes first, so that pack always shows the video card
        // whatever its cooldown.
        if (pack.name == "VideoPack")
        {
            SetState(m_videState, pack);
        }
        else if (pack.cooldown > 0 && AppTimer.IsConnectedToServer)
        {
            if (pack.IsTimerEnded)
            {
                SetState(m_openBoxState, pack);
            }
            else
            {
                // While the timer is still running no state is set, so the previously shown card
                // and its button action stay in place.
                return;
            }
        }
        else
        {
            SetState(m_buyTaskPackState, pack);
        }
    }

    private void SetAsSomeOtherState(string str)
    {
        // Strings other than "Rate" and "Share" are ignored, the same as unknown types.
        if (str == "Rate")
        {
            SetState(m_rateState, str);
        }
        else if (str == "Share")
        {
            SetState(m_shareState, str);
        }
    }
}
/// <summary>
/// Each state's Init turns on the widgets it uses and turns off the other groups, because all
/// states share the same widgets and leftovers from the previous card would otherwise stay visible.
/// </summary>
public class AssistantUI_buyFeature : IAssistantState
{
    private Feature m_feature;

    public void Init(AssistantUI ui, object data)
    {
        m_feature = data as Feature;

        ui.m_mainIcon.gameObject.SetActive(true);
        ui.m_priceText.gameObject.SetActive(true);

        ui.m_btnMainText.gameObject.SetActive(false);
        ui.m_startsParrent.SetActive(false);
        ui.m_rateUsStars.SetActive(false);

        ui.m_mainIcon.sprite = m_feature.GetIconResource();
        ui.m_description.SetText(m_feature.GetGeneratedNameTranslate());
        ui.m_priceText.SetText(m_feature.CurrentPrice);
        // Feature prices are shown with the coin icon, while gold and task packs use the gem icon.
        ui.m_btnCurrencyIcon.sprite = ui.m_coinIcon;
    }

    public void OnBtnUseDown()
    {
        // Passes the stored feature to the feature description dialog instead of buying it here.
        EventManager.OpenDlgFeatureDescriptionBtnClick.SafeInvoke(m_feature, true);
    }
}
public class AssistantUI_buyGame : IAssistantState
{
    private Game m_game;
    private int m_gamePrice;

    public string GetDescription()
    {
        return m_game.GetDescriptionTranslate();
    }

    public Sprite GetIcon()
    {
        return ResourcesLoader.GetGameIconSprite(m_game.id);
    }

    public void Init(AssistantUI ui, object data)
    {
        m_game = data as Game;
        // The price is looked up for the number of active games plus one, which is the price of
        // the next game: with 3 active games, Balance is asked for the entry for 4.
        m_gamePrice = SingletonGameObject<Balance>.Instance.GetGamePricesFor(User.ActiveGames.Count + 1).price;

        ui.m_mainIcon.gameObject.SetActive(true);
        ui.m_priceText.gameObject.SetActive(true);

        ui.m_btnMainText.gameObject.SetActive(false);
        ui.m_startsParrent.SetActive(false);
        ui.m_rateUsStars.SetActive(false);

        ui.m_mainIcon.sprite = ResourcesLoader.GetGameIconSprite(m_game.id);
        ui.m_description.SetText(m_game.GetNameTranslate());
        // The stored price is reused by OnBtnUseDown, so the dialog receives the same value that
        // was shown.
        ui.m_priceText.SetText(m_gamePrice);
        ui.m_btnCurrencyIcon.sprite = ui.m_coinIcon;
    }

    public void OnBtnUseDown()
    {
        EventManager.OpenDlgAddGameBtnClick.SafeInvoke(m_game, m_gamePrice, true);
    }
}
public class AssistantUI_buyGold : IAssistantState
{
    private GoldPack m_goldPack;
    private Sprite m_goldSprite;

    public void Init(AssistantUI ui, object data)
    {
        m_goldPack = data as GoldPack;

        ui.m_mainIcon.gameObject.SetActive(true);
        ui.m_priceText.gameObject.SetActive(true);

        ui.m_btnMainText.gameObject.SetActive(false);
        ui.m_startsParrent.SetActive(false);
        ui.m_rateUsStars.SetActive(false);

        // Loaded on each Init and kept in a field because OnBtnUseDown passes the same sprite to
        // the buy-gold dialog.
        m_goldSprite = Resources.Load<Sprite>("shop/shop_gold_Gold2");

        ui.m_mainIcon.sprite = m_goldSprite;
        ui.m_description.SetText(m_goldPack.GetNameTranslate());
        ui.m_priceText.SetText(m_goldPack.price);
        ui.m_btnCurrencyIcon.sprite = ui.m_gemIcon;
    }

    public void OnBtnUseDown()
    {
        EventManager.OpenDlgBuyGoldBtnDown.SafeInvoke(m_goldPack, m_goldSprite, true);
    }
}
public class AssistantUI_buyTaskPack : IAssistantState
{
    private TaskPack m_pack;

    public void Init(AssistantUI ui, object data)
    {
        m_pack = data as TaskPack;

        ui.m_mainIcon.gameObject.SetActive(true);
        ui.m_priceText.gameObject.SetActive(true);

        ui.m_btnMainText.gameObject.SetActive(false);
        ui.m_startsParrent.SetActive(false);
        ui.m_rateUsStars.SetActive(false);

        // The buy, open and video task pack cards all use the "taskBox" sprite from Resources.
        ui.m_mainIcon.sprite = Resources.Load<Sprite>("taskBox");
        ui.m_description.SetText(m_pack.GetNameTranslate());
        ui.m_priceText.SetText(m_pack.price);
        ui.m_btnCurrencyIcon.sprite = ui.m_gemIcon;
    }

    public void OnBtnUseDown()
    {
        EventManager.OpenDlgBuyTaskPackBtnClick.SafeInvoke(m_pack, true);
    }
}
public class AssistantUI_freeGame : IAssistantState
{
    private Game m_game;

    public void Init(AssistantUI ui, object data)
    {
        m_game = data as Game;

        ui.m_mainIcon.gameObject.SetActive(true);
        ui.m_btnMainText.gameObject.SetActive(true);

        ui.m_priceText.gameObject.SetActive(false);
        ui.m_startsParrent.SetActive(false);
        ui.m_rateUsStars.SetActive(false);

        ui.m_mainIcon.sprite = ResourcesLoader.GetGameIconSprite(m_game.id);
        ui.m_description.SetText(m_game.GetNameTranslate());
        ui.m_btnMainText.SetText(Localization.Get("btn_play"));
    }

    public void OnBtnUseDown()
    {
        // Closes every open screen and clears the current task with nulls before loading the
        // game's scene, so the game starts as free play. The event is raised after the load has
        // been requested.
        DlgAbstract.CloseAllScreens();
        SingletonGameObject<TaskObject>.Instance.InitTask(null, null);
        SceneLoader.LoadScene(m_game.id);

        EventManager.FreePlayBtnDownEvent.SafeInvoke(m_game.id, false);
    }
}
public class AssistantUI_getAchievement : IAssistantState
{
    private AssistantUI m_ui;
    private Achievement m_achievement;
    private int m_gamePrice;

    public string GetDescription()
    {
        return null;
    }

    public Sprite GetIcon()
    {
        return ResourcesLoader.GetGameIconSprite(m_achievement.gameID);
    }

    public void Init(AssistantUI ui, object data)
    {
        m_achievement = data as Achievement;
        m_ui = ui;

        ui.m_btnMainText.gameObject.SetActive(true);
        ui.m_startsParrent.SetActive(true);

        ui.m_mainIcon.gameObject.SetActive(false);
        ui.m_priceText.gameObject.SetActive(false);
        ui.m_rateUsStars.SetActive(false);

        ui.m_description.SetText(m_achievement.GetGeneratedNameTranslate());
        ui.m_btnMainText.SetText(Localization.Get("btn_get"));

        // Star i is shown active when the awarded level is above i. For example, with level 2 and
        // three stars, stars 0 and 1 are active and star 2 is not.
        for (int i = 0; i < ui.m_stars.Length; i++)
        {
            ui.m_stars[i].sprite = m_achievement.GetAwardedLvl() > i ? ui.m_activeStar : ui.m_unactiveSprite;
        }
    }

    public void OnBtnUseDown()
    {
        // The gem effect starts at the button's position and uses the current award value, which
        // is read before OnGetAwardBtnDown runs at the end of the method.
        FlyObjectsEffect.Instance.ShowGemsEffect(m_ui.m_btnMainText.transform.position, m_achievement.GetCurrAwardValue());

        EventManager.GetAchievementBtnDownEvent.SafeInvoke(m_achievement, true);
        m_achievement.OnGetAwardBtnDown();
    }
}
public class AssistantUI_openBox : IAssistantState
{
    private TaskPack m_pack;
    private BoxUI m_box;

    public void Init(AssistantUI ui, object data)
    {
        m_pack = data as TaskPack;
        // Looks for the box widget on tab index 2, cast to TabTasks, whose TaskPack is the same
        // object as this pack. Array.Find returns null when no box matches.
        m_box = System.Array.Find((TabsController.instance.Tabs[2] as TabTasks).Boxes, IsBoxOfPack);

        ui.m_mainIcon.gameObject.SetActive(true);
        ui.m_btnMainText.gameObject.SetActive(true);

        ui.m_priceText.gameObject.SetActive(false);
        ui.m_startsParrent.SetActive(false);
        ui.m_rateUsStars.SetActive(false);

        ui.m_mainIcon.sprite = Resources.Load<Sprite>("taskBox");
        ui.m_description.SetText(m_pack.GetNameTranslate());
        ui.m_btnMainText.SetText(Localization.Get("phrase_open"));
    }

    public void OnBtnUseDown()
    {
        // With no matching box, the button does nothing.
        if (m_box != null)
        {
            m_box.OpenBoxFromAssistant();
        }
    }

    private bool IsBoxOfPack(BoxUI box)
    {
        return box.TaskPack == m_pack;
    }
}
public class AssistantUI_rateState : IAssistantState
{
    public void Init(AssistantUI ui, object data)
    {
        ui.m_btnMainText.gameObject.SetActive(true);
        ui.m_rateUsStars.SetActive(true);

        ui.m_priceText.gameObject.SetActive(false);
        ui.m_mainIcon.gameObject.SetActive(false);
        ui.m_startsParrent.SetActive(false);

        ui.m_description.SetText(Localization.Get("dlg_assistant_rateDesc"));
        ui.m_btnMainText.SetText(Localization.Get("dlg_settings_rateUsBtn"));
    }

    public void OnBtnUseDown()
    {
        // Marks the app as rated and closes all screens before raising the event and opening the
        // external URL.
        DlgRateUs.IsAlreadyRated = true;
        DlgAbstract.CloseAllScreens();
        EventManager.RateBtnDownEvent.SafeInvoke(true);
        Application.OpenURL("market://details?id=com.example.blockgame");
    }
}
public class AssistantUI_shareState : IAssistantState
{
    public void Init(AssistantUI ui, object data)
    {
        ui.m_mainIcon.gameObject.SetActive(true);
        ui.m_btnMainText.gameObject.SetActive(true);

        ui.m_priceText.gameObject.SetActive(false);
        ui.m_startsParrent.SetActive(false);
        ui.m_rateUsStars.SetActive(false);

        ui.m_mainIcon.sprite = ui.m_shareIcon;
        ui.m_description.SetText(Localization.Get("dlg_assistant_shareDesc"));
        ui.m_btnMainText.SetText(Localization.Get("dlg_settings_shareBtn"));
    }

    public void OnBtnUseDown()
    {
        // Stores the "AlreadyShared" flag through Data and closes all screens before the localized
        // share text is handed to ShareAndroid.
        Data.SetBool(true, "AlreadyShared");
        DlgAbstract.CloseAllScreens();
        EventManager.ShareBtnDownEvent.SafeInvoke(true);
        ShareAndroid share = new ShareAndroid();
        share.Share(Localization.Get("dlg_settings_shareText"));
    }
}
public class AssistantUI_videoState : IAssistantState
{
    private TaskPack m_pack;

    public void Init(AssistantUI ui, object data)
    {
        m_pack = data as TaskPack;

        ui.m_mainIcon.gameObject.SetActive(true);
        ui.m_btnMainText.gameObject.SetActive(true);

        ui.m_priceText.gameObject.SetActive(false);
        ui.m_startsParrent.SetActive(false);
        ui.m_rateUsStars.SetActive(false);

        ui.m_mainIcon.sprite = Resources.Load<Sprite>("taskBox");
        ui.m_description.SetText(m_pack.GetNameTranslate());
        ui.m_btnMainText.SetText(Localization.Get("btn_watch"));
    }

    public void OnBtnUseDown()
    {
        // Hands the pack to the rewarded dialog of MainMenuDialogs instead of acting here.
        MainMenuDialogs.instance.RewardedDlg.OpenDlg(m_pack, true);
    }
}
