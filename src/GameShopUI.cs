/*
 * One game tile in the shop. InitContent hides the tile if the user already has the game;
 * otherwise RefreshContent marks it unlocked or locked by comparing the game's level requirement
 * with the user's current level. Only an unlocked tile opens the add-game dialog.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class GameShopUI : MonoBehaviour {

    [SerializeField] private Text m_gameNameText;
    [SerializeField] private Image m_gameIcon;
    [SerializeField] private Image m_gameBackground;
    [SerializeField] private Button m_addGameButton;

	public Button Button => m_addGameButton;

    public Game Game { get; private set; }
    public bool IsAvaliableGame { get; private set; }

    public void InitContent(Game game)
    {
        if (User.ActiveGames.Any(x => x.id == game.id))
        {
            gameObject.SetActive(false);
            return;
        }

        Game = game;
        name = game.name;
        RefreshContent();
    }

    public void RefreshContent()
    {
        IsAvaliableGame = Game.lvlReq <= User.Instance.CurrentLevel.levelValue;
        m_gameNameText.text = (IsAvaliableGame) ? Game.GetNameTranslate() : string.Empty;
        // A locked game shows no name and uses the sprites for id 0 instead of its own.
        m_gameIcon.sprite = (IsAvaliableGame) ? ResourcesLoader.GetGameIconSprite(Game.id) : ResourcesLoader.GetGameIconSprite(0);
        m_gameBackground.sprite = (IsAvaliableGame) ? ResourcesLoader.GetShopBackgroundSprite(Game.id) : ResourcesLoader.GetShopBackgroundSprite(0);
    }

    public void OnOpenAddGameDlgBtnDown()
    {
        if (IsAvaliableGame)
        {
            // The price is for the next slot: with 2 active games it asks for the 3rd game's
            // price.
            int price = SingletonGameObject<Balance>.Instance.GetGamePricesFor(User.ActiveGames.Count + 1).price;
            EventManager.OpenDlgAddGameBtnClick.SafeInvoke(Game, price, false);
        }
    }
}
