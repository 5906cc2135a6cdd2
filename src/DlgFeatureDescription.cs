/*
 * Explains a single feature and offers to buy it. InitDlg chooses the title, description, price
 * colour and visible button from whether the feature is available and whether it is at its last
 * level. For a locked feature, the description lists the unmet requirements: an unopened parent
 * feature and a too-low player level. Buying closes the dialog and hands the feature and the
 * assistant flag to TabShop.instance.BuyFeature.
 */
using UnityEngine;
using UnityEngine.UI;

public class DlgFeatureDescription : DlgAbstract
{
    #region Dialog Text Elements
    [SerializeField]
    private Text m_featureName;
    [SerializeField]
    private Image m_featureIcon;
    [SerializeField]
    private Text m_featureDescription;
    [SerializeField]
    private Text m_featurePriceText;
    [SerializeField]
    private Button m_buyButton;
    [SerializeField]
    private Button m_okButton;

    #endregion

    private bool m_isAssistant; //для вызова диалога покупки из окна помощника

    public void OpenDlg(Feature feature, bool isAssistant)
    {
        m_isAssistant = isAssistant;

        OpenDlg();
        InitDlg(feature);
    }

    private void InitDlg(Feature feature)
    {
        // A locked feature shows a generic localized title instead of its generated name.
        m_featureName.SetText(feature.IsAvailabe ? feature.GetGeneratedNameTranslate() : Localization.Get("dlg_featureDescription_title"));
        m_featureIcon.sprite = feature.GetIconResource();

        SetFeatureDescriptionText(feature);
        SetPriceText(feature);
        SetButtons(feature);
    }

    private void SetFeatureDescriptionText(Feature feature)
    {
        if(feature.IsAvailabe)
        {
            m_featureDescription.SetText(feature.GetDescriptionTranslate());
            m_featureDescription.color = TabShop.AvaliableColor;
        }
        else
        {
            // A parentID of 0 means no parent, so that requirement counts as met without looking
            // anything up.
            bool isParentFeatureOpen = feature.parentID == 0 ? true : SingletonGameObject<Balance>.Instance.GetFeature(feature.gameID, feature.parentID).IsOpen;
            bool isLvlAvalible = SingletonGameObject<User>.Instance.CurrentLevel.levelValue >= feature.GetTierValues().levelRequired;

            // Each unmet requirement adds its own text and met ones add nothing. For example, with
            // the parent closed and the player at level 3 against a required 5, both lines appear,
            // parent first.
            string parentText = !isParentFeatureOpen ? Localization.Get("dlg_features_parentRequired") + "\n" : string.Empty;
            string lvlText = !isLvlAvalible ? Localization.GetWithFormat("dlg_features_lvlRequired", feature.GetTierValues().levelRequired) : string.Empty;

            m_featureDescription.SetText(parentText + lvlText);
            m_featureDescription.color = TabShop.UnavaliableColor;
        }

    }

    private void SetPriceText(Feature feature)
    {
        m_featurePriceText.SetText(feature.CurrentPrice.ToString());
        // Features are priced in gold, unlike task packs, which use gems.
        m_featurePriceText.color = User.Gold >= feature.CurrentPrice ? TabShop.AvaliableColor : TabShop.UnavaliableColor;
    }

    private void SetButtons(Feature feature)
    {
        // The two conditions are exact opposites, so exactly one of the buy and OK buttons is
        // visible.
        m_buyButton.gameObject.SetActive(feature.IsAvailabe && !feature.IsLastLevel);
        m_okButton.gameObject.SetActive(!feature.IsAvailabe || feature.IsLastLevel);

        // The old listener is removed so a reopened dialog buys only the feature shown now.
        m_buyButton.onClick.RemoveAllListeners();
        m_buyButton.onClick.AddListener(() => { TryBuyFeature(feature); });
    }

    private void TryBuyFeature(Feature feature)
    {
        // The dialog closes before the purchase starts.
        CloseDlg();
        TabShop.instance.BuyFeature(feature, m_isAssistant);
    }
}
