/*
 * Shows the current task's name and progress on a slider, or hides itself when there is no task.
 * Init sets the slider's maximum and value from the task and subscribes to task progress events,
 * which then change the slider value, whose On Value Changed refreshes the label; OnDisable
 * unsubscribes. The info button raises BtnTaskInfoDownEvent with the task unless a dialog is open
 * or the grid is moving.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class, which is required for displaying task on UI
/// </summary>
[RequireComponent(typeof(Slider))]
public class TaskProgressbar : MonoBehaviour
{
    // Serialized fields
    [SerializeField] private Text m_taskText = null;

    [SerializeField] private Text m_progressText = null;

    [SerializeField] private Slider m_slider = null;

    // Events
    public static Action<Task> BtnTaskInfoDownEvent = null;

    // Class properties
    public static Vector2 Position
    {
        get;
        private set;
    }

    // Methods
    // Cash position
    private void Start()
    {
        // Position is static, so the bar whose Start runs last sets it for every reader.
        Position = transform.position;
    }

    private void OnDisable()
    {
        EventManager.MakeProgressTaskEvent -= OnTaskMakeProgress;
    }

    /// <summary>
    /// Initialization method.
    /// </summary>
    public void Init()
    {
        Task curTask = SingletonGameObject<TaskObject>.Instance.MyTask;
        gameObject.SetActive(curTask != null);

        if (curTask == null)
        {
            return;
        }
        
        m_taskText.SetText(curTask.GetNameTranslate());
        m_slider.maxValue = curTask.TaskValue;
        m_slider.value = curTask.GetProgress();
        RefreshProgressText();
        EventManager.MakeProgressTaskEvent += OnTaskMakeProgress;
    }

    /// <summary>
    /// Event, which is invecks each task progress making.
    /// </summary>
    /// <param name="progress">Progress of Task.</param>
    private void OnTaskMakeProgress(int progress)
    {
        m_slider.value = progress;
    }

    /// <summary>
    /// Method update text of task progress.
    /// </summary>
    public void RefreshProgressText()
    {
        m_progressText.SetText($"{m_slider.value} / {m_slider.maxValue}");
    }

    /// <summary>
    /// Event, which is invoked when task info btn was pressed.
    /// </summary>
    public void OnTaskInfoBtnDown()
    {
        if(DlgAbstract.IsAnyDlgOpen || Grid.instance.IsMoving)
        {
            return;
        }

        BtnTaskInfoDownEvent.SafeInvoke(SingletonGameObject<TaskObject>.Instance.MyTask);
    }
}
