/*
 * Guides the player to claim an achievement award. Step 1 leaves only Achievements_btn enabled on
 * tab 1, points the hand and mask at it, and subscribes to dialog openings. Its click leads to
 * step 2, which clears the message, hand and mask. When the achievements dialog opens, its
 * GetAward_b button is highlighted, and its click jumps to step 4, which restores tab 1's buttons
 * and sliding and ends the scenario. m_activeButton holds whichever button currently carries a
 * tutorial listener.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scenario4_GetAchievement : TutorialScenarioAbstract {

    public override TutorialScenario MyScenario
    {
        get { return TutorialScenario.GetAchievement; }
    }

    private Button m_activeButton;
    private Button[] m_achievementDlgBtns;

    public override void SetStep(int step)
    {
        base.SetStep(step);

        switch (CurrentStep)
        {
            case 1:
                {
                    Step_1();
                    break;
                }

            case 2:
                {
                    Step_2();
                    break;
                }

            case 3:
                {
                    Step_3();
                    break;
                }


            case 4:
                {
                    Step_4();
                    break;
                }
        }
    }

    private void Step_1()
    {
        TabsController.instance.OpenTabImmediately(1);
        TabsController.instance.SetHorizontalSliding(false);
        TabsController.instance.SetSliderTabsActive(false);
        // Subscribed before the button is clicked, so the dialog-open handler is in place when the
        // achievements screen appears.
        EventManager.DlgHasBeenOpenedEvent += OnAchievementScreenOpened;
        ShowMessage(0);
        Button[] btns = TabsController.instance.Tabs[1].GetComponentsInChildren<Button>();
        foreach (var btn in btns)
        {
            // Every other button under tab 1 is disabled; if several share this name, the last one
            // becomes m_activeButton.
            btn.enabled = (btn.name == "Achievements_btn");
            if(btn.name == "Achievements_btn")
            {
                MoveHandOnTutorialStep.MoveHandEvent.Invoke(btn.transform.position);
                MoveHandOnTutorialStep.ShowClickEvent.SafeInvoke();
                EventManager.MoveTutorialMaskEvent.SafeInvoke(btn.transform.position, new Vector2(3500, 3500));
                EventManager.ShowMaskEvent.SafeInvoke();
                m_activeButton = btn;
                m_activeButton.onClick.AddListener(OnOpenAchievementScreenBtnDawn);
            }
        }
    }

    private void Step_2()
    {
        CloseMessage(0);
        HandTutorial.instance.Hide();
        EventManager.HideMaskEvent.SafeInvoke();
        // Only the open-screen listener is removed; the dialog subscription from Step_1 stays
        // until the award button is found.
        m_activeButton.onClick.RemoveListener(OnOpenAchievementScreenBtnDawn);
    }

    private void Step_3()
    {
        HandTutorial.instance.Hide();
        EventManager.HideAllScreenEvent.SafeInvoke();
        ShowMessage(1);
    }

    private void Step_4()
    {
        CloseMessage(1);
        HandTutorial.instance.Hide();
        EventManager.HideMaskEvent.SafeInvoke();
        TabsController.instance.SetHorizontalSliding(true);
        TabsController.instance.SetSliderTabsActive(true);

        // Re-enables every button under tab 1, undoing Step_1's filter.
        Button[] btns = TabsController.instance.Tabs[1].GetComponentsInChildren<Button>();
        foreach (var btn in btns)
        {
            btn.enabled = true;
        }
        EndTutorial();
        // By now m_activeButton is the award button set in OnAchievementScreenOpened, so this
        // detaches its listener.
        m_activeButton.onClick.RemoveListener(OnGetAwardBtnDown);
    }

    private void OnOpenAchievementScreenBtnDawn()
    {
        SetStep(2);
    }

    private void OnAchievementScreenOpened(DlgAbstract dlg)
    {
        // Other dialogs are ignored and leave the subscription in place.
        if(dlg is DlgAchievements)
        {
            m_achievementDlgBtns = dlg.GetComponentsInChildren<Button>();
            bool buttonNotFound = true;
            foreach (var btn in m_achievementDlgBtns)
            {
                // buttonNotFound keeps only the first GetAward_b. The handler unsubscribes there,
                // so later dialog openings are not handled.
                if (btn.name == "GetAward_b" && buttonNotFound)
                {
                    EventManager.DlgHasBeenOpenedEvent -= OnAchievementScreenOpened;
                    m_activeButton = btn;
                    buttonNotFound = false;
                    btn.enabled = true;
                    m_activeButton.onClick.AddListener(OnGetAwardBtnDown);
                    EventManager.MoveTutorialMaskEvent.SafeInvoke(btn.transform.position, new Vector2(7000, 3500));
                    EventManager.ShowMaskEvent.SafeInvoke();
                    MoveHandOnTutorialStep.MoveHandEvent.Invoke(btn.transform.position);
                    MoveHandOnTutorialStep.ShowClickEvent.SafeInvoke();
                }
            }
        }
    }

    private void OnGetAwardBtnDown()
    {
        SetStep(4);
    }

    public override bool CanIStartTutorial()
    {
        if (IsEnd || SceneLoader.GetActiveScene().name != "MainMenu")
        {
            return false;
        }
        // Returns true at the first Quadris achievement whose current task is done; an empty list
        // gives false.
        foreach (Achievement item in SingletonGameObject<Balance>.Instance.AchievementsDictionary["Quadris"])
        {
            if (item.CurrentTaskIsDone)
            {
                return true;
            }
        }
        return false;
    }

    protected override void OnTabHasBeenOpened(int tabIndex)
    {

    }
}
