/*
 * Fills the locked card for a game whose level requirement is not met, with its unavailable icon,
 * name, short description and formatted level text. The game is stored so the button handler can
 * pop up the same level text at the card's position.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameUI_UnavailableState : MonoBehaviour, IGameUIState
{
    [SerializeField] private Image m_gameIcon;
    [SerializeField] private Text m_gameName;
    [SerializeField] private Text m_gameDescription;
    [SerializeField] private Text m_onLvlText;

    public Game Game { get; private set; }

    public void Init(Game game)
    {
        Game = game;

        m_gameIcon.sprite = ResourcesLoader.GetUnavailableGameIconSprite(game.id);
        m_gameName.SetText(game.GetNameTranslate());
        m_gameDescription.SetText(game.GetShortDescriptionTranslate());
        m_onLvlText.SetText(Localization.GetWithFormat("lvl_req", game.lvlReq));
    }

    public void OnLvlReqBtnDown()
    {
        PopUpText.instance.Show(Localization.GetWithFormat("lvl_req", Game.lvlReq), transform.position);    
    }
}
