/*
 * Fills the card for an unowned game the user may buy. The buy button raises the add-game dialog
 * event with the game, a price and false.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameUI_canBuyState : MonoBehaviour, IGameUIState
{
	[SerializeField] private Image m_gameIcon; 
	[SerializeField] private Text m_gameName; 
	[SerializeField] private Text m_gameDescription; 
	[SerializeField] private Text m_gamePriceTxt; 

	private Game Game { get; set; }

	public void Init(Game game)
	{
		Game = game;

		m_gameIcon.sprite = ResourcesLoader.GetBlueGameIconSprite(game.id);	
		m_gameName.text = game.GetNameTranslate();
		m_gamePriceTxt.SetText(Localization.Get("btn_buy"));
		m_gameDescription.SetText(game.GetShortDescriptionTranslate());
	}

	public void OnBuyGameBtnDown()
	{
		// The price depends on how many games the user owns: with 2 active games it reads the
		// price entry for 3.
		int price = SingletonGameObject<Balance>.Instance.GetGamePricesFor(User.ActiveGames.Count + 1).price;

		EventManager.OpenDlgAddGameBtnClick.SafeInvoke(Game, price, false);
	}
}
