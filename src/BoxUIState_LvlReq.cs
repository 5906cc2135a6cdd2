/*
 * The state of a box locked behind a player level. It shows the required-level text and repeats it
 * as a pop-up on tap. While in this state it listens for level-ups and moves to the get state once
 * the reached level meets the pack's requirement.
 */
using UnityEngine;

public class BoxUIState_LvlReq : IBoxUIState
{
    private BoxUI m_box;
    private string m_lvlReqText;

    public BoxUIState_LvlReq (BoxUI box)
    {
        m_box = box;
    }

    public void OnDisable ()
    {
        EventManager.LevelUpEvent -= OnLvlUp;
    }

    public void OnBtnDown ()
    {
        PopUpText.instance.Show(m_lvlReqText, Camera.main.transform.position);
    }

    public void SetState()
    {
        m_box.m_wifiIcon.gameObject.SetActive(false);
        m_box.m_unboughtIcon.gameObject.SetActive(false);
        m_box.m_timerText.gameObject.SetActive(false);
        m_box.m_speedUpPriceText.gameObject.SetActive(false);
        m_box.m_boughtIcon.gameObject.SetActive(true);
        m_box.m_lvlReqText.gameObject.SetActive(true);
        m_box.m_hardLvlBar.value = (float)m_box.TaskPack.hardLvl;
        m_box.m_tasksCountText.SetText("×" + m_box.TaskPack.tasksCount);
        // Formatted once when the state is entered and kept, so taps reuse the same text.
        m_lvlReqText = Localization.GetWithFormat("lvl_req", m_box.TaskPack.lvlRequired);
        m_box.m_lvlReqText.SetText(m_lvlReqText);

        // Each SetState adds a subscription. OnLvlUp removes it on unlock, and OnDisable removes
        // it otherwise.
        EventManager.LevelUpEvent += OnLvlUp;
    }

    public void ToGetState()
    {
        m_box.SetState(m_box.m_getState);
    }

    public void ToTimerState()
    {
        m_box.SetState(m_box.m_timerState);
    }

    private void OnLvlUp(Level lvl)
    {
        // With lvlRequired 5, reaching level 4 keeps the box locked and reaching level 5 unlocks
        // it.
        if (lvl.levelValue >= m_box.TaskPack.lvlRequired)
        {
            EventManager.LevelUpEvent -= OnLvlUp;
            ToGetState();
        }
    }

    public void ToUnboughtState()
    {
    }

    public void UpdateState()
    {
    }

    public void ToLvlReqState()
    {
    }

    public void ToDisconnectState()
    {
    }
}
