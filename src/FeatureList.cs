/*
 * Inspector-assigned registry of per-game feature screens: it finds the screen whose GameName,
 * cast to int, matches a game id, returns null when none does, and can hide every screen at once.
 */
#region __ USINGS __
using UnityEngine;
using System.Collections.Generic;
#endregion // USINGS
public class FeatureList : MonoBehaviour
{
    #region __ INSPECTOR __
    [SerializeField] private List<FeatureScreen> m_featureControllers;
    #endregion // INSPECTOR

    #region METHODS
    public FeatureScreen GetFeatureScreen(int gameID)
    {
        for (int i = 0; i < m_featureControllers.Count; i++)
        {
            if ((int)m_featureControllers[i].GameName == gameID)
            {
                return m_featureControllers[i];
            }
        }
        return null;
    }

    public void DisableAllScreens()
    {
        for (int i = 0; i < m_featureControllers.Count; i++)
        {
            // Only deactivates the screens; they stay in the list.
            m_featureControllers[i].gameObject.SetActive(false);
        }
    }
    #endregion // METHODS
}
