/*
 * Shows the failure dialog half a second after a task fails. The title and message depend on the
 * current task: a timed task whose timer ran out, a total task with its completion percentage, or
 * a generic failure. Both buttons close the dialog. One returns to the main menu; the other
 * restarts the scene and raises the restart event with the same task.
 */
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

public class DlgTaskFailure : DlgAbstract
{
    [SerializeField] private Text m_title;
    [SerializeField] private Text m_message;

    private float m_delay = 0.5f;

    public void OnTaskFailure()
    {
        // Schedules OpenDlg to run after m_delay seconds instead of opening the dialog at once.
        this.Invoke(OpenDlg, m_delay);
    }
	
    
    public override void OpenDlg()
    {
        // Time over is checked first, so a task that is both timed and total reports time over,
        // not its percentage, once the timer reaches zero.
        if (SingletonGameObject<TaskObject>.Instance.MyTask.IsTimer && GameTimer.TimeLeft <= 0)
        {
            m_title.SetText(Localization.Get("dlg_taskFailure_title_timeOver"));
            m_message.SetText(Localization.Get("dlg_taskFailure_message"));
        }
        else if (SingletonGameObject<TaskObject>.Instance.MyTask.IsTotal)
        {
            var currProgress = SingletonGameObject<TaskObject>.Instance.MyTask.GetProgress();
            var taskValue = SingletonGameObject<TaskObject>.Instance.MyTask.TaskValue;
            // The float cast avoids integer division. For example, progress 2 of 3 gives 66.67,
            // which the int cast truncates to 66.
            int progressPercent = (int) ((float)currProgress/ taskValue*100);
            
            m_title.SetText(Localization.Get("dlg_gameOver_title"));
            m_message.SetText(Localization.GetWithFormat("dlg_taskFailure_message_tskProg", progressPercent));
        }
        else
        {
            m_title.SetText(Localization.Get("dlg_taskFailure_title"));
            m_message.SetText(Localization.Get("dlg_taskFailure_message"));
        }
        
        base.OpenDlg();
    }



    public void ExitToMenu()
    {
        CloseDlg();
        SceneLoader.LoadMainMenu();
    }
    
    public void RestartGame()
    {
        CloseDlg();
        SceneLoader.RestartScene();

        // The restart event carries the current task and is skipped when no task is set.
        if (SingletonGameObject<TaskObject>.Instance.MyTask != null)
        {
            EventManager.RestartTaskEvent.SafeInvoke(SingletonGameObject<TaskObject>.Instance.MyTask);
        }       
    }
}
