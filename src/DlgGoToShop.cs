/*
 * Tells the player they lack a resource and offers to open the matching shop section. The section
 * name picks the icon and message, and the button opens that tab. The button also raises the
 * go-to-shop event with the caller's source and closes all screens.
 */
using UnityEngine;
using UnityEngine.UI;

public class DlgGoToShop : DlgAbstract
{
    [SerializeField]
    private Button m_goToShopBtn;
    [SerializeField]
    private Text m_description;
    [SerializeField]
    private Image m_resourceIcon;

    [Header("Icons:"), SerializeField]
    private Sprite m_gemsIcon;
    [SerializeField]
    private Sprite m_goldIcon;


    public void OpenDlg(string shopSection, string source)
    {
        OpenDlg();

        // Only the exact strings "Gems" and "Gold" get an icon; any other value clears the sprite
        // and shows the default text.
        switch (shopSection)
        {
            case "Gems":
                m_resourceIcon.sprite = m_gemsIcon;
                m_description.text = Localization.Get("dlg_goToShop_gems");
                break;

            case "Gold":
                m_resourceIcon.sprite = m_goldIcon;
                m_description.text = Localization.Get("dlg_goToShop_gold");
                break;

            default:
                m_resourceIcon.sprite = null;
                m_description.text = Localization.Get("dlg_goToShop_default");
                break;
        }

        m_goToShopBtn.onClick.RemoveAllListeners();
        m_goToShopBtn.onClick.AddListener(() =>
        {
            // The same section string goes to the shop tab, including values the switch did not
            // recognise.
            TabsController.instance.OpenShopTab(shopSection);
            EventManager.GoToShopEvenet.SafeInvoke(source);

            CloseAllScreens();
        });
    }
}
