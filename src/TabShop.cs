/*
 * Runs every purchase in the shop tab. Each Buy method checks the player's gems or coins against
 * the price. On success it changes the balance, grants the item and raises the purchase and
 * spending events. Otherwise it opens the go-to-shop dialog, naming the section that sells the
 * missing currency. Init prepares all three sections together, and the GoTo methods scroll the
 * tab's vertical slider to a section. Gold packs can also be bought through the
 * TryBuyGoldPackBtnDown event, which is handled only while the component is enabled.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(VerticalAutoSlider))]
public class TabShop : TabAbstract
{
    #region singleton
    /// <summary>
    /// Set by the first instance to wake; any later copy destroys its own GameObject.
    /// </summary>
    public static TabShop instance;

    #endregion

    #region events

    public static System.Action<TaskUI> UnlockTimerTaskEvent;

    public static System.Action<TaskUI> SkipTimerTaskEvent;
    #endregion

    #region Structure

    [SerializeField]
    [Header("Shop Sections")]
    GemsShopSection m_gemsSections;
    [SerializeField]
    GoldShopSection m_goldSection;
    [SerializeField]
    TasksShopSection m_tasksSection;

    /// <summary>
    /// Member names are passed to the dialog as strings, so renaming a member changes the section
    /// name the dialog receives.
    /// </summary>
    enum Sections
    {
        Gems,
        Gold,
        Tasks,
        Games
    }

    DlgGoToShop GoToShopDlg
    {
        get
        {
            return MainMenuDialogs.instance.GoToShop;
        }
    }

    public GemsShopSection GemsSection
    {
        get { return m_gemsSections; }
    }

    public GoldShopSection GoldSection
    {
        get { return m_goldSection; }
    }

    public TasksShopSection TasksSection
    {
        get { return m_tasksSection; }
    }

    public static Color AvaliableColor
    {
        get
        {
            return Color.white;
        }
    }

    public static Color UnavaliableColor
    {
        get
        {
            return new Color32(250, 120, 120, 255);
        }
    }

    #endregion

    #region MonoBehaviour
    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
        else if (instance != this)
        {
            // This destroys the whole GameObject, not just this component.
            Destroy(this.gameObject);
        }
    }

    void OnEnable()
    {
        // Unsubscribing in OnDisable keeps a disable and re-enable cycle from adding BuyGold to
        // the event twice.
        EventManager.TryBuyGoldPackBtnDown += BuyGold;
    }

    void OnDisable()
    {
        EventManager.TryBuyGoldPackBtnDown -= BuyGold;
    }
    #endregion

    public override void Init()
    {
        m_gemsSections.InitSection();
        m_goldSection.InitSection();
        m_tasksSection.InitSection();
    }

    public void BuyGame(Game game, int price, bool isAssistant)
    {
        // Games are paid in coins. Along with the game, the player receives the task from
        // game.GetBonusTask().
        if (User.Gold >= price)
        {
            SingletonGameObject<User>.Instance.ChangeGold(-price);
            SingletonGameObject<User>.Instance.AddGame(game);
            SingletonGameObject<User>.Instance.AddTasks(new List<Task> { game.GetBonusTask() });
            EventManager.SuccessfulPurchaseEvent.SafeInvoke();
            EventManager.CoinsSpendingEvent.SafeInvoke("game", price);
            EventManager.GameWasBougthEvent.SafeInvoke(game, isAssistant);
        }
        else
        {
            GoToShopDlg.OpenDlg(Sections.Gold.ToString(), "Attempt_to_buy: game");

        }
    }

    public void BuyTaskPack(TaskPack pack, bool isAssistant)
    {
        // The pack price is a double. It is compared as a double, but the gems deducted and
        // reported are cast to int.
        double gemCost = pack.price;
        if (User.Gems >= gemCost)
        {
            SingletonGameObject<User>.Instance.ChangeGems(-(int)gemCost);
            List<Task> tasks = pack.OpenPack();
            SingletonGameObject<User>.Instance.AddTasks(tasks);
            EventManager.TaskPackWasBoughtEvent.SafeInvoke(pack, isAssistant);
            EventManager.SuccessfulPurchaseEvent.SafeInvoke();
            EventManager.GemsSpendingEvent.SafeInvoke("buyTaskPack", (int)gemCost);
        }
        else
        {
            GoToShopDlg.OpenDlg(Sections.Gems.ToString(), "Attempt_to_buy: tasksPack");

        }
    }

    public void BuyGold(GoldPack goldPack, Button btn, bool isAssistant)
    {
        // Gold packs are paid in gems. The coins are added before the gems are taken.
        if (User.Gems >= goldPack.price)
        {
            SingletonGameObject<User>.Instance.ChangeGold(goldPack.addGold);
            SingletonGameObject<User>.Instance.ChangeGems(-(int)goldPack.price);
            EventManager.SuccessfulPurchaseEvent.SafeInvoke();
            EventManager.GoldWasBoughtEvent.SafeInvoke(goldPack, isAssistant);
            EventManager.CoinsEarningEvent.SafeInvoke("buyGoldPack", goldPack.addGold);
            EventManager.GemsSpendingEvent.SafeInvoke("buyGoldPack", (int)goldPack.price);
            
            // The coin effect starts at the pressed button's position, so btn must not be null.
            FlyObjectsEffect.Instance.ShowCoinsEffect(btn.transform.position, goldPack.addGold);
        }
        else
        {
            GoToShopDlg.OpenDlg(Sections.Gems.ToString(), "Attempt_to_buy: goldPack");

        }
    }

    public void BuyFeature(Feature feature, bool isAssistant)
    {
        if (User.Gold >= feature.CurrentPrice)
        {
            // These events are raised before feature.BuyFeature runs. The spending label is built
            // from the game and feature ids, for example "Feature[3_7]".
            EventManager.CoinsSpendingEvent.SafeInvoke(string.Format("Feature[{0}_{1}]", feature.gameID, feature.id), feature.CurrentPrice);
            EventManager.Analitycs_FeatureBoughtEvent.SafeInvoke(feature, isAssistant);
            EventManager.SuccessfulPurchaseEvent.SafeInvoke();

            feature.BuyFeature();
            // Only a feature with task IDs can grant a task. All screens are closed before that
            // task is added.
            if (feature.taskIDs != null)
            {
                Task t = feature.GetCurrentTask();
                if (t != null)
                {
                    DlgAbstract.CloseAllScreens();
                    SingletonGameObject<User>.Instance.AddTasks(new List<Task> { t });
                }
            }
        }
        else
        {
            GoToShopDlg.OpenDlg(Sections.Gold.ToString(), "Attempt_to_buy: feature");
        }
    }

    public void SpeedUpTimerPack(TaskPack pack)
    {
        // The cost is read once and used for the check, the event and the deduction.
        int cost = pack.GetSpeedUpPrice();

        if (User.Gems >= cost)
        {
            pack.SpeedUpTimer();
            EventManager.TimerHasBeenSpeedUppedEvent.SafeInvoke(pack);
            EventManager.GemsSpendingEvent.SafeInvoke("speedUpTimer", cost);
            SingletonGameObject<User>.Instance.ChangeGems(-cost);

        }
        else
        {
            GoToShopDlg.OpenDlg(Sections.Gems.ToString(), "Attempt_to_buy: speedUpTimer");
        }

    }

    public void GoToGems()
    {
        // Gems scrolls to slider position 1, and tasks and games both scroll to 0. Gold instead
        // scrolls to its section's rect.
        MyAutoSlider.GoTo(1f);
    }

    public void GoToGold()
    {
        MyAutoSlider.GoTo(m_goldSection.Rect);
    }

    public void GoToTasks()
    {
        MyAutoSlider.GoTo(0f);
    }

    public void GoToGames()
    {
        MyAutoSlider.GoTo(0f);
    }

}
