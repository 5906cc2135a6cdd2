/*
 * Fills a placeholder card with icon index 0 for every game, the game's translated name and the
 * "coming" phrase.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class GameUI_ComingState : MonoBehaviour, IGameUIState
{
	[SerializeField] private Image m_gameIcon;
	[SerializeField] private Text m_gameName;
	[SerializeField] private Text m_coming;

	public void Init(Game game)
	{
		m_gameIcon.sprite = ResourcesLoader.GetGameIconSprite(0);
		m_gameName.SetText(game.GetNameTranslate());
		m_coming.SetText(Localization.Get("phrase_coming_in"));
	}
}
