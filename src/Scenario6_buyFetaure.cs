/*
 * Guides the player through buying a feature in three steps. Step 1 locks tab sliding on tab 1,
 * disables the buttons of every GameUIElement there and highlights the second play-state button of
 * the first one. Its click sets step 2, which swaps message 0 for message 1 and re-enables those
 * views. Separately, a dialog-opened handler waits for a FeatureScreen, disables all its buttons
 * except FeatureID_1 and points the mask and hand at that one. Clicking FeatureID_1 sets step 3,
 * which restores the dialog buttons and tab sliding, stores the finished flag and ends the
 * scenario.
 */
using UnityEngine;
using UnityEngine.UI;

public class Scenario6_buyFetaure : TutorialScenarioAbstract
{
    private Button m_activeButton;
    private GameUIElement[] m_gameViews;
    private Button[] m_buttonsOnFeatureDialogs;

    public override TutorialScenario MyScenario
    {
        get { return TutorialScenario.BuyFeature; }
    }

    public override void SetStep(int step)
    {
        // Steps outside 1 to 3 only store CurrentStep and raise the step-change event.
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
        }
    }

    #region Steps implementation
    private void Step_1()
    {
        TabsController.instance.OpenTabImmediately(1);
        TabsController.instance.SetHorizontalSliding(false);
        TabsController.instance.SetSliderTabsActive(false);

        // Subscribed before any click so the FeatureScreen opened later is caught; the handler
        // removes itself on the first FeatureScreen.
        EventManager.DlgHasBeenOpenedEvent += OnFeaturesScreenOpened;

        ShowMessage(0);

        m_gameViews = TabsController.instance.Tabs[1].GetComponentsInChildren<GameUIElement>();
        for (int i = 0; i < m_gameViews.Length; i++)
        {
            m_gameViews[i].SetEnableButtons(false);
            if (i == 0)
            {
                // Only the view at index 0 is guided; its PlayStateButtons[1] is switched back on
                // after SetEnableButtons(false) on the same view.
                m_gameViews[i].PlayStateButtons[1].enabled = true;
                m_activeButton = m_gameViews[i].PlayStateButtons[1];
                m_activeButton.onClick.AddListener(OnClick_OpenFeatureDlg_btn);

                MoveHandOnTutorialStep.MoveHandEvent(m_activeButton.transform.position);
                MoveHandOnTutorialStep.ShowClickEvent.SafeInvoke();

                EventManager.MoveTutorialMaskEvent.SafeInvoke(m_activeButton.transform.position, new Vector2(4000, 4000));
                EventManager.ShowMaskEvent.SafeInvoke();
            }
        }
    }

    private void Step_2()
    {
        CloseMessage(0);
        ShowMessage(1);

        m_activeButton.onClick.RemoveListener(OnClick_OpenFeatureDlg_btn);
        EventManager.HideMaskEvent.SafeInvoke();
        HandTutorial.instance.Hide();

        for (int i = 0; i < m_gameViews.Length; i++)
        {
            m_gameViews[i].SetEnableButtons(true);
        }
    }

    private void Step_3()
    {
        HandTutorial.instance.Hide();
        CloseMessage(1);
        EventManager.HideMaskEvent.SafeInvoke();
        TabsController.instance.SetHorizontalSliding(true);
        TabsController.instance.SetSliderTabsActive(true);

        foreach (var btn in m_buttonsOnFeatureDialogs)
        {
            btn.enabled = true;
        }
        // m_activeButton now holds FeatureID_1, set in OnFeaturesScreenOpened, so this removes the
        // buy listener and not the step 1 one.
        m_activeButton.onClick.RemoveListener(OnClick_BuyFeature_btn);

        // Finish writes the same key that IsEnd = true writes inside EndTutorial, the BuyFeature
        // enum name.
        Finish();
        EndTutorial();
    }

    #endregion

    private void OnClick_OpenFeatureDlg_btn()
    {
        SetStep(2);
    }

    private void OnClick_BuyFeature_btn()
    {
        SetStep(3);
    }

    public override bool CanIStartTutorial()
    {
        TabTasks tabTasks = TabsController.instance.Tabs[2] as TabTasks;
        // Needs MainMenu, an unfinished scenario, gold at least the first multiple price of Tier_1
        // from GetGamePricesFor(1), a level value above 0, no active tasks and no open box on tab
        // 2.
        return !IsEnd && SceneLoader.GetActiveScene().name == "MainMenu" &&
            User.Gold >= SingletonGameObject<Balance>.Instance.GetGamePricesFor(1).Tier_1.multiplePrices[0] &&
            SingletonGameObject<User>.Instance.CurrentLevel.levelValue > 0 &&
            SingletonGameObject<User>.Instance.ActiveTasks.Count == 0 &&
            !tabTasks.AreThereAnyOpenBox();
    }

    /// <summary>
    /// Static, so the finished flag can be stored without a scenario instance.
    /// </summary>
    public static void Finish()
    {
        Data.SetBool(true, TutorialScenario.BuyFeature.ToString());
    }

    /// <summary>
    /// Tab openings play no part in this scenario.
    /// </summary>
    protected override void OnTabHasBeenOpened(int tabIndex)
    {
    }

    private void OnFeaturesScreenOpened(DlgAbstract dlg)
    {
        // Other dialog types are ignored and leave the subscription in place.
        if (dlg is FeatureScreen)
        {
            EventManager.DlgHasBeenOpenedEvent -= OnFeaturesScreenOpened;
            m_buttonsOnFeatureDialogs = dlg.GetComponentsInChildren<Button>();
            foreach (var btn in m_buttonsOnFeatureDialogs)
            {
                if (btn.name == "FeatureID_1")
                {
                    m_activeButton = btn;
                    m_activeButton.enabled = true;
                    m_activeButton.onClick.AddListener(OnClick_BuyFeature_btn);

                    EventManager.MoveTutorialMaskEvent.SafeInvoke(m_activeButton.transform.position, new Vector2(6000,6000));
                    EventManager.ShowMaskEvent.SafeInvoke();
                    MoveHandOnTutorialStep.MoveHandEvent(m_activeButton.transform.position);
                    MoveHandOnTutorialStep.ShowClickEvent.SafeInvoke();
                }
                else
                {
                    btn.enabled = false;
                }
            }
        }
    }
}
