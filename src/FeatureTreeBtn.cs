/*
 * Tile for one feature in the tree: it shows the feature's level out of its maximum, its icon, and
 * an enabled or disabled board depending on availability. A click reports the tile to its screen's
 * highlight callback and raises the description-dialog event for its feature.
 */
#region __ USINGS __
using UnityEngine;
using UnityEngine.UI;
#endregion // USINGS
[RequireComponent(typeof(Button))]
public class FeatureTreeBtn : MonoBehaviour
{
    public Feature Feature { get; private set; }
    #region INSPECTOR
    [SerializeField] private Text m_featureLevelText;
    [SerializeField] private Text m_idsText;
    [SerializeField] private Image m_gameIcon;
    [SerializeField] private Image m_hightLight;
    [SerializeField] private Image m_board;
    #endregion
    #region __ PRIVATE VARIABLES __
    private Button m_showDescriptionBtn;
    #endregion

    public void InitFeature(Feature feature, System.Action<FeatureTreeBtn> SetActiveFeature)
    {
        Feature = feature;
        // The click listener is attached only on the first init, so reinitialising doesn't stack
        // listeners. It reads the Feature property at click time, so it follows later rebinding.
        if (m_showDescriptionBtn == null)
        {
            m_showDescriptionBtn = GetComponent<Button>();
            m_showDescriptionBtn.onClick.AddListener(() =>
            {
                SetActiveFeature(this);
                EventManager.OpenDlgFeatureDescriptionBtnClick.SafeInvoke(Feature, false);
            });
        }
        Refresh();
    }

    public void Refresh()
    {
        if (Feature != null)
        {
            // Features without values count as one level, so a new one shows "0 / 1" before
            // purchase.
            int maxLvl = (Feature.values == null || Feature.values.Count == 0) ? 1 : Feature.values.Count;
            m_featureLevelText.text = Feature.CurrentLevel + " / " + maxLvl;
            m_featureLevelText.gameObject.SetActive(Feature.IsAvailabe);
            m_gameIcon.overrideSprite = Feature.GetIconResource();
            string boardResLabel = Feature.IsAvailabe ? "features/feature_board" : "features/feature_board_disabled";
            m_board.overrideSprite = Resources.Load<Sprite>(boardResLabel);
            m_idsText.text = string.Empty;
        }
        else
        {
            m_featureLevelText.gameObject.SetActive(false);
            m_idsText.gameObject.SetActive(false);
        }
    }

    public void SetActiveHighLight(bool state)
    {
        m_hightLight.gameObject.SetActive(state);
    }
}
