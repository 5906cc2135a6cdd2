/*
 * The offline state of a task box. It hides the level, timer, open and price texts, shows the wifi
 * icon, and answers taps with a check-internet pop-up. Once a second it checks the server
 * connection, and after it reconnects it moves the box to its timer state or its get state.
 */
using UnityEngine;

public class BoxUIState_Disconnect : IBoxUIState
{
    private BoxUI m_box;

    private float m_timeDelay;

    public BoxUIState_Disconnect (BoxUI box)
    {
        m_box = box;
    }

    public void OnBtnDown()
    {
        PopUpText.instance.Show(Localization.Get("phrase_checkInternet"), Camera.main.transform.position);
    }

    public void SetState()
    {
        m_box.m_lvlReqText.gameObject.SetActive(false);
        m_box.m_timerText.gameObject.SetActive(false);
        m_box.m_openText.gameObject.SetActive(false);
        m_box.m_speedUpPriceText.gameObject.SetActive(false);
        m_box.m_wifiIcon.gameObject.SetActive(true);
        m_box.m_hardLvlBar.value = (float)m_box.TaskPack.hardLvl;
        m_box.m_tasksCountText.SetText("×" + m_box.TaskPack.tasksCount);
    }

    public void ToGetState()
    {
        m_box.SetState(m_box.m_getState);
    }

    public void ToTimerState()
    {
        m_box.SetState(m_box.m_timerState);
    }

    public void UpdateState()
    {
        // m_timeDelay starts at 0, so the first update checks at once, and later checks come one
        // second of game time apart.
        if (Time.time > m_timeDelay)
        {
            m_timeDelay = Time.time + 1f;
            if (AppTimer.IsConnectedToServer)
            {
                // The get state clears this flag. So a box opened while offline gets a fresh pack
                // timer here before it starts counting down.
                if (!m_box.IsTimerWasRestarted)
                {
                    m_box.TaskPack.RestartTimer();
                    ToTimerState();
                }
                else if (m_box.TaskPack.IsTimerEnded)
                {
                    ToGetState();
                }
                else
                {
                    ToTimerState();
                }
            }
        }
    }

    public void ToDisconnectState()
    {
    }

    public void OnDisable()
    {
    }

    public void ToUnboughtState()
    {
    }

    public void ToLvlReqState()
    {
    }
}
