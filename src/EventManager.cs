/*
 * Central hub of static Action delegates through which components publish and observe game events
 * without holding references to each other. Subscribers attach with += and should detach with -=,
 * as the badge counters do in OnDisable, because a static field keeps every handler's target
 * reachable. A field with no subscribers is null, so invoking it directly would throw
 * NullReferenceException.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Purchasing;
using UnityEngine.UI;

public class EventManager 
{
    #region Default Events

    public static Action<int> TabHasBeenOpenedEvent;
    public static Action TabSlidingEvent;
    /// <summary>
    /// Currency and experience events carry an int; the shop counters ignore it and read User state
    /// again.
    /// </summary>
    public static Action<int> GemsHadBeenChangedOnEvent;
    public static Action<int> GoldHadBeenChangedOnEvent;
    public static Action<int> ExpHadBeenChangedOnEvent;
    public static Action<Game> GameHasBeenAddedEvent;
    public static Action<Level> LevelUpEvent;
    /// <summary>
    /// ActiveTasksCounter listens to the added, removed, skipped and timer-unlocked task events to
    /// recount.
    /// </summary>
    public static Action<Task> TaskHasBeenRemovedEvent;
    public static Action<List<Task>> NewTasksHadBeenAddedEvent;
    public static Action<string> NewTimerTaskHasBeenAddedEvent;
    public static Action<Feature> FeatureHasBeenBoughtEvent;
    public static Action<Achievement> AchievementCompletedEvent;
    public static Action<Achievement> AchievementWasAwardedEvent;
    public static Action<Feature> NewFeatureHasBeenOpenedEvent;
    public static Action<Button> ButtonClickEvent;
    public static Action<DlgAbstract> DlgHasBeenOpenedEvent;
    public static Action AllDlgsClosedEvent;
    public static Action FlyObjectEvent;
    public static Action SuccessfulPurchaseEvent;
    public static Action<TaskPack> TimerTaskUnlockedEvent;
    public static Action<bool> ChangeHintStateEvent;
    public static Action<bool> ChangeMusicStateEvent;
    public static Action<bool> ChangeSoundsStateEvent;
    public static Action<bool> ChangeNotificationsStateEvent;
    public static Action<bool> ChangeAssistantStateEvent;
    public static Action<TutorialScenario> TutorialScenarioStartEvent;
    public static Action<TutorialScenario> TutorialScenarioEndEvent;
    public static Action<int, TutorialScenario> ChangeTutorialStepEvent;
    public static Action<int> ChangeScoreEvent;
    public static Action<string> UserNameHasBeenChangedEvent;

    /// <summary>
    /// Tutorial mask events: move with two Vector2 values, show, and hide.
    /// </summary>
    public static Action<Vector2, Vector2> MoveTutorialMaskEvent;
    public static Action ShowMaskEvent;
    public static Action HideMaskEvent;
    public static Action HideAllScreenEvent;

	/// <summary>
	/// Requests raised by buttons to open dialogs; each carries the object the dialog is about.
	/// </summary>
	public static Action<Feature, bool> OpenDlgFeatureDescriptionBtnClick;
	public static Action<Game, int, bool> OpenDlgAddGameBtnClick;
	public static Action<TaskPack, bool> OpenDlgBuyTaskPackBtnClick;
	public static Action<GoldPack, Sprite, bool> OpenDlgBuyGoldBtnDown;
	public static Action<GoldPack,Button, bool> TryBuyGoldPackBtnDown;
	public static Action<TaskUI> OpenDlgSkipTimerTaskBtnDown;
	public static Action<TaskPack> OpenDlgSpeedUpTimerTaskBtnDown;
	public static Action<Game> OpenDlgFeaturesBtnDown;
	public static Action<Game> OpenDlgGameHelpBtnDown;
	public static Action<Game> OpenDlgRecordBtnDown;
	public static Action OpenDlgInutNameBtnDown;
	/// <summary>
	/// Purchase events that carry a string identifying the purchase.
	/// </summary>
	public static Action<string> StartIAPEvent;
    public static Action<string> SuccessfulIAPEvent;
	public static Action<TaskPack> TimerHasBeenSpeedUppedEvent;
	public static Action<GoldPack,bool> GoldWasBoughtEvent;
	public static Action<Task> TaskWasSkippedEvent;
	/// <summary>
	/// Task lifecycle events from start through progress, completion, failure, restart and removal.
	/// </summary>
	public static Action<Task> StartTaskEvent;
	public static Action<int> MakeProgressTaskEvent;
	public static Action<Task> CompleteTaskEvent;
	public static Action<Task> TaskWasFailedEvent;
	public static Action<Task> RestartTaskEvent;
	public static Action<Task> TaskRemovedByBtnEvent;
	/// <summary>
	/// Currency flow events that pair a string with an amount.
	/// </summary>
	public static Action<string, int> CoinsEarningEvent;
	public static Action<string, int> CoinsSpendingEvent;
	public static Action<string, int> GemsEarningEvent;
	public static Action<string, int> GemsSpendingEvent;
	public static Action<string> GoToShopEvenet;
	public static Action FirstInitEvent;
    public static Action<string, int> BtnOnRateUsDlgDownEvent;
    public static Action<bool> RateBtnDownEvent;
    public static Action CloseSpeedUpDlgBtnDownEvent;
    public static Action BtnSupportDownEvent;
    public static Action<Record> PostRecordEvent;

    public static Action FirstTutorialStart;
    public static Action FirstTutorialEnd;

    /// <summary>
    /// Carries Unity Purchasing's PurchaseEventArgs for a store purchase.
    /// </summary>
    public static Action<PurchaseEventArgs> EcommercePurchaseEvent;

    public static Action<bool> SpeedUpVideoEvent;

    public static Action<int, bool> FreePlayBtnDownEvent;

    public static Action BadProfileEvent;
    public static Action<bool> ShareBtnDownEvent;

    /// <summary>
    /// From here, purchase and reward events pair the item with a bool flag, except the gems pack,
    /// timer task and slot events.
    /// </summary>
    public static Action<Game,bool> GameWasBougthEvent;
    public static Action<TaskPack, bool> BoxWasOpenedEvent;
	public static Action<Achievement,bool> GetAchievementBtnDownEvent;
    public static Action<Feature,bool> Analitycs_FeatureBoughtEvent;
    public static Action<GemsPack> GemsPackWasBoughtEvent;
    public static Action<TaskPack> TimerTaskkWasBoughtEvent;
	public static Action<TaskPack,bool> TaskPackWasBoughtEvent;
	public static Action<int> SlotWasBoughtEvent;
    public static Action RollbackSaveFiguresEvent;

    #endregion
}
