/*
 * Listens for tutorial step changes of one configured scenario. For every configured entry
 * matching the new step, it raises the static MoveHandEvent and ShowClickEvent for other
 * components to handle.
 */
using UnityEngine;

public class MoveHandOnTutorialStep : MonoBehaviour {

    public static System.Action<Vector2> MoveHandEvent;
    public static System.Action ShowClickEvent;

    [SerializeField]
    private TutorialScenario m_scenario;

    [SerializeField]
    private TutorialStep[] m_steps;

    void OnEnable () 
    {
        EventManager.ChangeTutorialStepEvent += new System.Action<int, TutorialScenario>(OnTutorialStepChanged);
    }

    void OnDisable()
    {
        // A new delegate over the same method and target compares equal, so this removes the
        // handler added in OnEnable.
        EventManager.ChangeTutorialStepEvent -= new System.Action<int, TutorialScenario>(OnTutorialStepChanged);
    }

    private void OnTutorialStepChanged(int tutorialStep, TutorialScenario scenario)
    {
        if (scenario == m_scenario)
            StartCoroutine(OnTutorialStepChangedRoutine(tutorialStep));
    }

    System.Collections.IEnumerator OnTutorialStepChangedRoutine(int tutorialStep)
    {
        // Every matching entry runs, in array order, inside one coroutine, so their delays add up
        // one after another.
        for (int i = 0; i < m_steps.Length; i++)
        {
            if (m_steps[i].m_moveOnStep == tutorialStep)
            {
                // The pre-delay point is optional; an unassigned Transform skips the first move.
                if (m_steps[i].m_pointBoforeDelay != null)
                    MoveHandEvent.SafeInvoke(m_steps[i].m_pointBoforeDelay.position);

                // A delay of zero or less moves straight to m_point in the same frame.
                if (m_steps[i].m_delay > 0)
                    yield return new WaitForSeconds(m_steps[i].m_delay);

                MoveHandEvent.SafeInvoke(m_steps[i].m_point.position);

                if (m_steps[i].m_showClickOnStep)
                    ShowClickEvent.SafeInvoke();
            }
        }
    }

    [System.Serializable]
    private struct TutorialStep
    {
        public Transform m_pointBoforeDelay;
        public Transform m_point;
        public int m_moveOnStep;
        public bool m_showClickOnStep;
        public float m_delay;
    }
}
