/*
 * Forwards game, shop and tutorial events from EventManager to Analytics.LogEvent, each under a
 * fixed event name with parameters taken from the event arguments or from the current User state.
 * Awake first configures the GoogleAnalyticsV3 component from the application identity and then
 * subscribes every handler once in InitData. The object survives scene loads, so the handlers keep
 * logging for the whole session. One group of handlers is different: a successful in-app purchase
 * switches on a short follow-up trail. Through StorePaymentSteps, it logs the next five task-pack
 * purchases or timer speed-ups under that purchase's id.
 */
using UnityEngine;
using System;
using UnityEngine.Purchasing;

public class AnalyticsMonitor : MonoBehaviour
{
    /// <summary>
    /// Id of the most recent successful in-app purchase, stamped on each payment_steps event that
    /// follows it.
    /// </summary>
    private string s_IAPid;
    /// <summary>
    /// Counts the payment_steps events logged since the last successful purchase; StorePaymentSteps
    /// stops tracking when it reaches 5.
    /// </summary>
    private int s_paymentStep;
    /// <summary>
    /// Has to be assigned before Awake runs, because Awake writes to it without a null check.
    /// </summary>
    public GoogleAnalyticsV3 GoogleAnalyticsV3;

    private void Awake()
    {
        // Identity and logging settings are written before the launch event is sent, so that event
        // carries the application's identifier, version and product name.
        GoogleAnalyticsV3.bundleIdentifier = Application.identifier;
        GoogleAnalyticsV3.bundleVersion = Application.version;
        GoogleAnalyticsV3.productName = Application.productName;
        GoogleAnalyticsV3.sendLaunchEvent = true;
        GoogleAnalyticsV3.logLevel = GoogleAnalyticsV3.DebugMode.VERBOSE;
        // Keeping this object across scene loads also keeps the EventManager subscriptions below
        // alive, so events raised in later scenes are still logged.
        DontDestroyOnLoad(gameObject);
        InitData();
    }

    /// <summary>
    /// Every handler here is an anonymous lambda that is never stored, so none of them can be
    /// unsubscribed later; running this method a second time would log each event twice.
    /// </summary>
    private void InitData()
    {
        // A gold purchase is logged with the gold amount and pack price; from_assistant records
        // whether the purchase came through the assistant path.
        EventManager.GoldWasBoughtEvent += (goldPack, isAssistant) =>
        {
            Analytics.LogEvent("buy_gold",
                new AnalyticParameter("amount", goldPack.addGold),
                new AnalyticParameter("ParameterValue", goldPack.price),
                new AnalyticParameter("from_assistant", isAssistant));
        };
        // The feature id is built as gameID_id, so features with the same id in different games
        // stay distinct; for gameID 3 and id 7 it is "3_7".
        EventManager.Analitycs_FeatureBoughtEvent += (feature, isAssistant) =>
        {
            Analytics.LogEvent("buy_feature",
                new AnalyticParameter("featureId", feature.gameID + "_" + feature.id),
                new AnalyticParameter("ParameterValue", feature.CurrentPrice),
                new AnalyticParameter("from_assistant", isAssistant));
        };
        EventManager.TaskPackWasBoughtEvent += (taskPack, isAssistant) =>
        {
            Debug.Log("buy_tasks_pack, from_assistant: " + isAssistant);
            Analytics.LogEvent("buy_tasks_pack",
                new AnalyticParameter("taskPackId", taskPack.id),
                new AnalyticParameter("ParameterValue", taskPack.price),
                new AnalyticParameter("from_assistant", isAssistant));
        };
        // ParameterValue is the achievement's current level at the moment the button is pressed.
        EventManager.GetAchievementBtnDownEvent += (ach, isAssistant) =>
        {
            Analytics.LogEvent("get_achivement",
                new AnalyticParameter("achievementID", ach.gameID + "_" + ach.id),
                new AnalyticParameter("ParameterValue", ach.GetCurrLevel()),
                new AnalyticParameter("from_assistant", isAssistant));
        };
        // All task events use GenerateTaskID, so the id says whether the task is a total or timer
        // task, along with its XP and gold rewards.
        EventManager.TaskWasSkippedEvent += (task) =>
        {
            Analytics.LogEvent("skip_task",
                new AnalyticParameter("task_id", GenerateTaskID(task)),
                new AnalyticParameter("xp", task.AwardXP),
                new AnalyticParameter("gold", task.AwardGold));
        };              
        EventManager.TaskRemovedByBtnEvent += (task) =>
        {
            Analytics.LogEvent("task_removedByBtn",
                new AnalyticParameter("task_id", GenerateTaskID(task)),
                new AnalyticParameter("xp", task.AwardXP),
                new AnalyticParameter("gold", task.AwardGold));
        };
   
        EventManager.FreePlayBtnDownEvent += (gameId, isAssistant) =>
        {
            Analytics.LogEvent("free_play",
                new AnalyticParameter("game_id", gameId),
                new AnalyticParameter("from_assistant", isAssistant)
                );
        };
        EventManager.StartTaskEvent += (task) =>
        {
            Analytics.LogEvent("start_task",
                new AnalyticParameter("task_id", GenerateTaskID(task)),
                new AnalyticParameter("xp", task.AwardXP),
                new AnalyticParameter("gold", task.AwardGold));
        };
        // Completing a task sends two events: complete_task with the task details, and
        // earning_exp, which credits the awarded XP to the task's game.
        EventManager.CompleteTaskEvent += (task) =>
        {
            Analytics.LogEvent("complete_task",
                new AnalyticParameter("task_id", GenerateTaskID(task)),
                new AnalyticParameter("xp", task.AwardXP),
                new AnalyticParameter("gold", task.AwardGold));

            Analytics.LogEvent("earning_exp",
                new AnalyticParameter("game_id", task.gameID),
                new AnalyticParameter("ParameterValue", task.AwardXP));
        };
        EventManager.TaskWasFailedEvent += (task) =>
        {
            Analytics.LogEvent("fail_task",
                new AnalyticParameter("task_id", GenerateTaskID(task)),
                new AnalyticParameter("xp", task.AwardXP),
                new AnalyticParameter("gold", task.AwardGold));
        };
        EventManager.RestartTaskEvent += (task) =>
        {
            Analytics.LogEvent("restart_task",
                new AnalyticParameter("task_id", GenerateTaskID(task)),
                new AnalyticParameter("xp", task.AwardXP),
                new AnalyticParameter("gold", task.AwardGold));
        };        
        EventManager.CoinsEarningEvent += (source, count) =>
        {
            Analytics.LogEvent("coin_earning",
                new AnalyticParameter("ParameterValue", count),
                new AnalyticParameter("source", source));
        };
        EventManager.GemsEarningEvent += (source, count) =>
        {
            Analytics.LogEvent("crystal_earning",
                new AnalyticParameter("ParameterValue", count),
                new AnalyticParameter("source", source));
        };
        // The slot count is read from User.Instance when the event fires, not from the event
        // arguments, so it shows whatever count the user holds at that moment.
        EventManager.SlotWasBoughtEvent += (price) =>
        {
            Analytics.LogEvent("buy_slot",
                new AnalyticParameter("ParameterValue", User.Instance.PurchasedSlotsCount),
                new AnalyticParameter("price", price));

        };
        // games_count likewise reads User.ActiveGames at the moment of the event.
        EventManager.GameWasBougthEvent += (game, isAssistant) =>
        {
            Analytics.LogEvent("select_content",
                new AnalyticParameter("content_type", "game"),
                new AnalyticParameter("item_id", game.id),
                new AnalyticParameter("games_count", User.ActiveGames.Count),
                new AnalyticParameter("from_assistant", isAssistant));
        };
        // The event argument l is not used; the level comes from User.Instance.CurrentLevel.
        EventManager.LevelUpEvent += (l) =>
        {
            Analytics.LogEvent("player_level_up",
                new AnalyticParameter("level", User.Instance.CurrentLevel.levelValue),
                new AnalyticParameter("character", User.ActiveGames.Count));
        };
        // The logged value is the pack's current speed-up price, taken from GetSpeedUpPrice when
        // the event fires.
        EventManager.TimerHasBeenSpeedUppedEvent += (tp) =>
        {
            Analytics.LogEvent("speedup_task",
                new AnalyticParameter("ParameterValue", tp.GetSpeedUpPrice()),
                new AnalyticParameter("pack_id", tp.id));
        };
        EventManager.BtnOnRateUsDlgDownEvent += (btnName, count) =>
        {
            Analytics.LogEvent("rate_game",
                new AnalyticParameter("rate", btnName),
                new AnalyticParameter("dialog_num", count));
        };
        EventManager.RateBtnDownEvent += (isAssistant) =>
        {
            Analytics.LogEvent("rateUs_btn_down",
                new AnalyticParameter("from_assistant", isAssistant));
        };
        EventManager.PostRecordEvent += (record) =>
        {
            Analytics.LogEvent("post_score",
                new AnalyticParameter("score", record.RecordValue),
                new AnalyticParameter("character", record.GameID));
        };
        // A successful purchase starts a new payment trail: it stores the purchase id and restarts
        // the step count at 0. Removing the handlers before adding them keeps each event
        // subscribed exactly once, because removing an absent delegate does nothing in C#. A
        // second purchase during an open trail therefore restarts it instead of doubling it.
        EventManager.SuccessfulIAPEvent += (IAPid) =>
        {
            s_IAPid = IAPid;
            s_paymentStep = 0;
            // TaskPackWasBoughtEvent binds to the two-argument overload of StorePaymentSteps and
            // TimerHasBeenSpeedUppedEvent to the one-argument overload; C# picks the overload that
            // matches each event's delegate type.
            EventManager.TaskPackWasBoughtEvent -= StorePaymentSteps;
            EventManager.TimerHasBeenSpeedUppedEvent -= StorePaymentSteps;
            EventManager.TaskPackWasBoughtEvent += StorePaymentSteps;
            EventManager.TimerHasBeenSpeedUppedEvent += StorePaymentSteps;
        };
        EventManager.CoinsSpendingEvent += (item, price) =>
        {
            Analytics.LogEvent("spend_virtual_currency",
                new AnalyticParameter("item_name", item),
                new AnalyticParameter("virtual_currency_name", "coins"),
                new AnalyticParameter("value", price));
        };
        EventManager.GemsSpendingEvent += (item, price) =>
        {
            Debug.Log("Item Gems" + item);
            Analytics.LogEvent("spend_virtual_currency",
                new AnalyticParameter("item_name", item),
                new AnalyticParameter("virtual_currency_name", "gems"),
                new AnalyticParameter("value", price));
        };
        // value is the store's localized price text, not a number, and coupon carries the product
        // definition id.
        EventManager.EcommercePurchaseEvent += (args) =>
        {       
            Analytics.LogEvent("ecommerce_purchase",
                new AnalyticParameter("transaction_id", args.purchasedProduct.transactionID),
                new AnalyticParameter("currency", args.purchasedProduct.metadata.isoCurrencyCode),
                new AnalyticParameter("value", args.purchasedProduct.metadata.localizedPriceString),
                new AnalyticParameter("coupon", args.purchasedProduct.definition.id));
        };
        EventManager.TutorialScenarioStartEvent += (ts) =>
        {
            Analytics.LogEvent("tutorial_custom_start",
                new AnalyticParameter("tutorial_id", ts));
        };
        EventManager.TutorialScenarioEndEvent += (ts) =>
        {
            Analytics.LogEvent("tutorial_custom_complete",
                new AnalyticParameter("tutorial_id", ts));
        };
        EventManager.BtnSupportDownEvent += () =>
        {
            Analytics.LogEvent("push_support",
                new AnalyticParameter("source", "user_settings"));
        };
        EventManager.GoToShopEvenet += (source) =>
        {
            Analytics.LogEvent("forward_to_shop",
                new AnalyticParameter("source", source));
        };

        EventManager.StartIAPEvent += (id) =>
        {
            Analytics.LogEvent("start_purchase",
                new AnalyticParameter("purchase_id", id));
        };
        // Here the achievement id is id_level, unlike get_achivement above, which uses gameID_id.
        EventManager.AchievementCompletedEvent += (ach) =>
        {
            Analytics.LogEvent("unlock_achievement",
                new AnalyticParameter("achievement_id", ach.id + "_" + ach.GetCurrLevel()));
        };
        EventManager.OpenDlgGameHelpBtnDown += (game) =>
        {
            Analytics.LogEvent("open_help",
                new AnalyticParameter("source", game.id));
        };
        EventManager.SpeedUpVideoEvent += (isAssistant) =>
        {
            Analytics.LogEvent("btn_watchVideo",
                new AnalyticParameter("from_assistant", isAssistant));
        };
        EventManager.ShareBtnDownEvent += (isAssistant) =>
        {
            Analytics.LogEvent("btn_share",
                new AnalyticParameter("from_assistant", isAssistant));
        };

        EventManager.BoxWasOpenedEvent += (pack, isAssistant) =>
        {
            Analytics.LogEvent("box_open",
                new AnalyticParameter("taskPackId", pack.name),
                new AnalyticParameter("from_assistant", isAssistant));
        };

        EventManager.CloseSpeedUpDlgBtnDownEvent += () =>
        {
            Analytics.LogEvent("speedup_no");
        };

        EventManager.FirstTutorialStart += () => { Analytics.LogEvent("tutorial_begin"); };
        EventManager.FirstTutorialEnd += () => { Analytics.LogEvent("tutorial_complete"); };   
        EventManager.BadProfileEvent += () => { Analytics.LogEvent("bad_profile"); };
    }
    /// <summary>
    /// Logs one step of the trail started by the last successful purchase, then advances the
    /// counter. With s_paymentStep at 4, this call logs step_num 4 and raises the counter to 5.
    /// Both events are then unsubscribed, so a trail holds at most five steps, numbered 0 to 4.
    /// </summary>
    private void StorePaymentSteps(TaskPack tp)
    {
        Analytics.LogEvent("payment_steps",
             new AnalyticParameter("purchase_id", s_IAPid),
             new AnalyticParameter("step_num", s_paymentStep),
             new AnalyticParameter("item", tp.id),
             new AnalyticParameter("money_count", tp.price));
        s_paymentStep++;
        if (s_paymentStep >= 5)
        {
            EventManager.TaskPackWasBoughtEvent -= StorePaymentSteps;
            EventManager.TimerHasBeenSpeedUppedEvent -= StorePaymentSteps;
        }
    }
    /// <summary>
    /// Adapter whose signature matches TaskPackWasBoughtEvent; the assistant flag is dropped and
    /// the step is logged like a timer speed-up.
    /// </summary>
    private void StorePaymentSteps(TaskPack tp, bool isAssistant)
    {
        StorePaymentSteps(tp);
    }
    /// <summary>
    /// IsTotal is checked first, so a task flagged both total and timer gets the "_total" suffix.
    /// Task id 12 flagged as timer gives "12_timer", and a task with neither flag gives just "12".
    /// </summary>
    private string GenerateTaskID(Task task)
    {
        var taskID = task.id.ToString();
        if (task.IsTotal)
        {
            taskID += "_total";
        }
        else if (task.IsTimer)
        {
            taskID += "_timer";
        }
        return taskID;

    }
}
