/*
 * Offers a task pack for watching a rewarded video, showing the active button and matching message
 * only when an ad is ready.
 */
using UnityEngine;
using UnityEngine.UI;

public class DlgRewardedVideo : DlgAbstract
{
    [SerializeField]
    Text m_message;

    [SerializeField]
    GameObject m_activeBtn;

    [SerializeField]
    GameObject m_unactiveBtn;

    TaskPack m_pack;
    bool m_isAssistant;

    public void OpenDlg(TaskPack pack, bool isAssistant)
    {
        m_pack = pack;
        m_isAssistant = isAssistant;
        var isAvailable = ADSManager.IsRewardVideoReady();
        m_message.SetText(Localization.Get(isAvailable ? "dlg_rewardedVideo_availableMessage" : "dlg_rewardedVideo_unavailableMessage"));
        m_activeBtn.SetActive(isAvailable);
        m_unactiveBtn.SetActive(!isAvailable);
        base.OpenDlg();
    }

    public void OnWatchBtnDown()
    {
        // The pack is opened and its tasks added only inside the callback passed to the ad
        // manager; the event and close run right away.
        ADSManager.TryShowRewardVideo(() => SingletonGameObject<User>.Instance.AddTasks(m_pack.OpenPack()));
        EventManager.SpeedUpVideoEvent.SafeInvoke(m_isAssistant);
        CloseDlg();
    }
}
