/*
 * Defines the scenario ids and the base lifecycle that every tutorial scenario shares.
 * StartTutorial subscribes to click-driven and tab events, enters step 1 and announces the start.
 * EndTutorial unsubscribes, announces the end and stores the finished flag.
 */
using UnityEngine;

public enum TutorialScenario
{
    TaskWithGameForGold,
    TaskWithGameForCrate,
    TaskWithLikesForGold,
    TaskWithLikesForCrate,
    BuyTasksPack,
    BuyFeature,
    OpenBox,
    AddGame,
    KeepPlaying,
    SpeedUpTask,
    GetAchievement,
    SeeTask,
    QuadisTutorial,
    PentasTutorial,
    HexusTutorial,
    MonixTutorial,
    PentaminoTutorial,
    QuadrominoTutorial
}

public abstract class TutorialScenarioAbstract : MonoBehaviour
{
    [SerializeField] private MessagePopup[] m_messages;

    public int CurrentStep { get; protected set; }
    public abstract TutorialScenario MyScenario { get; }
    /// <summary>
    /// Persisted in Data under the enum name, so a scenario finished once stays finished across
    /// sessions.
    /// </summary>
    public virtual bool IsEnd
    {
        get { return Data.GetBool(MyScenario.ToString()); }
        set { Data.SetBool(value, MyScenario.ToString()); }
    }

    public virtual void StartTutorial()
    {
        SetTutorialStepOnClick.SetTutorialStepEvent += OnSetTutorialStepEvent;
        EventManager.TabHasBeenOpenedEvent += OnTabHasBeenOpened;
        // Step 1 runs before TutorialScenarioStartEvent, so listeners see the first step's state
        // already applied.
        SetStep(1);

        EventManager.TutorialScenarioStartEvent.SafeInvoke(MyScenario);
    }

    public virtual void EndTutorial()
    {
        SetTutorialStepOnClick.SetTutorialStepEvent -= OnSetTutorialStepEvent;
        EventManager.TabHasBeenOpenedEvent -= OnTabHasBeenOpened;

        EventManager.TutorialScenarioEndEvent.SafeInvoke(MyScenario);

        IsEnd = true;
    }

    /// <summary>
    /// Indexes outside m_messages are ignored rather than thrown on.
    /// </summary>
    public void ShowMessage(int messageIndex)
    {
        if (messageIndex < 0 || messageIndex >= m_messages.Length)
            return;
        m_messages[messageIndex].Show();
    }

    public void CloseMessage(int messageIndex)
    {
        if (messageIndex < 0 || messageIndex >= m_messages.Length)
            return;
        m_messages[messageIndex].Close();
    }

    /// <summary>
    /// Every step change raises ChangeTutorialStepEvent, which drives SetActiveOnTutorialStep and
    /// SetEnableOnStepTutorial; subclasses call this before their own step work.
    /// </summary>
    public virtual void SetStep(int step)
    {
        CurrentStep = step;
        EventManager.ChangeTutorialStepEvent.SafeInvoke(CurrentStep, MyScenario);
    }

    /// <summary>
    /// Click broadcasts for other scenarios are filtered out here.
    /// </summary>
    protected void OnSetTutorialStepEvent(int step, TutorialScenario scenario)
    {
        if (scenario == MyScenario)
        {
            SetStep(step);
        }
    }

    protected abstract void OnTabHasBeenOpened(int tabIndex);

    public abstract bool CanIStartTutorial();
}
