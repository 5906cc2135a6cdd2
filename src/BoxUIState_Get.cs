/*
 * The state of a box that is ready to open. It shows the open text and a shaking bought icon over
 * the open-state background. A tap gives the pack's tasks to the user. When connected it restarts
 * the pack timer and moves to the timer state, and otherwise it moves to the disconnect state.
 */
using UnityEngine;

public class BoxUIState_Get : IBoxUIState
{
    private BoxUI m_box;

    private float m_timeDelay;

    private Animator m_boxIconAnimator;

    public BoxUIState_Get (BoxUI box)
    {
        m_box = box;
        // The bought icon must carry an Animator. It is fetched once here and reused to set the
        // shake flag.
        m_boxIconAnimator = m_box.m_boughtIcon.GetComponent<Animator>();
    }

    public void OnBtnDown()
    {
        User.Instance.AddTasks(m_box.TaskPack.OpenPack());

        if (AppTimer.IsConnectedToServer)
        {
            ToTimerState();
        }
        else
        {
            ToDisconnectState();
        }
    }

    public void SetState()
    {
        m_box.m_lvlReqText.gameObject.SetActive(false);
        m_box.m_timerText.gameObject.SetActive(false);
        m_box.m_speedUpPriceText.gameObject.SetActive(false);
        m_box.m_wifiIcon.gameObject.SetActive(false);
        m_box.m_unboughtIcon.gameObject.SetActive(false);
        m_box.m_openText.gameObject.SetActive(true);
        m_box.m_boughtIcon.gameObject.SetActive(true);
        m_box.m_hardLvlBar.gameObject.SetActive(true);
        m_box.m_tasksCountText.gameObject.SetActive(true);
        m_box.m_hardLvlBar.value = (float)m_box.TaskPack.hardLvl;
        m_box.m_tasksCountText.SetText("×" + m_box.TaskPack.tasksCount);
        m_box.m_openText.SetText(Localization.Get("phrase_open"));
        // Cleared so that the disconnect state knows the timer still needs restarting once the
        // connection returns.
        m_box.IsTimerWasRestarted = false;
        m_box.m_back.sprite = m_box.m_openState;
        m_boxIconAnimator.SetBool("Shake", true);
    }

    public void ToDisconnectState()
    {
        ToOtherState(m_box.m_disconnectState);
    }

    public void ToTimerState()
    {
        m_box.TaskPack.RestartTimer();
        ToOtherState(m_box.m_timerState);
    }

    /// <summary>
    /// Every exit from this state stops the shake and puts back the unopened background.
    /// </summary>
    private void ToOtherState(IBoxUIState state)
    {
        m_box.SetState(state);
        m_boxIconAnimator.SetBool("Shake", false);
        m_box.m_back.sprite = m_box.m_unOpenState;
    }

    public void UpdateState()
    {
    }

    public void ToUnboughtState()
    {
    }

    public void ToLvlReqState()
    {
    }

    public void OnDisable()
    {
    }

    public void ToGetState()
    {
    }
}
