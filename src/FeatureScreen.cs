/*
 * Dialog that shows the feature tree of one game. On the first OpenDlg it binds each
 * inspector-placed button to the game's feature with the matching id and remembers the game; later
 * openings only refresh the buttons. While enabled it listens for purchases and refreshes when the
 * bought feature belongs to its game. Highlighting is driven by the callback handed to each
 * button.
 */
#region __ USINGS __
using UnityEngine;
using System.Linq;
using UnityEngine.UI;
using System.Collections.Generic;
#endregion // USINGS
public class FeatureScreen : DlgAbstract
{
    [SerializeField] private GameName m_gameName;
    public GameName GameName { get { return m_gameName; } }
    #region INSPECTOR
    [SerializeField] private Text m_title;
    [SerializeField] private FeatureUIDescription m_featureDescription;

    [System.Serializable]
    private struct FeatureHolder
    {
        public int m_featureID;
        public FeatureTreeBtn m_featureTreeBtn;
    }
    [SerializeField] private FeatureHolder[] m_features;
    #endregion // INSPECTOR
    #region __ PRIVATE VARIABLES __
    private Game m_game;
    private Dictionary<string, Feature> m_featuresDic;
    #endregion
    bool isInited;

    private void OnEnable()
    {
        EventManager.FeatureHasBeenBoughtEvent += OnBuyFeature;
    }

    private void OnDisable()
    {
        EventManager.FeatureHasBeenBoughtEvent -= OnBuyFeature;
    }
    private void InitFeatures(Game game)
    {
        isInited = true;
        m_game = game;
        m_title.text = Localization.GetWithFormat("dlg_features_title", m_game.GetNameTranslate());
        m_featuresDic = SingletonGameObject<Balance>.Instance.GetFeaturesDictionaryFor(game.id);
        for (int i = 0; i < m_features.Length; i++)
        {
            // A button whose id has no matching feature gets null and is skipped by later
            // refreshes.
            var feature = m_featuresDic.Values.FirstOrDefault(x => x.id == m_features[i].m_featureID);
            m_features[i].m_featureTreeBtn.InitFeature(feature, SetFeatureDescription);
        }
    }

    public void OpenDlg(Game game)
    {
        base.OpenDlg();
        // The game passed to later calls is ignored; the screen stays bound to the first one.
        if (!isInited)
        {
            InitFeatures(game);
        }
        else
        {
            ResfreshFeatures();   
        }
        // Opening always highlights the first button in the list.
        SetFeatureDescription(m_features.First().m_featureTreeBtn);
    }

    private void ResfreshFeatures()
    {
        for (int i = 0; i < m_features.Length; i++)
        {
            if (m_features[i].m_featureTreeBtn.Feature == null)
                continue;
            m_features[i].m_featureTreeBtn.Refresh();
        }
    }

    private void OnBuyFeature(Feature feature)
    {
        // Purchases of other games' features are ignored.
        if (m_game.id == feature.gameID)
        {
            ResfreshFeatures();
            m_featureDescription.SetDescription(feature);
        }
    }

    private void SetFeatureDescription(FeatureTreeBtn featureBtn)
    {
        for (int i = 0; i < m_features.Length; i++)
        {
            // Only the given button is highlighted, and all others are cleared.
            m_features[i].m_featureTreeBtn.SetActiveHighLight(m_features[i].m_featureTreeBtn == featureBtn);
        }
    }
}
