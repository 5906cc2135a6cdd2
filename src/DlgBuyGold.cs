/*
 * Confirmation dialog for exchanging gems for a gold pack. It shows the pack's gold amount and gem
 * price, and the buy button raises TryBuyGoldPackBtnDown with the pack, button and assistant flag
 * before closing.
 */
using UnityEngine;
using UnityEngine.UI;

public class DlgBuyGold : DlgAbstract
{
	public void OpenDlg(GoldPack goldPack, Sprite icon, bool isAssistant)
	{
		this.m_isAssistant = isAssistant;
		this.m_goldIcon.sprite = icon;
		this.m_message.text = Localization.GetWithFormat("dlg_mess_buyGoldPack", new object[]
		{
			goldPack.addGold
		});
		this.m_buyText.text = goldPack.price.ToString();
		// Gold packs are priced in gems, so affordability compares User.Gems, not gold, with the
		// price.
		this.m_buyText.color = ((User.Gems >= goldPack.price) ? TabShop.AvaliableColor : TabShop.UnavaliableColor);
		this.m_currentPack = goldPack;
		base.OpenDlg();
	}

	public void OnBuyGoldBtnDown()
	{
		EventManager.TryBuyGoldPackBtnDown.SafeInvoke(this.m_currentPack, this.m_buyGoldPackBtn, this.m_isAssistant);
		this.CloseDlg();
	}

	[SerializeField]
	private Image m_goldIcon;

	[SerializeField]
	private Text m_message;

	[SerializeField]
	private Text m_buyText;

	[SerializeField]
	private Button m_buyGoldPackBtn;

	private GoldPack m_currentPack;

	private bool m_isAssistant;
}
