/*
 * Shows the task packs from the balance data as shop buttons and hides each button whose pack
 * needs a higher level than the player's current level. Button i shows the pack under key i in
 * m_packKeys, so the key list must hold at least as many entries as there are buttons. InitSection
 * builds the pack lookup and binds each button to its pack. Refresh reloads each button and sets
 * its visibility again whenever gems change, a timer task is added or the player levels up.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class TasksShopSection : ShopSection
{

    /// <summary>
    /// Each key bound to a button must exist in the balance's TaskPackDictionary. A missing key is
    /// skipped when the lookup is built, and the indexing in InitSection and Refresh then throws
    /// KeyNotFoundException.
    /// </summary>
    string[] m_packKeys = new string[] { "WoodenPack", "SilverPack", "GiantPack",
        "Gold", "Platinum", "Diamond", "VideoPack",
        "SuperGold", "SuperPlatinum"};

    [SerializeField]
    BuyTaskPackShopBtn[] m_taskShopElements;

    [SerializeField]
    Text m_noAdsText;

    Dictionary<string, TaskPack> m_taskPacks;

    void OnEnable()
    {
        EventManager.NewTimerTaskHasBeenAddedEvent += OnAddTimerTasks;
        EventManager.GemsHadBeenChangedOnEvent += OnGemsChanged;
        EventManager.LevelUpEvent += OnLvlUp;
    }

    void OnDisable()
    {
        EventManager.NewTimerTaskHasBeenAddedEvent -= OnAddTimerTasks;
        EventManager.GemsHadBeenChangedOnEvent -= OnGemsChanged;
        EventManager.LevelUpEvent -= OnLvlUp;
    }

    public override void InitSection()
    {
        m_noAdsText.SetText("+ " + Localization.Get("tab_shop_noAds"));
        InitTaskPackDicitonary();
        for (int i = 0; i < m_taskShopElements.Length; i++)
        {
            m_taskShopElements[i].InitData(m_taskPacks[m_packKeys[i]], m_packKeys[i]);
            // InitSection only hides buttons. Showing them again is left to Refresh.
            if (SingletonGameObject<User>.Instance.CurrentLevel.levelValue < m_taskPacks[m_packKeys[i]].lvlRequired)
            {
                m_taskShopElements[i].gameObject.SetActive(false);
            }
        }
    }

    void InitTaskPackDicitonary()
    {
        // The lookup is built only once, so later calls to InitSection reuse the packs found the
        // first time.
        if (m_taskPacks == null)
        {
            m_taskPacks = new Dictionary<string, TaskPack>();
            foreach (string key in m_packKeys)
            {
                if (SingletonGameObject<Balance>.Instance.TaskPackDictionary.ContainsKey(key))
                {
                   m_taskPacks.Add(key, SingletonGameObject<Balance>.Instance.TaskPackDictionary[key]);
                }
            }
        }
    }

    /// <summary>
    /// All three handlers ignore their argument and do a full Refresh.
    /// </summary>
    void OnAddTimerTasks(string itemKey)
    {
        Refresh();
    }

    void OnGemsChanged(int gems)
    {
        Refresh();
    }

    void OnLvlUp(Level lvl)
    {
        Refresh();
    }

    public void Refresh()
    {
        for (int i = 0; i < m_taskShopElements.Length; i++)
        {
            m_taskShopElements[i].RefreshData();
            // For example, at level 5 a pack that needs level 6 is hidden. After the LevelUpEvent
            // for level 6, it is shown.
            if (SingletonGameObject<User>.Instance.CurrentLevel.levelValue < m_taskPacks[m_packKeys[i]].lvlRequired)
            {
                m_taskShopElements[i].gameObject.SetActive(false);
            }
            else
            {
                m_taskShopElements[i].gameObject.SetActive(true);
            }
        }
    }


}
