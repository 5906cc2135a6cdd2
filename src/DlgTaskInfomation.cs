/*
 * Shows a task's name, help text and optional timer and total notes while the game is paused.
 * OpenDlg(Task) pauses the game before filling in the text, and CloseDlg unpauses it. Every open
 * through that overload must therefore end in CloseDlg for play to resume.
 */
using UnityEngine;
using UnityEngine.UI;

public class DlgTaskInfomation : DlgAbstract {

    [SerializeField] private Text m_taskName;
    [SerializeField] private Text m_taskDescText, m_timerDescText, m_totalDescText;

    private Task m_task;

    public void OpenDlg(Task task)
    {
        GameController.instance.SetPause(true);
        
        m_taskName.SetText(task.GetNameTranslate());
        m_taskDescText.SetText(task.GetHelpDescription());

        // Each note line is hidden when the task lacks the matching flag, and its text is set only
        // when the line is shown.
        m_timerDescText.gameObject.SetActive(task.IsTimer);
        if (task.IsTimer)
        {
            m_timerDescText.SetText(Localization.Get("task_help_type_timer"));
        }
        
        m_totalDescText.gameObject.SetActive(task.IsTotal);
        if (task.IsTotal)
        {
            m_totalDescText.SetText(Localization.Get("task_help_type_total"));
        }

        OpenDlg();
    }

    /// <summary>
    /// This only forwards to the base. The pause happens in OpenDlg(Task), so opening through this
    /// overload leaves the game running, while CloseDlg still unpauses it.
    /// </summary>
    public override void OpenDlg()
    {
        base.OpenDlg();
    }

    public override void CloseDlg()
    {
        GameController.instance.SetPause(false);
        base.CloseDlg();
    }
}
