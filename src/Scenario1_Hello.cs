/*
 * First main-menu tutorial. Step 1 locks tab sliding on tab 1 and shows message 0. Step 2 closes
 * it and moves to tab 2, and opening tab 2 advances to step 3 with message 1. Step 4 restores
 * sliding and ends. It raises FirstTutorialStart, paired with FirstTutorialEnd raised in
 * Scenario2_KeepPlaying.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scenario1_Hello : TutorialScenarioAbstract
{
    public override TutorialScenario MyScenario
    {
        get { return TutorialScenario.AddGame; }
    }

    private Button[] m_buttonsGameTab;
    private Button m_tabTasksBtn;

    public override bool CanIStartTutorial()
    {
        // Only in the MainMenu scene, and only until the scenario is marked ended.
        return !IsEnd && SceneLoader.GetActiveScene().name == "MainMenu";
    }

    public override void SetStep(int step)
    {
        base.SetStep(step);

        // Switches on CurrentStep as left by base.SetStep, not on the argument directly.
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
        EventManager.FirstTutorialStart.SafeInvoke();

        TabsController.instance.OpenTabImmediately(1);
        TabsController.instance.SetHorizontalSliding(false);
        TabsController.instance.SetSliderTabsActive(false);
        ShowMessage(0);
        EventManager.HideAllScreenEvent.SafeInvoke();
    }

    private void Step_2()
    {
        CloseMessage(0);
        EventManager.HideMaskEvent.SafeInvoke();
        TabsController.instance.MoveToTab(2);
        // Runs 0.3 seconds after MoveToTab starts, sending tab 2's auto slider to position 0.
        MonoBeheviourExtensions.Invoke(this, () =>
        {
            TabsController.instance.Tabs[2].MyAutoSlider.GoTo(0);
        }, 0.3f);
    }

    private void Step_3()
    {
        EventManager.HideAllScreenEvent.SafeInvoke();
        ShowMessage(1);
    }

    private void Step_4()
    {
        CloseMessage(1);
        EventManager.HideMaskEvent.SafeInvoke();
        TabsController.instance.SetHorizontalSliding(true);
        TabsController.instance.SetSliderTabsActive(true);
        EndTutorial();
    }
    
    protected override void OnTabHasBeenOpened(int tabIndex)
    {
        // Every report of tab 2 opening calls SetStep(3), not only the one that follows step 2.
        if(tabIndex == 2)
        {
            SetStep(3);
        }
    }
}
