/*
 * Base shop button for a task pack. InitData fills the title, task count, gem price and difficulty
 * slider, and colours the price by whether the user's gems reach it. A click opens the task pack
 * purchase dialog.
 */
using UnityEngine;
using UnityEngine.UI;
using editor_tools;

public class BuyTaskPackShopBtn : MonoBehaviour
{
	[SerializeField] protected Text m_title;
	[SerializeField] protected Text m_priceText;
	[SerializeField] protected Text m_tasksCount;
	[SerializeField] protected Image m_icon;
	[SerializeField] protected Button m_buyBtn;
	[SerializeField] protected Slider m_hardLvlSlider;

	public TaskPack TaskPack { get; protected set; }
	public string PackKey { get; protected set; }

    public virtual void InitData(TaskPack pack, string key)
        {
            TaskPack = pack;
            PackKey = key;

            m_title.SetText(pack.GetNameTranslate());
            // The count gets an "X" prefix, so a pack of 5 tasks reads "X5".
            m_tasksCount.SetText("X" + pack.tasksCount);
            m_priceText.SetText(pack.price);
            m_priceText.color = (User.Gems >= pack.price) ? TabShop.AvaliableColor : TabShop.UnavaliableColor;
            m_hardLvlSlider.value = (float)pack.hardLvl;

            // The listener is the virtual method, so whatever a subclass puts in its OnBuyBtnDown
            // override is what runs on click.
            m_buyBtn.onClick.AddListener(OnBuyBtnDown);
        }

    public virtual void RefreshData() => m_priceText.color = (User.Gems >= TaskPack.price) ? TabShop.AvaliableColor : TabShop.UnavaliableColor;

    protected virtual void OnBuyBtnDown() => EventManager.OpenDlgBuyTaskPackBtnClick?.Invoke(TaskPack, false);
}
