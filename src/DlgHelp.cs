/*
 * Shows a help dialog titled with the game's name and filled with text looked up by the game's
 * help key.
 */
using UnityEngine;
using UnityEngine.UI;

public class DlgHelp : DlgAbstract
{
    [SerializeField]
    private Text m_title;
    [SerializeField]
    private Text m_message;

    public void OpenDlg(Game game)
    {
        m_title.text = Localization.GetWithFormat("dlg_help_title", game.GetNameTranslate());
        m_message.text = Localization.Get(game.helpKey);

        // The texts are set before the base open, so the dialog appears already filled.
        base.OpenDlg();
    }
}
