/*
 * Switches groups of GameObjects on or off when the configured scenario reaches a listed step,
 * with an optional delay per entry. Each step change starts a coroutine that walks the entries in
 * order.
 */
using System;
using System.Collections;
using UnityEngine;

public class SetActiveOnTutorialStep : MonoBehaviour
{
    [SerializeField] private TutorialScenario m_scenario;
    [SerializeField] private TutorialStep[] m_steps;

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
        if (m_scenario == scenario)
        {
            StartCoroutine(SetObjectsActiveState(tutorialStep));
        }
    }

    /// <summary>
    /// Delays add up across matching entries: with delays 1 and 2 seconds, the second group changes
    /// 3 seconds after the step change. Coroutines from earlier step changes keep running alongside
    /// new ones.
    /// </summary>
    private IEnumerator SetObjectsActiveState(int tutorialStep)
    {
        for (int i = 0; i < m_steps.Length; i++)
        {
            if (m_steps[i].m_setOnStep == tutorialStep)
            {
                if (m_steps[i].m_delay > 0f)
                {
                    yield return new WaitForSeconds(m_steps[i].m_delay);
                }

                for (int j = 0; j < m_steps[i].m_objects.Length; j++)
                {
                    m_steps[i].m_objects[j].SetActive(m_steps[i].m_activeState);
                }
            }
        }
    }

    [Serializable]
    private struct TutorialStep
    {
        public bool m_activeState;
        public int m_setOnStep;
        public float m_delay;
        public GameObject[] m_objects;
    }
}
