/*
 * Confirms removing a task: opening shows its translated name and keeps the task, and the remove
 * button takes it from the user, raises the removal event and closes.
 */
using UnityEngine;
using UnityEngine.UI;

[SelectionBase]
public class DlgRemoveTask : DlgAbstract
{
    [SerializeField]
    Text m_message;

    [SerializeField]
    Button m_removeTaskBtn;

    Task m_task;


    public void OpenDlg(TaskUI taskUI)
    {
        m_message.text = Localization.GetWithFormat("dlg_removeTask_mess", taskUI.MyTask.GetNameTranslate());
        m_removeTaskBtn.GetComponentInChildren<Text>().text = Localization.Get("dlg_removeTask_btnMess");
        m_task = taskUI.MyTask;
        base.OpenDlg();
    }

    public void OnRemoveBtnDown()
    {
        // Guards against a press before any task was set.
        if (m_task == null) return;
        SingletonGameObject<User>.Instance.RemoveTask(m_task);
        EventManager.TaskRemovedByBtnEvent.SafeInvoke(m_task);
        CloseDlg();
    }

}
