/*
 * Points out the task progress bar during play. Step 1 shows message 0 and a mask over
 * TaskProgressbar.Position; step 2 hides both and ends the scenario. Tab openings are ignored, so
 * advancing to step 2 is left to callers of SetStep.
 */
using UnityEngine;

public class Scenario_SeeTask : TutorialScenarioAbstract {

    public override TutorialScenario MyScenario
    {
        get { return TutorialScenario.SeeTask; }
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
        ShowMessage(0);
        EventManager.MoveTutorialMaskEvent.SafeInvoke(TaskProgressbar.Position, new Vector2(16000, 6500));
        EventManager.ShowMaskEvent.SafeInvoke();
    }

    private void Step_2()
    {
        EventManager.HideMaskEvent.SafeInvoke();
        CloseMessage(0);
        EndTutorial();
    }

    public override bool CanIStartTutorial()
    {
        // Starts only outside MainMenu, while the TaskObject singleton holds a task.
        return !IsEnd && SceneLoader.GetActiveScene().name != "MainMenu" && SingletonGameObject<TaskObject>.Instance.MyTask != null;
    }

    protected override void OnTabHasBeenOpened(int tabIndex)
    {

    }
}
