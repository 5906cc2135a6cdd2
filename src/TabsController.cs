/*
 * Slides a horizontal strip of tabs by touch swipes or by code so that one tab sits at the screen
 * center. Update turns a press, drag and release into either a live drag of this transform or a
 * move to a neighbouring tab. MoveToTab starts OpenTabCoroutine, which eases the strip until the
 * chosen tab is centered. The EventSystem is switched off once a horizontal drag begins and back
 * on when the easing finishes, so UI elements don't react during a swipe.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class TabsController : MonoBehaviour
{
    public static TabsController instance;

    [SerializeField]
    [Header("Swipe parameters")]
    private float m_minDistanceForMove;
    [SerializeField] private float m_minSwipeDistance;
    [SerializeField] private float m_tabMovementSpeed;
    [SerializeField] private float m_minSwipeTime;

    [Space]
    [SerializeField] private MainMenuFooter m_footer;
    [SerializeField] private GameObject m_openAssistantBtn;

    [Header("Tabs")]
    [SerializeField] private TabAbstract[] m_tabs = new TabAbstract[4];

    /// <summary>
    /// World-space screen center, computed once in Awake; every target position is measured against
    /// it.
    /// </summary>
    private Vector2 m_screenCenter;

    private bool m_canMove = true;
    private Vector2 m_startTouchPosition;
    private Vector2 m_endTouchPosition;
    private Vector2 m_currentTouchPosition;

    private Vector2 m_startTabsPosition;

    private bool m_isTabMoving;
    private bool m_isTutorialRun;
    private bool m_isAnyDlgOpen;

    private int m_activeTabIndex;

    private float m_startTouchTime;

    private Coroutine m_moveTabRoutine;

    private EventSystem m_eventSystem;


    public TabAbstract[] Tabs
    {
        get { return m_tabs; }
    }

    public MainMenuFooter Footer
    {
        get { return m_footer; }
    }


    private void Awake()
    {
        if(instance == null)
        {
            instance = this;
        }
        else if(instance != this)
        {
            Destroy(gameObject);
        }

        m_eventSystem = EventSystem.current;

        m_screenCenter = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width * 0.5f, Screen.height * 0.5f));

        SetAssistantActiveBtn();
    }

    private void OnEnable()
    {
        EventManager.DlgHasBeenOpenedEvent += OnDlgOpen;
        EventManager.AllDlgsClosedEvent += OnAllDlgsClosed;
        EventManager.LevelUpEvent += OnLvlUp;

        EventManager.ChangeAssistantStateEvent += OnAssistantStateChanged;
    }

    private void OnDisable()
    {
        EventManager.DlgHasBeenOpenedEvent -= OnDlgOpen;
        EventManager.AllDlgsClosedEvent -= OnAllDlgsClosed;
        EventManager.LevelUpEvent -= OnLvlUp;

        EventManager.ChangeAssistantStateEvent -= OnAssistantStateChanged;
    }

    private void Update()
    {
        if(m_isTutorialRun || m_isAnyDlgOpen)
        {
            return;
        }

        if(Input.GetMouseButtonDown(0))
        {
            m_startTouchPosition = Input.mousePosition;
            m_startTouchTime = Time.time;
            m_startTabsPosition = transform.position;
        }
        else if(Input.GetMouseButton(0))
        {
            m_currentTouchPosition = Input.mousePosition;
            if(!m_isTabMoving && m_canMove)
            {
                // If vertical movement passes the threshold first, m_canMove is cleared and the
                // strip stays still until release.
                var _verticalDistance = Vector2.Distance(new Vector2(0, m_startTouchPosition.y), new Vector2(0, m_currentTouchPosition.y));
                if(_verticalDistance > m_minDistanceForMove)
                {
                    m_canMove = false;
                    return;
                }

                var _horizontalDistance = Vector2.Distance(new Vector2(m_startTouchPosition.x, 0), new Vector2(m_currentTouchPosition.x, 0));
                if(_horizontalDistance > m_minDistanceForMove)
                {
                    // Passing the horizontal threshold starts a drag; the start point is reset so
                    // the strip follows from here rather than jumping by the threshold distance.
                    SetActiveEventSystem(false);
                    m_isTabMoving = true;
                    m_startTouchPosition = Input.mousePosition;
                }
            }
            else if(m_canMove)
            {
                // Stops any easing still running so it doesn't fight the finger.
                if(m_moveTabRoutine != null)
                {
                    StopCoroutine(m_moveTabRoutine);
                }

                Vector2 _currentPoint = Camera.main.ScreenToWorldPoint(m_currentTouchPosition);
                Vector2 _startPoint = Camera.main.ScreenToWorldPoint(m_startTouchPosition);
                var _deltaPosition = _currentPoint - _startPoint;
                // Only x follows the finger: the strip moves from its press-time position by the
                // world-space horizontal offset.
                _deltaPosition.y = 0;
                transform.position = _deltaPosition + m_startTabsPosition;
            }
        }
        else if(Input.GetMouseButtonUp(0))
        {
            if(m_isTabMoving)
            {
                m_endTouchPosition = Input.mousePosition;

                var _swipeDistance = Vector2.Distance(new Vector2(m_startTouchPosition.x, 0), new Vector2(m_endTouchPosition.x, 0));
                
                // && binds tighter than ||, so it is a swipe when the drag is long enough and
                // faster than m_minSwipeTime, or when it exceeds 100 screen units at any speed;
                // otherwise the strip snaps back to the active tab.
                if(_swipeDistance >= m_minSwipeDistance && Time.time < m_startTouchTime + m_minSwipeTime || _swipeDistance > 100)
                {
                    // A rightward finger move goes to the previous index; MoveToTab rejects an
                    // index off either end, so swiping past the first or last tab just recenters
                    // it.
                    if(m_endTouchPosition.x > m_startTouchPosition.x)
                    {
                        MoveToTab(m_activeTabIndex - 1);
                    }
                    else
                    {
                        MoveToTab(m_activeTabIndex + 1);
                    }
                }
                else
                {
                    MoveToTab(m_activeTabIndex);
                }
            }

            m_canMove = true;
            m_isTabMoving = false;
        }
    }


    public void OpenShopTab(string shopSection)
    {
        MoveToTab(0);
        // An unknown section name still opens tab 0 but calls no section method.
        switch(shopSection)
        {
            case "Gems":
                TabShop.instance.GoToGems();
                break;
            case "Gold":
                TabShop.instance.GoToGold();
                break;
            case "Tasks":
                TabShop.instance.GoToTasks();
                break;
            case "Games":
                TabShop.instance.GoToGames();
                break;
        }
    }

    public void OpenGamesTab()
    {
        MoveToTab(1);
    }

    public void OpenGamesTab(Game game)
    {
        OpenGamesTab();
        m_tabs[1].GetComponent<TabGames>().GoToGame(game);
    }

    public void OpenTasksTab()
    {
        MoveToTab(2);
    }

    public void OpenProfileTab()
    {
        MoveToTab(3);
    }

    /// <summary>
    /// Acts only on tabs 1 and 2; from any other tab nothing happens.
    /// </summary>
    public void AddButton()
    {
        if(m_activeTabIndex == 1)
        {
            OpenShopTab("Games");
        }
        else if(m_activeTabIndex == 2)
        {
            OpenShopTab("Tasks");
        }
    }


    public void MoveToTab(int tabIndex)
    {
        EventManager.TabSlidingEvent.SafeInvoke();

        // An out-of-range index keeps the current tab but still fires TabSlidingEvent and restarts
        // easing, e.g. MoveToTab(-1) from tab 0 slides tab 0 back to center.
        if(tabIndex >= 0 && tabIndex < m_tabs.Length)
        {
            m_activeTabIndex = tabIndex;
        }

        if(m_moveTabRoutine != null)
        {
            StopCoroutine(m_moveTabRoutine);
        }

        m_moveTabRoutine = StartCoroutine(OpenTabCoroutine(m_activeTabIndex));

        m_footer.SetActiveButton(m_activeTabIndex);
    }

    private IEnumerator OpenTabCoroutine(int tabIndex)
    {
        var _currPos = transform.position;
        // Target strip x that puts the tab at the screen center. Example: center 0, strip at 0,
        // tab at 10 gives a target of -10.
        float _newPositionX = m_screenCenter.x + _currPos.x - m_tabs[tabIndex].transform.position.x;

        while(true)
        {
            // Lerp by deltaTime*speed only approaches the target, so within 0.05 it snaps to the
            // exact value, which lets the equality check below end the loop.
            _currPos.x = Mathf.Abs(_newPositionX - _currPos.x) <= 0.05f ? _newPositionX : Mathf.Lerp(_currPos.x, _newPositionX, Time.deltaTime * m_tabMovementSpeed);
            transform.position = _currPos;

            if(_currPos.x == _newPositionX)
            {
                break;
            }

            yield return null;
        }

        // Re-enables the EventSystem disabled when the drag began; a coroutine stopped early never
        // reaches this line.
        SetActiveEventSystem(true);
        EventManager.TabHasBeenOpenedEvent.SafeInvoke(tabIndex);
    }

    public void OpenTabImmediately(int tabIndex)
    {
        m_activeTabIndex = tabIndex;

        var _position = transform.position;
        // Same centering formula as OpenTabCoroutine, applied in one step and without firing any
        // events.
        _position.x = m_screenCenter.x + transform.position.x - m_tabs[tabIndex].transform.position.x;
        transform.position = _position;

        m_footer.SetActiveButtonImmediately(tabIndex);

        if(tabIndex == 1)
        {
            Tabs[1].GetComponent<ScollRectChildSizer>().ChangeContentChildsScale();
        }
    }

    public void SetSliderTabsActive(bool active)
    {
        for(int i = 0; i < m_tabs.Length; i++)
        {
            if(m_tabs[i].GetComponent<VerticalAutoSlider>() == null)
            {
                continue;
            }

            m_tabs[i].GetComponent<VerticalAutoSlider>().SetInputInteractable(active);
        }
    }

    public void SetActiveEventSystem(bool active)
    {
        if(m_eventSystem != null)
        {
            m_eventSystem.enabled = active;
        }
    }

    public void SetHorizontalSliding(bool state)
    {
        m_isTutorialRun = !state;
    }


    /// <summary>
    /// Stays true until AllDlgsClosedEvent, however many dialogs open.
    /// </summary>
    private void OnDlgOpen(DlgAbstract dlg)
    {
        m_isAnyDlgOpen = true;
    }

    private void OnAllDlgsClosed()
    {
        m_isAnyDlgOpen = false;
    }

    private void OnLvlUp(Level lvl)
    {
        SetAssistantActiveBtn();
    }

    private void OnAssistantStateChanged(bool state)
    {
        SetAssistantActiveBtn();
    }


    private void SetAssistantActiveBtn()
    {
        // The assistant button shows only when the player's level reaches the balance requirement
        // and the Assistant setting is on.
        m_openAssistantBtn.SetActive(SingletonGameObject<User>.Instance.CurrentLevel.levelValue >= SingletonGameObject<Balance>.Instance.StartStats.asisistantLvlReq && Settings.Assistant);
    }
}
