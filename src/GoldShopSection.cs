/*
 * Gold shop section that fills each gold button from the balance data by index key. It then keeps
 * their price colours current by refreshing every button whenever the gems change.
 */
using System.Collections.Generic;
using UnityEngine;

public class GoldShopSection : ShopSection 
{
    [SerializeField] private BuyGoldShopButton[] m_buyGoldButtons;
    private Dictionary<string, GoldPack> m_goldPacks;

    string[] m_keys = new string[] { "Gold1", "Gold2", "Gold3" };

    public Dictionary<string, GoldPack> GoldPacks => m_goldPacks;

    /// <summary>
    /// Pairs with the subscription in InitSection; after re-enabling, price updates resume only if
    /// InitSection runs again.
    /// </summary>
    void OnDisable() => EventManager.GemsHadBeenChangedOnEvent -= OnGemsChanged;

    public override void InitSection()
    {
        InitGoldPackDictionary();
        InitBuyGoldButtons();

        EventManager.GemsHadBeenChangedOnEvent += OnGemsChanged;
    }

    void InitGoldPackDictionary()
    {
        if (m_goldPacks == null)
            m_goldPacks = SingletonGameObject<Balance>.Instance.GoldPacksDictionary;
    }

    void InitBuyGoldButtons()
    {
        for (int i = 0; i < m_buyGoldButtons.Length; i++) { m_buyGoldButtons[i].InitData(m_goldPacks[m_keys[i]]); }
    }

    public void Refresh() { for (int i = 0; i < m_buyGoldButtons.Length; i++) { m_buyGoldButtons[i].RefreshData(); } }

    void OnGemsChanged(int gems) => Refresh();
}
