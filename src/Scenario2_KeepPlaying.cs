/*
 * Second main-menu tutorial. Step 1 opens tab 2 with sliding locked and shows message 0. Step 2
 * restores sliding, hides the mask and message, ends the scenario and raises FirstTutorialEnd. Tab
 * changes never advance it.
 */
using UnityEngine;

public class Scenario2_KeepPlaying : TutorialScenarioAbstract {

    public override TutorialScenario MyScenario
    {
        get { return TutorialScenario.KeepPlaying; }
    }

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
        }
    }

    private void Step_1()
    {
        TabsController.instance.OpenTabImmediately(2);
        TabsController.instance.SetHorizontalSliding(false);
        TabsController.instance.SetSliderTabsActive(false);
        ShowMessage(0);
        EventManager.HideAllScreenEvent.SafeInvoke();
    }

    private void Step_2()
    {
        TabsController.instance.SetHorizontalSliding(true);
        TabsController.instance.SetSliderTabsActive(true);
        EventManager.HideMaskEvent.SafeInvoke();
        CloseMessage(0);
        EndTutorial();
        // Raised after EndTutorial, closing the pair started by FirstTutorialStart in
        // Scenario1_Hello.
        EventManager.FirstTutorialEnd.SafeInvoke();
    }

    public override bool CanIStartTutorial()
    {
        return !IsEnd && SceneLoader.GetActiveScene().name == "MainMenu";
    }

    protected override void OnTabHasBeenOpened(int tabIndex)
    {

    }
}
