/*
 * Fills one gem-pack shop button from a GemsPack and wires its click. In debug builds the click
 * adds the gems to the user directly; in other builds it starts a store purchase and raises the
 * IAP start event.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Purchasing;

public class BuyGemShopButton : MonoBehaviour {

    public GemsPack GemsPack { get; private set; }

    [SerializeField] private Text m_title;
    [SerializeField] private Text m_howManyGemsText;
    [SerializeField] private Text m_price;
    [SerializeField] private Button m_buyButton;

    public void InitData(GemsPack gemsPack)
    {
        GemsPack = gemsPack;
        m_title.text = gemsPack.GetNameTranslate();//Set locatization
        m_howManyGemsText.text = gemsPack.addGems.ToString();

		// Looks for the store product whose id equals the pack's commonKey so the price appears in
		// the store's localized form. If products are not loaded or none matches, the price is the
		// pack price followed by "$".
		Product productChecker = IAPManager.Products != null ? IAPManager.Products.FirstOrDefault(x => x.definition.id == gemsPack.commonKey) : null;
        m_price.SetText(productChecker != null ? productChecker.metadata.localizedPriceString : gemsPack.price + "$");

        m_buyButton.onClick.AddListener(() => 
        {
            if (Debug.isDebugBuild)
                User.Instance.ChangeGems(gemsPack.addGems);
            else
            {
                IAPManager.BuyProductID(GemsPack.commonKey);
                EventManager.StartIAPEvent.SafeInvoke(GemsPack.commonKey);
            }
        });
    }
}
