/*
 * Guides the player to the speed-up button of a locked box on tab 2. Step 1 locks tab sliding and
 * disables every button in the active items of the tab's scroll content, except the first locked
 * box's speedUp_btn. It then points the hand and mask at that button. Clicking it calls
 * SetStep(2), which re-enables those buttons, restores sliding, detaches the listener and ends the
 * scenario.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scenario3_SpeedUpTimer : TutorialScenarioAbstract {

    public override TutorialScenario MyScenario
    {
        get { return TutorialScenario.SpeedUpTask; }
    }

    private Button m_speedUpButton;

    public override bool CanIStartTutorial()
    {
        // Also requires the user to have no active tasks.
        return !IsEnd && SceneLoader.GetActiveScene().name == "MainMenu" && SingletonGameObject<User>.Instance.ActiveTasks.Count == 0;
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
        TabsController.instance.SetSliderTabsActive(false);
        TabsController.instance.SetHorizontalSliding(false);
        ShowMessage(0);
        bool buttonIsFinded = false;
        foreach (RectTransform item in TabsController.instance.Tabs[2].ScrollContent)
        {
            if (item.gameObject.activeSelf)
            {
                // Buttons are disabled before the box check, so the chosen speed-up button is
                // disabled here and re-enabled below.
                Button[] btns = item.GetComponentsInChildren<Button>();
                for (int i = 0; i < btns.Length; i++)
                {
                    btns[i].enabled = false;
                }

                BoxUI box = item.GetComponent<BoxUI>();
                
                // buttonIsFinded limits this to the first active locked box; later boxes keep all
                // their buttons disabled.
                if(box != null && !box.IsUnlock && !buttonIsFinded)
                {
                    buttonIsFinded = true;
                    m_speedUpButton = item.Find("speedUp_btn").GetComponent<Button>();
                    //Enabled access to 'Speed Up' button.
                    m_speedUpButton.enabled = true;
                    m_speedUpButton.onClick.AddListener(OnSpeedUpBtnDawn);
                    MoveHandOnTutorialStep.MoveHandEvent.SafeInvoke(item.Find("speedUp_btn").transform.position);
                    MoveHandOnTutorialStep.ShowClickEvent.SafeInvoke();
                    // The mask is centred on the button, with the size given here.
                    EventManager.MoveTutorialMaskEvent.SafeInvoke(m_speedUpButton.transform.position, new Vector2(6350, 3500));
                    EventManager.ShowMaskEvent.SafeInvoke();
                }
            }
        }
    }

    private void Step_2()
    {
        TabsController.instance.SetSliderTabsActive(true);
        TabsController.instance.SetHorizontalSliding(true);

        HandTutorial.instance.Hide();
        EventManager.HideMaskEvent.SafeInvoke();

        // Walks the same active items as Step_1 and enables all their buttons.
        foreach (RectTransform item in TabsController.instance.Tabs[2].ScrollContent)
        {
            if (item.gameObject.activeSelf && item.gameObject.activeSelf)
            {
                Button[] btns = item.GetComponentsInChildren<Button>();
                foreach (var btn in btns)
                {
                    btn.enabled = true;
                }
            }
        }

        CloseMessage(0);

        // Detached so that later clicks on this button no longer call SetStep(2).
        m_speedUpButton.onClick.RemoveListener(OnSpeedUpBtnDawn);
        EndTutorial();
    }

    private void OnSpeedUpBtnDawn()
    {
        SetStep(2);
    }

    protected override void OnTabHasBeenOpened(int tabIndex)
    {

    }
}
