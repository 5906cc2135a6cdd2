/*
 * Drives the footer tab buttons' animators so that one tab shows as pressed and the rest as
 * normal, either with a transition or instantly. It also turns every button off while a tutorial
 * runs, by listening to the tutorial start and end events.
 */
using UnityEngine;
using UnityEngine.UI;

public class MainMenuFooter : MonoBehaviour {

    [SerializeField]
    private Button[] m_buttons;

    public Button[] Buttons
    {
        get
        {
            return m_buttons;
        }
    }

    private void OnEnable()
    {
        EventManager.TutorialScenarioStartEvent += OnTutorialStart;
        EventManager.TutorialScenarioEndEvent += OnTutorialEnd;
    }

    private void OnDisable()
    {
        EventManager.TutorialScenarioStartEvent -= OnTutorialStart;
        EventManager.TutorialScenarioEndEvent -= OnTutorialEnd;
    }


    /// <summary>
    /// buttonNumber is an index into Buttons; a value outside the array leaves every button on the
    /// Normal trigger. Each button's animator must define the Pressed and Normal triggers.
    /// </summary>
    public void SetActiveButton(int buttonNumber)
    {
        for (int i = 0; i < Buttons.Length; i++)
        {
            if (i == buttonNumber)
            {
                Buttons[i].animator.SetTrigger("Pressed");
            }
            else
            {
                Buttons[i].animator.SetTrigger("Normal");
            }
        }
    }

    /// <summary>
    /// Makes the same selection as SetActiveButton but fires PressedImmediately, so the pressed
    /// state shows without the transition.
    /// </summary>
    public void SetActiveButtonImmediately(int buttonNumber)
    {
        for (int i = 0; i < Buttons.Length; i++)
        {
            if (i == buttonNumber)
            {
                Buttons[i].animator.SetTrigger("PressedImmediately");
            }
            else
            {
                Buttons[i].animator.SetTrigger("Normal");
            }
        }
    }

    /// <summary>
    /// Disabling the Button components stops their click handling until OnTutorialEnd enables them
    /// again.
    /// </summary>
    private void OnTutorialStart(TutorialScenario scenario)
    {
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].enabled = false;
        }
    }

    private void OnTutorialEnd(TutorialScenario scenario)
    {
        for (int i = 0; i < Buttons.Length; i++)
        {
            Buttons[i].enabled = true;
        }
    }
}
