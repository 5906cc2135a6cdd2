/*
 * Hold slot for setting a figure aside. Init must run first: it reads the HoldZone feature, covers
 * the zone with a block layer while the feature is closed and picks the message that layer shows.
 * Swaps work only after the tutorial has ended and while the feature is open.
 */
using UnityEngine;

public class HoldZone : MonoBehaviour
{
    [SerializeField] public GameObject m_blockLayer;

    private Animator m_animator;
    private bool m_holdZoneAvailable;
	private string m_messageText;

	private Vector2 m_screenCenter;

    public static System.Action FiguresWereSwitchedEvent;

    public void Init()
    {
        m_animator = GetComponent<Animator>();

		Feature feature = GameController.instance.Features["HoldZone"];
		m_holdZoneAvailable = feature.IsOpen;
		int lvlReqForFeature = feature.GetTierValues().levelRequired;
		// Reaching the required level means the lock is a shop purchase; otherwise the text names
		// the level. For example, with 5 required, level 7 gets the shop text and level 3 gets the
		// level text with 5.
		m_messageText = (SingletonGameObject<User>.Instance.CurrentLevel.levelValue >= lvlReqForFeature) ? Localization.Get("feature_needBuyInShop") : Localization.GetWithFormat("feature_notAvailable_text", lvlReqForFeature);
		m_blockLayer.SetActive(!m_holdZoneAvailable);
		// The popup appears at the camera's position.
		m_screenCenter = Camera.main.transform.position;
	}

    public void OnHoldZoneClick()
    {
        // A click only stores a figure while the slot is empty.
        if(GameController.HoldFigure == null) {
            SwitchFiguresIfHoldZoneAvaliable();
        }
    }

	public void OnBlockLayerClick()
	{
		PopUpText.instance.Show(m_messageText, m_screenCenter);
	}

    public void SetBlink(bool isPlay)
    {
        m_animator.SetBool("Blink", isPlay);
    }

    public void SetHint(bool isPlay)
    {
        m_animator.SetBool("Hint", isPlay);
    }

    public void SwitchFiguresIfHoldZoneAvaliable()
    {
        if (GameController.instance.Tutorial.IsEnd && m_holdZoneAvailable) {

            DelegateExtensions.SafeInvoke(EventManager.RollbackSaveFiguresEvent);

            Figure currentFigure = GameController.CurrentFigure;
            Figure holdFigure = GameController.HoldFigure;

            // If both figures are present, they trade roles. If only the current one exists, it
            // moves into the slot and no current figure remains. Other cases change nothing, but
            // the event still fires.
            if (currentFigure != null && holdFigure != null) {
                currentFigure.SetFigureType(FigureType.Hold);
                holdFigure.SetFigureType(FigureType.Current);
            } else if (currentFigure != null && holdFigure == null) {
                currentFigure.SetFigureType(FigureType.Hold);
                GameController.CurrentFigure = null;
            }
            DelegateExtensions.SafeInvoke(FiguresWereSwitchedEvent);
        }
    }
}
