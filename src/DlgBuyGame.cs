/*
 * Confirmation dialog for buying a game: it shows the game's name, description, icon and gold
 * price, and the buy button hands the stored game, price and assistant flag to the shop.
 */
using UnityEngine;
using UnityEngine.UI;

public class DlgBuyGame : DlgAbstract
{
	public void OpenDlg(Game game, int price, bool isAssistant)
	{
		this.m_game = game;
		this.m_price = price;
		this.m_isAssistant = isAssistant;
		this.m_gameName.SetText(game.GetNameTranslate());
		this.m_gameDescription.SetText(game.GetDescriptionTranslate());
		this.m_priceText.SetText(price);
		// The color only marks whether the user's gold covers the price; for example, 100 gold
		// against a price of 150 gives the unavailable color.
		this.m_priceText.color = ((User.Gold >= price) ? TabShop.AvaliableColor : TabShop.UnavaliableColor);
		this.m_gameIcon.sprite = ResourcesLoader.GetBlueGameIconSprite(game.id);
		base.OpenDlg();
	}

	public void OnBuyBtnDown()
	{
		this.CloseDlg();
		TabShop.instance.BuyGame(this.m_game, this.m_price, this.m_isAssistant);
	}

	[SerializeField]
	private Text m_gameName;

	[SerializeField]
	private Text m_gameDescription;

	[SerializeField]
	private Image m_gameIcon;

	[SerializeField]
	private Button m_addGameBtn;

	[SerializeField]
	private Text m_btnMessage;

	[SerializeField]
	private Text m_priceText;

	private Game m_game;

	private int m_price;

	private bool m_isAssistant;
}
