/*
 * Shows a badge with the number of the user's active tasks and hides it when there are none. Every
 * subscribed event, whatever its payload, only triggers a fresh read of the count from the User
 * singleton, so the badge always reflects the current list rather than tracking changes itself.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class ActiveTasksCounter : MonoBehaviour
{
    [SerializeField]
    private GameObject m_label;
    [SerializeField]
    private Text m_tasksCounterText;
        
    /// <summary>
    /// Unity calls Start after the first OnEnable, so the badge gets its first value here; later
    /// updates arrive through the events subscribed in OnEnable.
    /// </summary>
    private void Start(){
        SetCounter();
    }
    private void OnEnable()
    {
        EventManager.NewTasksHadBeenAddedEvent += OnTasksWereAdded;
        EventManager.TaskHasBeenRemovedEvent += OnTaskWasRemoved;
        EventManager.TimerTaskUnlockedEvent += OnTimerTaskWasUnlocked;
        EventManager.TaskWasSkippedEvent += OnTaskWasSkipped;
    }

    /// <summary>
    /// The handlers are held by static delegates, so they are removed here to stop a disabled or
    /// destroyed counter from still being called.
    /// </summary>
    private void OnDisable()
    {
        EventManager.NewTasksHadBeenAddedEvent -= OnTasksWereAdded;
        EventManager.TaskHasBeenRemovedEvent -= OnTaskWasRemoved;
        EventManager.TimerTaskUnlockedEvent -= OnTimerTaskWasUnlocked;
        EventManager.TaskWasSkippedEvent -= OnTaskWasSkipped;
    }

    private void SetCounter()
    {
        int tasksCount = SingletonGameObject<User>.Instance.ActiveTasks.Count;

        // With zero tasks the label is hidden and the text is left untouched, so an old number can
        // remain on the hidden label.
        m_label.SetActive(tasksCount > 0);
        if (tasksCount > 0)
        {
            m_tasksCounterText.SetText(tasksCount);
        }
    }
    private void OnTasksWereAdded(List<Task> tasks)
    {
        SetCounter();
    }

    private void OnTaskWasRemoved(Task task)
    {
        SetCounter();
    }

    private void OnTimerTaskWasUnlocked(TaskPack pack)
    {
        SetCounter();
    }

    private void OnTaskWasSkipped(Task task)
    {
        SetCounter();
    }
}
