/*
 * Clicking this UI element broadcasts its configured step and scenario; a running scenario of that
 * type applies the step through SetStep.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System;

public class SetTutorialStepOnClick : MonoBehaviour, IPointerClickHandler
{
    [SerializeField] private int m_setStep;
    [SerializeField] private TutorialScenario m_scenario;

    public static Action<int, TutorialScenario> SetTutorialStepEvent;

    public void OnPointerClick(PointerEventData eventData)
    {
        SetTutorialStepEvent.SafeInvoke(m_setStep, m_scenario);
    }
}
