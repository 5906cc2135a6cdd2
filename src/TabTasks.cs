/*
 * Fills the tasks tab. Init prepares each box and loads the user's active tasks into a pooled
 * scrolling list, whose reused elements are bound to tasks by index as they come into view. Adding
 * tasks reloads the list and scrolls back to the top, while removing a task shrinks the list and
 * refreshes the visible elements in place.
 */
using System.Collections.Generic;
using UnityEngine;

public class TabTasks : TabAbstract
{
    #region Inspector Fields

    /// <summary>
    /// Pooled list that reports which item index a reused element should now show.
    /// </summary>
    [SerializeField] private SliderPoolController m_optimisator = null;
    [SerializeField] private BoxUI[] m_timerPacks = null;

    #endregion

    public BoxUI[] Boxes { get { return m_timerPacks; } }

    private List<TaskUI> m_tasksUI;
    private List<Task> m_tasks = new List<Task>();

    private void OnEnable()
    {
        m_optimisator.ShowItemEvent += OnTaskUIShow;
        EventManager.NewTasksHadBeenAddedEvent += OnAddTasks;
        EventManager.TaskHasBeenRemovedEvent += OnRemoveTask;
    }

    private void OnDisable()
    {
        m_optimisator.ShowItemEvent -= OnTaskUIShow;
        EventManager.NewTasksHadBeenAddedEvent -= OnAddTasks;
        EventManager.TaskHasBeenRemovedEvent -= OnRemoveTask;
    }

    public override void Init()
    {
        for (int i = 0; i < m_timerPacks.Length; i++)
            m_timerPacks[i].Init();

        m_tasks = SingletonGameObject<User>.Instance.ActiveTasks;
        m_optimisator.SetContentSize(m_tasks.Count);
        m_optimisator.ResetContentPosition();
        m_optimisator.SetElementsToBegin();
    }

    /// <summary>
    /// The argument is not used; the whole list is re-read from the user.
    /// </summary>
    private void OnAddTasks(List<Task> task)
    {
        m_tasks = SingletonGameObject<User>.Instance.ActiveTasks;
        m_optimisator.SetContentSize(m_tasks.Count);
        m_optimisator.ResetContentPosition();
        m_optimisator.SetElementsToBegin();
    }

    private void OnTaskUIShow(int itemIndex, RectTransform taskUI)
    {
        // Indices outside the current list are ignored, and that element keeps whatever it showed
        // before.
        if (itemIndex < 0 || itemIndex >= m_tasks.Count)
            return;

        taskUI.GetComponent<TaskUI>().Init(m_tasks[itemIndex]);
    }

    private void OnRemoveTask(Task task)
    {
        m_tasks.Remove(task);
        m_optimisator.SetContentSize(m_tasks.Count);
        m_optimisator.RefreshElements();
    }

    /// <summary>
    /// True when at least one box is in the Get state, that is, ready to open.
    /// </summary>
    public bool AreThereAnyOpenBox()
    {
        for (int i = 0; i < m_timerPacks.Length; i++)
            if (m_timerPacks[i].m_currentState is BoxUIState_Get)
                return true;

        return false;
    }
}
