/*
 * Task-pack badge that counts the six named packs the user's level unlocks and their gems can pay
 * for. The count is refreshed on enable and on gem changes, and the badge stays hidden until the
 * "FirstTaskComplete" flag is set.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AvailableTasksInShopCounter : MonoBehaviour
{
    [SerializeField]
    private GameObject m_label;
    [SerializeField]
    private Text m_counterText;

    private List<TaskPack> m_tasksItems = new List<TaskPack>();

    private string[] m_taskPackKeys = { "WoodenPack", "SilverPack", "GiantPack",
                                        "Gold","Platinum","Diamond"};

    /// <summary>
    /// Unity runs OnEnable before Start, so the list has already been built and counted once when
    /// this hides the object. SetActive(false) then triggers OnDisable, which removes the gem
    /// subscription.
    /// </summary>
    private void Start(){
        if (!Data.GetBool("FirstTaskComplete"))
        {    
            gameObject.SetActive(false);
        }
    }

    private void OnEnable()
    {
        InitItems();
        SetLabelCount();
        EventManager.GemsHadBeenChangedOnEvent += OnGemsChanged;
    }

    private void OnDisable()
    {
        EventManager.GemsHadBeenChangedOnEvent -= OnGemsChanged;
    }

    private void InitItems(){
        m_tasksItems.Clear();
        foreach (var taskPackKey in m_taskPackKeys)
        {
            m_tasksItems.Add(SingletonGameObject<Balance>.Instance.TaskPackDictionary[taskPackKey]);
        }
    }

    private int HowManyTaskPacksAvailable()
    {
        int count = 0;

        for (int i = 0; i < m_tasksItems.Count; i++)
        {
            // Both conditions must hold: at level 4 with 200 gems, a pack needing level 3 and 150
            // gems counts, but one needing level 5 does not.
            if (SingletonGameObject<User>.Instance.CurrentLevel.levelValue >= m_tasksItems[i].lvlRequired &&
                User.Gems >= m_tasksItems[i].price)
            {
                count++;
            }
        }

        return count;
    }

    private void OnGemsChanged(int gems)
    {
        SetLabelCount();
    }

    private void SetLabelCount()
    {
        int count = HowManyTaskPacksAvailable();

        m_label.SetActive(count > 0);

        if (count > 0)
        {
            m_counterText.SetText(count);
        }
    }
}
