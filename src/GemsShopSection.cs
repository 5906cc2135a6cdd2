/*
 * Fills the gem shop section: it sets the no-ads label, then gives each gem button the pack stored
 * under the key at that button's index.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using editor_tools;

public class GemsShopSection : ShopSection {

    Dictionary<string, GemsPack> m_gemPacks;

    [SerializeField] private BuyGemShopButton[] m_buyGemButtons;
    [SerializeField] private Text m_noAdsText;

    string[] m_keys = new string[] { "Pack1", "Pack2", "Pack3", "Pack4", "Pack5", "Pack6" };

    public override void InitSection()
    {
        m_noAdsText.SetText("+ " + Localization.Get("tab_shop_noAds"));

        InitGemPacksDictionary();
        // Button i gets key m_keys[i], so there can be at most six buttons, and each key must
        // exist in the balance dictionary or this throws.
        for (int i = 0; i < m_buyGemButtons.Length; i++) { m_buyGemButtons[i].InitData(m_gemPacks[m_keys[i]]); }
    }

    void InitGemPacksDictionary()
    {
        if (m_gemPacks == null)
            m_gemPacks = SingletonGameObject<Balance>.Instance.GemsPacksDictionary;
    }
}
