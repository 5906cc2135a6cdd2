/*
 * Shows one gold pack bought with gems. The price text takes the available or unavailable colour
 * depending on whether the user's gems cover it, and a click opens the gold purchase dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class BuyGoldShopButton : MonoBehaviour {

    public GoldPack GoldPack { get; private set; }

    [SerializeField] Image m_goldIcon;
    [SerializeField] private Text m_title;
    [SerializeField] private Text m_howManyGoldText;
    [SerializeField] private Text m_price;
    [SerializeField] private Button m_buyButton;

    public void InitData(GoldPack goldPack)
    {
        GoldPack = goldPack;
        m_title.text = goldPack.GetNameTranslate();//Set locatization
        m_howManyGoldText.text = goldPack.addGold.ToString();
        m_price.text = goldPack.price.ToString();
        m_price.color = (User.Gems >= goldPack.price) ? TabShop.AvaliableColor : TabShop.UnavaliableColor;
        m_buyButton.onClick.AddListener(() => { EventManager.OpenDlgBuyGoldBtnDown?.Invoke(goldPack, m_goldIcon.sprite, false); });
    }

    /// <summary>
    /// Only recolours the price, and it reads the stored GoldPack, so InitData must have run first.
    /// </summary>
    public void RefreshData() => m_price.color = (User.Gems >= GoldPack.price) ? TabShop.AvaliableColor : TabShop.UnavaliableColor;
}
