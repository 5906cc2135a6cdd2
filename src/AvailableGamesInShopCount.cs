/*
 * Badge counting the shop games the user could add now: those whose required level has been
 * reached and that are not yet owned. The list is refilled from Balance on every enable, and the
 * count is refreshed on enable, on level-up and when a game is added.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class AvailableGamesInShopCount : MonoBehaviour
{
    [SerializeField]
    private GameObject m_label;
    [SerializeField]
    private Text m_counterText;
    

    private List<Game> m_gameList = new List<Game>();

    private void OnEnable()
    {
        InitItems();
        SetLabelCount();
        EventManager.LevelUpEvent += OnLvlUp;
        EventManager.GameHasBeenAddedEvent += OnGameHasBeenAdded;
    }

    private void OnDisable()
    {
        EventManager.LevelUpEvent -= OnLvlUp;
        EventManager.GameHasBeenAddedEvent -= OnGameHasBeenAdded;
    }

    private void InitItems(){
        // Cleared first so that repeated enables do not duplicate entries.
        m_gameList.Clear();
        m_gameList.AddRange(SingletonGameObject<Balance>.Instance.GamesDictionary.Values);
    }
    private int HowManyGamesAvailable()
    { 
        int count = 0;
        for (int i = 0; i < m_gameList.Count; i++)
        {
            // For example, at level 3 with games needing levels 1, 3 and 5, where the first is
            // owned, only the second counts, giving 1.
            if (SingletonGameObject<User>.Instance.CurrentLevel.levelValue >= m_gameList[i].lvlReq &&
                !SingletonGameObject<User>.Instance.HasGame(m_gameList[i].id)    )
            {
                count++;
            }
        }
        return count;
    }

    private void OnLvlUp(Level lvl)
    {
        SetLabelCount();
    }

    private void OnGameHasBeenAdded(Game game)
    {
        SetLabelCount();
    }

    private void SetLabelCount()
    {
        int count = HowManyGamesAvailable();

        // Hidden at zero; the text is written only for a positive count.
        m_label.SetActive(count > 0);

        if (count > 0)
        {
            m_counterText.SetText(count);
        }
    }
}
