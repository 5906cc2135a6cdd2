/*
 * Prompts the player to update the game. Each open reloads the localized title, message and button
 * text and turns on the background shadow. The update button opens the store page and leaves the
 * dialog open.
 */
using UnityEngine;
using UnityEngine.UI;

public class DlgUpdateGame : DlgAbstract
{
    [SerializeField] private Text m_title;
    [SerializeField] private Text m_message;
    [SerializeField] private Text m_updateBtnText;
    [SerializeField] private GameObject m_shadow;

    public override void OpenDlg()
    {
        m_title.SetText(Localization.Get("dlg_updateGame_title"));
        m_message.SetText(Localization.Get("dlg_updateGame_message"));
        m_updateBtnText.SetText(Localization.Get("dlg_updateGame_updateBtn"));
        m_shadow.SetActive(true);
        base.OpenDlg();
    }

    public void OnUpdateBtnDown()
    {
        Application.OpenURL("market://details?id=com.priratro.puzzle.masters");
    }
}
