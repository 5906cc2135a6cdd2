/*
 * Counts down the current task's time limit once per second and shows the seconds left. It pauses
 * while any dialog is open and resumes when all dialogs close. It raises TimerEndedEvent when the
 * count reaches zero. TimeLeft is static, so other code can read the remaining seconds and
 * StopTimer keeps it, which lets OnAllDlgsClosed resume from the same value.
 */
using UnityEngine;
using UnityEngine.UI;

public class GameTimer : MonoBehaviour
{
    #region Events
    public static System.Action TimerEndedEvent;
    #endregion

    #region Public properties
    public static int TimeLeft { get; private set; }
    #endregion
    #region Inspector variables
    [SerializeField] Text m_timerText;
    [SerializeField] GameObject m_clock;
    [SerializeField] Animator m_animatorText;
    [SerializeField] Animator m_animatorClock;
    #endregion

    #region Private variables
    /// <summary>
    /// Hash of the clock state path; nothing in this class reads it.
    /// </summary>
    int m_clockStateHash = Animator.StringToHash("Base Layer.Clock");
    bool m_isStart = false;
    bool m_isBulb = false;

    private Coroutine m_timerRoutine;
    #endregion

    #region MonoBehaviour funcitons
    void Start()
    {
        // The timer object is shown only when a task exists and its timer is positive.
        // Deactivating it here also runs OnDisable, which drops the dialog subscriptions.
        gameObject.SetActive(SingletonGameObject<TaskObject>.Instance.MyTask != null && SingletonGameObject<TaskObject>.Instance.MyTask.timer > 0);
        if (gameObject.activeSelf)
        {
            StartTimer(SingletonGameObject<TaskObject>.Instance.MyTask.timer);
        }
    }

    void OnEnable()
    {
        EventManager.DlgHasBeenOpenedEvent += OnDlgHasBeenOpened;
        EventManager.AllDlgsClosedEvent += OnAllDlgsClosed;
    }

    void OnDisable()
    {
        EventManager.DlgHasBeenOpenedEvent -= OnDlgHasBeenOpened;
        EventManager.AllDlgsClosedEvent -= OnAllDlgsClosed;
    }

    void Update()
    {
        if (m_isStart)
        {
            m_timerText.SetText(TimeLeft);
            // The text changes colour below 10. For example, starting from 30 it turns to the
            // unavailable colour when 9 is shown.
            m_timerText.color = TimeLeft < 10 ? TabShop.UnavaliableColor : TabShop.AvaliableColor;

            // m_isBulb makes sure the "bulb" flag is set only once per run. StopTimer clears it
            // again.
            if (!m_isBulb && TimeLeft < 10)
            {
                m_animatorText.SetBool("bulb", true);
                m_isBulb = true;
            }
        }
    }
    #endregion

    #region Private functions
    void StartTimer(int seconds)
    {
        m_isStart = true;

        m_timerText.gameObject.SetActive(true);
        m_clock.SetActive(true);

        TimeLeft = seconds;

        if (m_timerRoutine != null)
        {
            StopCoroutine(m_timerRoutine);
        }

        // A restart creates a new coroutine that waits a full second before its first tick, so
        // part of a second is lost on each pause and resume.
        m_timerRoutine = StartCoroutine(TimerCoroutine());

        // The clock animator leaves playback mode while counting and is put back into it by
        // StopTimer.
        m_animatorClock.StopPlayback();
    }

    void StopTimer()
    {
        m_isStart = false;
        m_isBulb = false;

        m_animatorText.SetBool("bulb", false);

        m_animatorClock.StartPlayback();

        if (m_timerRoutine != null)
        {
            StopCoroutine(m_timerRoutine);
        }
    }

    System.Collections.IEnumerator TimerCoroutine()
    {
        var delay = new WaitForSeconds(1);

        while (TimeLeft > 0)
        {
            yield return delay;

            // Seconds are counted down only after the tutorial has ended, so the timer holds its
            // value during the tutorial.
            if (GameController.instance.Tutorial.IsEnd)
            {
                TimeLeft--;
            }
        }

        // Reached only when the count hits zero, because StopTimer stops the coroutine before this
        // point.
        TimerEndedEvent.SafeInvoke();
    }
    #endregion

    #region Callbacks to events
    void OnDlgHasBeenOpened(DlgAbstract dlg)
    {
        StopTimer();
    }

    void OnAllDlgsClosed()
    {
        // Once the count has reached zero, closing dialogs does not restart it.
        if (TimeLeft > 0)
        {
            StartTimer(TimeLeft);
        }
    }
    #endregion
}
