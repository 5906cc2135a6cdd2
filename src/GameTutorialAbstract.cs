/*
 * Shared driver for step-based tutorials on the puzzle grid. A subclass names its scenario, fills
 * the figure table in InitFigures and maps each step number to a figure in SetStep.
 * StartOrDestroyTutorial starts at step 1 unless the scenario is already recorded as finished.
 * Steps then move on through SetNextStep or a matching SetTutorialStepEvent, or are replayed when
 * the mouse is released while input checking is on. EndTutorial records completion and destroys
 * the hand and this object.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class GameTutorialAbstract : MonoBehaviour
{
    [SerializeField]
    protected MessagePopup[] m_messages;
    [SerializeField]
    protected HandTutorial m_hand;
    /// <summary>
    /// Maps a figure name to its grid cells and is filled by InitFigures; each Vector2 holds
    /// integer x, y indices into Grid.instance.m_grid.
    /// </summary>
    protected Dictionary<string, List<Vector2>> m_figures;
    protected List<Vector2> m_currentFigureCells;
    private Coroutine m_checkClickCoroutine;
    public int CurrentStep { get; private set; }
    public bool IsActive { get; private set; }

    public abstract TutorialScenario MyScenario { get; }
    /// <summary>
    /// Completion flag kept in Data under the scenario's enum name; once it is true,
    /// StartOrDestroyTutorial destroys the tutorial instead of starting it.
    /// </summary>
    public bool IsEnd
    {
        get
        {
            return Data.GetBool(MyScenario.ToString());
        }
        set
        {
            Data.SetBool(value, MyScenario.ToString());
        }
    }

    private void OnEnable()
    {
        SetTutorialStepOnClick.SetTutorialStepEvent += OnSetTutorialStep;
    }

    private void OnDisable()
    {
        SetTutorialStepOnClick.SetTutorialStepEvent -= OnSetTutorialStep;
    }

    /// <summary>
    /// Events for other scenarios are ignored, so each tutorial reacts only to step changes aimed
    /// at its own scenario.
    /// </summary>
    private void OnSetTutorialStep(int step, TutorialScenario scenario)
    {
        if (MyScenario == scenario)
        {
            SetStep(step);
        }
    }

    protected abstract void InitFigures();
    private bool isCheckInput;

    protected void StartCheckMouseClick()
    {
        isCheckInput = true;
    }

    protected void StopCheckMouseClick()
    {
        isCheckInput = false;
    }

    /// <summary>
    /// While the button is held, the hand is hidden. On the release frame, OnMouseBtnUp runs the
    /// current step again, which in subclasses shows its hint and hand once more.
    /// </summary>
    private void Update()
    {
        if (!isCheckInput)
            return;

        if (Input.GetMouseButton(0))
        {
            OnMouseBtn();
        }
        else if(Input.GetMouseButtonUp(0))
        {
            OnMouseBtnUp();
        }
    }

    protected virtual void OnMouseBtn()
    {
        m_hand.Hide();
    }

    protected virtual void OnMouseBtnUp()
    {
        SetStep(CurrentStep);
    }

    public virtual void StartOrDestroyTutorial()
    {
        if (!IsEnd)
        {
            IsActive = true;
            // InitFigures must run before the first SetStep, because subclass steps look up
            // figures by name in m_figures.
            InitFigures();
            SetStep(1);
        }
        else
        {
            Destroy(gameObject);
        }
    }

    public void SetFigureBlinkOnGrid(List<Vector2> cells, Sprite sprite, float alfa)
    {
        SetFigureBlinkOnGrid(cells, sprite, alfa, true);
    }

    public void SetFigureBlinkOnGrid(List<Vector2> cells, Sprite sprite, float alfa, bool animationState)
    {
        for (int i = 0; i < cells.Count; i++)
        {
            Grid.instance.m_grid[(int)cells[i].x, (int)cells[i].y].SetHintSprite(sprite);
            Grid.instance.m_grid[(int)cells[i].x, (int)cells[i].y].SetHintAlfa(alfa);
            Grid.instance.m_grid[(int)cells[i].x, (int)cells[i].y].ShowTutorialBlink(animationState);
        }
    }

    public bool CompareCellWithCurrentFigure(Vector2 cell)
    {
        return m_currentFigureCells.Contains(cell);
    }

    public virtual void SetStep(int tutorialStep)
    {
        if (m_hand == null)
        {
            m_hand = FindObjectOfType<HandTutorial>();
        }

        CurrentStep = tutorialStep;
        EventManager.ChangeTutorialStepEvent.SafeInvoke(tutorialStep, MyScenario);
    }

    protected virtual void EndTutorial()
    {
        IsActive = false;
        // IsEnd is written before the object is destroyed, so the scenario is skipped on later
        // StartOrDestroyTutorial calls.
        IsEnd = true;
        if (m_hand != null)
        {
            Destroy(m_hand.gameObject);
        }
        StopCheckMouseClick();
        Destroy(gameObject);
    }

    public void SetNextStep()
    {
        SetStep(CurrentStep + 1);
    }
}
