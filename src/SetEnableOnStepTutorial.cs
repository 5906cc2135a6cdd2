/*
 * Sets the enabled flag of listed components whenever the configured scenario reaches a matching
 * step. Unlike SetActiveOnTutorialStep it applies at once, and every entry with that step number
 * is applied in array order, so a later entry wins on a shared component.
 */
using System;
using UnityEngine;

public class SetEnableOnStepTutorial : MonoBehaviour
{
    [SerializeField] TutorialScenario m_scenario;
    [SerializeField] TutorialStep[] m_steps;

    private void OnEnable()
    {
        EventManager.ChangeTutorialStepEvent += OnTutorialStepChanged;
    }

    private void OnDisable()
    {
        EventManager.ChangeTutorialStepEvent -= OnTutorialStepChanged;
    }

    private void OnTutorialStepChanged(int tutorialStep, TutorialScenario scenario)
    {
        if (m_scenario != scenario) return;

        for (int i = 0; i < m_steps.Length; i++)
        {
            if (m_steps[i].m_setOnStep == tutorialStep)
            {
                for (int j = 0; j < m_steps[i].m_components.Length; j++)
                {
                    m_steps[i].m_components[j].enabled = m_steps[i].m_enableState;
                }
            }
        }
    }

    [Serializable]
    class TutorialStep
    {
        public bool m_enableState;
        public int m_setOnStep;
        public MonoBehaviour[] m_components;
    }
}
