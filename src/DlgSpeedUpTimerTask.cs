/*
 * Asks the player whether to speed up a timed task pack for gems. OpenDlg keeps the pack for the
 * confirm button, fills in the message and price, and colours the price by whether the player's
 * gems cover it. Closing raises a close event, except after confirming.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

[SelectionBase]
public class DlgSpeedUpTimerTask : DlgAbstract {

    [SerializeField] private Text m_message;
    [SerializeField] private Text m_priceText;

    private TaskPack m_timerPack;

    public void OpenDlg(TaskPack pack)
    {
        m_timerPack = pack;
        m_message.SetText(Localization.GetWithFormat("dlg_mess_speedUpTask", m_timerPack.GetNameTranslate()));
        m_priceText.SetText(pack.GetSpeedUpPrice());
        // For example, 5 gems against a price of 8 gives the unavailable colour, and 8 or more
        // gems gives the available one.
        m_priceText.color = User.Gems >= pack.GetSpeedUpPrice() ? TabShop.AvaliableColor : TabShop.UnavaliableColor;
        base.OpenDlg();
    }

    public void OnSpeedUpTimerTaskBtnDown()
    {
        TabShop.instance.SpeedUpTimerPack(m_timerPack);
        // This calls the base close directly, so the speed-up close event fires only when the
        // dialog is dismissed without buying.
        base.CloseDlg();
    }

    public override void CloseDlg()
    {
        EventManager.CloseSpeedUpDlgBtnDownEvent.SafeInvoke();
        base.CloseDlg();
    }
}
