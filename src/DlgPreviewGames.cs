/*
 * Fills each preview button with a game from the balance data's games dictionary, in the
 * dictionary's enumeration order, each time the dialog opens.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using System.Linq;

[SelectionBase]
public class DlgPreviewGames : DlgAbstract
{
    [SerializeField]
    Text m_titleText;

    [SerializeField]
    Text m_gameAvaliableText;

    [SerializeField]
    GameShopUI[] m_gameButtons;

    public GameShopUI[] Games { get { return m_gameButtons; } }

    private List<KeyValuePair<string, Game>> m_gameList;


    private void InitDlg()
    {
        if (m_gameList == null)
        {
            // Cached on first open, so later opens reuse the same list and order.
            m_gameList = SingletonGameObject<Balance>.Instance.GamesDictionary.ToList();
        }

        for (int i = 0; i < m_gameButtons.Length; i++)
        {
            // A button with no game left in the list is hidden.
            if (i < m_gameList.Count)
                m_gameButtons[i].InitContent(m_gameList[i].Value);
            else
                m_gameButtons[i].gameObject.SetActive(false);
        }

        m_titleText.SetText(Localization.Get("dlg_gamesPreview_title"));
        m_gameAvaliableText.SetText(Localization.Get("dlg_gamesPreview_message"));
        // The availability message appears only when the list has no games.
        m_gameAvaliableText.gameObject.SetActive(m_gameList.Count == 0);
    }

    public override void OpenDlg()
    {
        InitDlg();
        base.OpenDlg();
    }
}
