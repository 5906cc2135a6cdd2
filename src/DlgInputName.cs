/*
 * Collects the player's leaderboard name: opening fills the field with any saved name, typing
 * toggles the OK button between its enabled and disabled sprites, and OK stores a new non-empty
 * name. When opened with a game, that game is kept until close, so a successful save can raise the
 * request to open its records dialog. Closing while no name is saved shows a popup message and
 * still closes.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[SelectionBase]
public class DlgInputName : DlgAbstract
{
    [SerializeField]
    Text m_titleText;

    [SerializeField]
    Text m_noticeText;

    [SerializeField]
    InputField m_inputField;

    [SerializeField]
    Button m_okBtn;

    [SerializeField]
    Sprite m_enableBtnSprite;

    [SerializeField]
    Sprite m_disableBtnSprite;

    Game m_game;

    /// <summary>
    /// Does nothing when the text is empty or equals the saved name, so the dialog stays open.
    /// </summary>
    public void OnOkBtnDown()
    {
        if (m_inputField != null &&
            m_inputField.text.Length > 0 &&
            m_inputField.text != User.UserName)
        {
            User.UserName = m_inputField.text;


            if (m_game != null)
            {
                EventManager.OpenDlgRecordBtnDown.SafeInvoke(m_game);
            }
            CloseDlg();
        }
    }

    public override void OpenDlg()
    {
        m_titleText.text = Localization.Get("dlg_inputName_title");
        m_noticeText.text = Localization.Get("dlg_inputName_notice");
        m_inputField.placeholder.GetComponent<Text>().text = Localization.Get("dlg_inputName_placeholder");
        m_inputField.text = !String.IsNullOrEmpty(User.UserName) ? User.UserName : String.Empty;

        m_okBtn.enabled = !String.IsNullOrEmpty(User.UserName) ? true : false;
        m_okBtn.GetComponent<Image>().sprite = !String.IsNullOrEmpty(User.UserName) ? m_enableBtnSprite : m_disableBtnSprite;
        base.OpenDlg();
    }

    public void OpenDlg(Game game)
    {
        m_game = game;
        OpenDlg();
    }

    public override void CloseDlg()
    {
        if (String.IsNullOrEmpty(User.UserName))
        {
            PopUpText.instance.Show(Localization.Get("message_needForRecords"), transform.position );
        }


        // Cleared so a later OpenDlg() without a game does not reopen records for an earlier one.
        m_game = null;
        base.CloseDlg();
    }

    public void OnTextValueChange()
    {
        m_okBtn.enabled = !String.IsNullOrEmpty(m_inputField.text) ? true : false;
        m_okBtn.GetComponent<Image>().sprite = !String.IsNullOrEmpty(m_inputField.text) ? m_enableBtnSprite : m_disableBtnSprite;
    }
}
