/*
 * Walks the player through buying a task pack in five steps, each entered through SetStep, which
 * the base class also reaches from SetTutorialStepOnClick clicks for this scenario. Step 1 locks
 * tab sliding on tab 2 and leaves only GoToTasksSection_btn enabled under a mask and pointing
 * hand. Its click sets step 2, which clears that guidance. Opening tab 0 then sets step 3, a black
 * screen with message 1. Step 4 is set from outside this class and limits the shop to its first
 * task-pack button, whose click sets step 5 to restore everything and end the scenario.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scenario5_BuyTaskPack : TutorialScenarioAbstract
{
    private Button[] m_buttonsOnShopTab;
    private Button[] m_buttonsOnTasksTab;
    private Button[] m_taskPacksSectionButtons;
    private Button m_activeButton;

    public override TutorialScenario MyScenario
    {
        get { return TutorialScenario.BuyTasksPack; }
    }

    /// <summary>
    /// base.SetStep runs first so CurrentStep is stored and step listeners hear
    /// ChangeTutorialStepEvent before the step's own work; a value outside 1 to 5 only raises that
    /// event.
    /// </summary>
    public override void SetStep(int step)
    {
        base.SetStep(step);
        switch (CurrentStep)
        {
            case 1:
                Step_1();
                break;
            case 2:
                Step_2();
                break;
            case 3:
                Step_3();
                break;
            case 4:
                Step_4();
                break;
            case 5:
                Step_5();
                break;
        }
    }

    #region Steps implementation
    private void Step_1()
    {
        TabsController.instance.OpenTabImmediately(2);
        TabsController.instance.SetHorizontalSliding(false);
        TabsController.instance.SetSliderTabsActive(false);

        // Every Button under tab 2 is kept so Step_2 can re-enable all of them.
        m_buttonsOnTasksTab = TabsController.instance.Tabs[2].GetComponentsInChildren<Button>();
        for(int i = 0; i < m_buttonsOnTasksTab.Length; i++)
        {
            // Only the exact name stays enabled; if several buttons share it, each gets the
            // listener and the last one found becomes m_activeButton.
            m_buttonsOnTasksTab[i].enabled = m_buttonsOnTasksTab[i].name == "GoToTasksSection_btn";
            if(m_buttonsOnTasksTab[i].enabled)
            {
                m_activeButton = m_buttonsOnTasksTab[i];
                m_buttonsOnTasksTab[i].onClick.AddListener(OnGoToTasksSectionBtnDown);
            }
        }

        MoveHandOnTutorialStep.MoveHandEvent(m_activeButton.transform.position);
        MoveHandOnTutorialStep.ShowClickEvent.SafeInvoke();

        ShowMessage(0);
        EventManager.MoveTutorialMaskEvent.SafeInvoke(m_activeButton.transform.position, new Vector2(6500, 6500));
        EventManager.ShowMaskEvent.SafeInvoke();
    }

    private void Step_2()
    {
        // Removed first so later clicks on this button no longer set step 2.
        m_activeButton.onClick.RemoveListener(OnGoToTasksSectionBtnDown);

        CloseMessage(0);
        HandTutorial.instance.Hide();
        EventManager.HideMaskEvent.SafeInvoke();

        for (int i = 0; i < m_buttonsOnTasksTab.Length; i++)
        {
            m_buttonsOnTasksTab[i].enabled = true;
        }
    }

    private void Step_3()
    {
        // Replaces the hole mask with a full-screen black mask.
        EventManager.HideAllScreenEvent.SafeInvoke();
        ShowMessage(1);
    }

    private void Step_4()
    {
        TabsController.instance.SetHorizontalSliding(false);
        TabsController.instance.SetSliderTabsActive(false);
        CloseMessage(1);

        // The shop buttons are disabled before the first task-pack button is re-enabled; if that
        // button is among the shop's children, reversing the order would leave it disabled.
        m_buttonsOnShopTab = TabShop.instance.GetComponentsInChildren<Button>();
        m_taskPacksSectionButtons = TabShop.instance.TasksSection.GetComponentsInChildren<Button>();

        for (int i = 0; i < m_buttonsOnShopTab.Length; i++)
        {
            m_buttonsOnShopTab[i].enabled = false;
        }

        m_activeButton = m_taskPacksSectionButtons[0];
        m_activeButton.enabled = true;
        m_activeButton.onClick.AddListener(OnTaskPackBtnDown);

        MoveHandOnTutorialStep.MoveHandEvent(m_activeButton.transform.position);
        MoveHandOnTutorialStep.ShowClickEvent.SafeInvoke();

        ShowMessage(2);
        EventManager.MoveTutorialMaskEvent.SafeInvoke(m_activeButton.transform.position, new Vector2(8500, 8500));
        EventManager.ShowMaskEvent.SafeInvoke();
    }

    /// <summary>
    /// Undoes the button and tab locks of Step_4 before EndTutorial unsubscribes and marks the
    /// scenario finished.
    /// </summary>
    private void Step_5()
    {
        for (int i = 0; i < m_buttonsOnShopTab.Length; i++)
        {
            m_buttonsOnShopTab[i].enabled = true;
        }
        m_activeButton.onClick.RemoveListener(OnTaskPackBtnDown);

        HandTutorial.instance.Hide();
        TabsController.instance.SetHorizontalSliding(true);
        TabsController.instance.SetSliderTabsActive(true);
        EventManager.HideMaskEvent.SafeInvoke();

        CloseMessage(2);
        EndTutorial();
    }

    #endregion

    /// <summary>
    /// Starts only in MainMenu, while unfinished, with no active tasks, once FirstTaskComplete is
    /// stored and while tab 2 reports no open box.
    /// </summary>
    public override bool CanIStartTutorial()
    {
        TabTasks tabTasks = TabsController.instance.Tabs[2] as TabTasks;
        return !IsEnd && SceneLoader.GetActiveScene().name == "MainMenu" &&
            SingletonGameObject<User>.Instance.ActiveTasks.Count == 0 && Data.GetBool("FirstTaskComplete") && !tabTasks.AreThereAnyOpenBox();
    }

    private void OnTaskPackBtnDown()
    {
        SetStep(5);
    }

    private void OnGoToTasksSectionBtnDown()
    {
        SetStep(2);
    }

    /// <summary>
    /// Stays subscribed until EndTutorial, so opening tab 0 at any time while the scenario runs
    /// sets step 3.
    /// </summary>
    protected override void OnTabHasBeenOpened(int tabIndex)
    {
        if(tabIndex == 0)
        {
            SetStep(3);
        }
    }
}
