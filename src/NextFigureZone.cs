/*
 * Lock cover for the next-figure zone. Init shows the block layer while the NextFigure feature is
 * closed and prepares the popup text: a shop purchase if the required level is reached, otherwise
 * the level needed. A click shows that text at the camera position.
 */
using UnityEngine;

public class NextFigureZone : MonoBehaviour
{
    [SerializeField] public GameObject m_blockLayer;

    private int m_lvlReqForFeature;
	private Vector2 m_screenCenter;
	private string m_messageText;

	public void Init()
	{
		Feature feature = GameController.instance.Features["NextFigure"];
		m_blockLayer.SetActive(!feature.IsOpen);
		int lvlReqForFeature = feature.GetTierValues().levelRequired;
		m_messageText = (SingletonGameObject<User>.Instance.CurrentLevel.levelValue >= lvlReqForFeature) ? Localization.Get("feature_needBuyInShop") : Localization.GetWithFormat("feature_notAvailable_text", lvlReqForFeature);
		m_screenCenter = Camera.main.transform.position;
	}
	
	public void OnBlockLayerClick()
	{
		PopUpText.instance.Show(m_messageText, m_screenCenter);
	}
}
