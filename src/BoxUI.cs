/*
 * Drives one task-box button as a small state machine. Init looks up the TaskPack for m_packKey,
 * builds one object per state and picks the starting state. Update forwards each frame to the
 * current state, and button presses go to it as well. The current state's name is saved in Data
 * under m_packKey plus "boxState", so a later session resumes that state instead of recomputing
 * it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BoxUI : MonoBehaviour
{
    #region Inspector Fields

    /// <summary>
    /// Key into Balance's TaskPackDictionary, and the prefix of every Data key this box saves.
    /// </summary>
    public string m_packKey;

    [Header("Texts:")]
    public Text m_timerText;
    public Text m_lvlReqText;
    public Text m_tasksCountText;
    public Text m_speedUpPriceText;
    public Text m_openText;

    [Header("Images:")]
    public Image m_boughtIcon;
    public Image m_unboughtIcon;
    public Image m_wifiIcon;

    [Header("Background:")]
    public Image m_back;
    public Sprite m_openState;
    public Sprite m_unOpenState;

    [Space]
    public Slider m_hardLvlBar;

    /// <summary>
    /// Changed only through SetState. The state objects are created in Init, so all of these are
    /// null until Init has run.
    /// </summary>
    [HideInInspector] public IBoxUIState m_currentState;
    [HideInInspector] public BoxUIState_Disconnect m_disconnectState;
    [HideInInspector] public BoxUIState_Get m_getState;
    [HideInInspector] public BoxUIState_LvlReq m_lvlReqState;
    [HideInInspector] public BoxUIState_Unbought m_unboughtState;
    [HideInInspector] public BoxUIState_Timer m_timerState;

    #endregion

    public TaskPack TaskPack { get; private set; }
    /// <summary>
    /// True once the pack is owned and its stored end time has been reached.
    /// </summary>
    public bool IsUnlock { get { return IsBought && TaskPack.IsTimerEnded; } }
    public bool IsBought { get { return SingletonGameObject<User>.Instance.TimersTasks.Contains(m_packKey); } }

    private string SavedState
    {
        get { return Data.GetString(m_packKey + "boxState"); }
        set { Data.SetString(value, m_packKey + "boxState"); }
    }
    public bool IsTimerWasRestarted
    {
        get { return Data.GetBool(m_packKey + "restarted"); }
        set { Data.SetBool(value, m_packKey + "restarted"); }
    }

    /// <summary>
    /// Every state is told, not just the current one, so each can release what it set up. The
    /// states must already exist, so Init has to have run.
    /// </summary>
    private void OnDisable()
    {
        m_disconnectState.OnDisable();
        m_getState.OnDisable();
        m_lvlReqState.OnDisable();
        m_unboughtState.OnDisable();
        m_timerState.OnDisable();
    }

    public void Init()
    {
        // The pack is looked up only once. Later Init calls keep it but rebuild all five state
        // objects.
        if (TaskPack == null)
            TaskPack = SingletonGameObject<Balance>.Instance.TaskPackDictionary[m_packKey];

        m_disconnectState = new BoxUIState_Disconnect(this);
        m_getState = new BoxUIState_Get(this);
        m_lvlReqState = new BoxUIState_LvlReq(this);
        m_unboughtState = new BoxUIState_Unbought(this);
        m_timerState = new BoxUIState_Timer(this);

        SetFirstState();
    }
    
    private void SetFirstState()
    {
        // A saved state takes priority over every check below. The checks are only used the first
        // time, before anything has been saved.
        if (Data.ContainsKey(m_packKey + "boxState"))
        {
            SetState(GetStateByName(SavedState));
            return;
        }

        // The checks run in priority order: ownership, then player level, then the pack timer,
        // then the server connection. The first one that applies picks the state.
        if (!SingletonGameObject<User>.Instance.TimersTasks.Contains(m_packKey))
            SetState(m_unboughtState);
        else if (SingletonGameObject<User>.Instance.CurrentLevel.levelValue < TaskPack.lvlRequired)
            SetState(m_lvlReqState);
        else if (TaskPack.IsTimerEnded)
            SetState(m_getState);
        else if (!AppTimer.IsConnectedToServer)
            SetState(m_disconnectState);
        else
            SetState(m_timerState);
    }

    private void Update()
    {
        if (m_currentState != null)
            m_currentState.UpdateState();
    }

    /// <summary>
    /// The name is saved before the state's own SetState runs. If that call switches to another
    /// state, the later name overwrites this one.
    /// </summary>
    public void SetState(IBoxUIState state)
    {
        m_currentState = state;
        SavedState = state.ToString();
        m_currentState.SetState();
    }

    public void OnBtnDown()
    {
        if (m_currentState != null)
        {
            // The open event fires before the state handles the press, with false marking a press
            // made by the player.
            if (m_currentState is BoxUIState_Get)
                EventManager.BoxWasOpenedEvent.SafeInvoke(TaskPack, false);

            m_currentState.OnBtnDown();
        }
    }

    /// <summary>
    /// Acts only when the box is in the Get state. Here the state handles the press first, and the
    /// event follows with true.
    /// </summary>
    public void OpenBoxFromAssistant()
    {
        if (m_currentState is BoxUIState_Get)
        {
            m_currentState.OnBtnDown();
            EventManager.BoxWasOpenedEvent.SafeInvoke(TaskPack, true);
        }
    }

    /// <summary>
    /// The strings must match the names SetState saves through ToString. Any other name yields
    /// null.
    /// </summary>
    private IBoxUIState GetStateByName(string state)
    {
        switch (state)
        {
            case "BoxUIState_Get": return m_getState;
            case "BoxUIState_Timer": return m_timerState;
            case "BoxUIState_LvlReq": return m_lvlReqState;
            case "BoxUIState_Disconnect": return m_disconnectState;
            case "BoxUIState_Unbought": return m_unboughtState;
        }

        return null;
    }
}
