/*
 * Fills a feature detail panel from one Feature, or shows a demo message when it gets null.
 * SetDescription runs five setters, and each one shows or hides one widget and fills it. A null
 * feature hides the name, price, level text and buy button. The buy button's listener is rebuilt
 * on every call around the given feature and forwards it to TabShop.instance.BuyFeature with
 * false.
 */
using UnityEngine;
using UnityEngine.UI;

public class FeatureUIDescription : MonoBehaviour
{
	[SerializeField] private Text m_featureName;
	[SerializeField] private Text m_featureDescription;
	[SerializeField] private Text m_levelRequaredText;
	[SerializeField] private Text m_priceText;
	[SerializeField] private Button m_buyFeatureBtn;

	public void SetDescription(Feature feature)
	{
		SetFeatureName(feature);
		SetLvlRequiredText(feature);
		SetFeatureDescription(feature);
		SetPriceText(feature);
		SetBuyFeatureBtn(feature);
	}

	private void SetFeatureName(Feature feature)
	{
		m_featureName.gameObject.SetActive(feature != null);

		if (feature != null)
		{
			// The name object stays active for an unavailable feature but gets an empty string.
			m_featureName.SetText(feature.IsAvailabe ? feature.GetGeneratedNameTranslate() : string.Empty);
		}
	}

	private void SetLvlRequiredText(Feature feature)
	{
		m_levelRequaredText.gameObject.SetActive(feature != null && !feature.IsAvailabe);

		// activeSelf reflects the SetActive call just above, so this branch runs only for a
		// non-null, unavailable feature, and feature is safe to dereference here.
		if (m_levelRequaredText.gameObject.activeSelf)
		{
			string levelReqStr = Localization.Get("dlg_features_parentRequired");

			// Example: user level 3 and levelRequired 5 add a second line formatted with 5; at
			// level 5 or above only the parent-required line is shown.
			if (SingletonGameObject<User>.Instance.CurrentLevel.levelValue < feature.GetTierValues().levelRequired)
				levelReqStr += "\n" + Localization.GetWithFormat("dlg_features_lvlRequired", feature.GetTierValues().levelRequired);

			m_levelRequaredText.SetText(levelReqStr);
			m_levelRequaredText.color = TabShop.UnavaliableColor;		
		}
	}

	private void SetFeatureDescription(Feature feature)
	{
		if (feature == null)
		{
			m_featureDescription.text = Localization.Get("dlg_mess_demo");
		}
		else
		{
			m_featureDescription.SetText(feature.IsAvailabe ? feature.GetDescriptionTranslate() : string.Empty);
		}
	}

	private void SetPriceText(Feature feature)
	{
		m_priceText.gameObject.SetActive(feature != null);

		if (feature != null)
		{
			m_priceText.SetText(feature.CurrentPrice.ToString());
			// Gold equal to the price counts as affordable: gold 100 and price 100 give
			// AvaliableColor, gold 99 gives UnavaliableColor.
			m_priceText.color = User.Gold >= feature.CurrentPrice ? TabShop.AvaliableColor : TabShop.UnavaliableColor;
		}
	}

	private void SetBuyFeatureBtn(Feature feature)
	{
		// Hidden for null, unavailable or last-level features.
		m_buyFeatureBtn.gameObject.SetActive(feature != null && feature.IsAvailabe && !feature.IsLastLevel);
		// Clearing first keeps the lambda from an earlier SetDescription call from firing
		// alongside the new one, so a click buys only the feature now shown.
		m_buyFeatureBtn.onClick.RemoveAllListeners();
		m_buyFeatureBtn.onClick.AddListener(() => { BuyFeatureBtn(feature); });
	}

	private void BuyFeatureBtn(Feature feature)
	{
		TabShop.instance.BuyFeature(feature, false);
	}
}
