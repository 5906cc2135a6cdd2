/*
 * Shop button for a timer task pack, bought with real money or, when flagged as a video pack,
 * unlocked through the rewarded dialog. It replaces the base setup: there is no task count or
 * price colouring. What it shows depends on whether the user already owns the pack key.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using editor_tools;
using UnityEngine.Purchasing;

public class BuyTimerTaskShopBtn : BuyTaskPackShopBtn
{
    [SerializeField] protected Image m_boughtLayer;
    [SerializeField]private bool m_isVideoTaskPack = false;

    public override void InitData(TaskPack pack, string key)
    {
        TaskPack = pack;
        PackKey = key;

		Product productChecker = IAPManager.Products != null ? IAPManager.Products.FirstOrDefault(x => x.definition.id == pack.commonKey) : null;
        m_title.SetText(pack.GetNameTranslate());
		m_priceText.SetText(productChecker != null ? productChecker.metadata.localizedPriceString : pack.price + "$");
        m_hardLvlSlider.value = (float)pack.hardLvl;

        // Runs after PackKey is set, because RefreshData looks that key up in the user's timer
        // tasks.
        RefreshData();
        m_buyBtn.onClick.AddListener(OnBuyBtnDown);
    }

    protected override void OnBuyBtnDown()
    {
        if (m_isVideoTaskPack)
                MainMenuDialogs.instance.RewardedDlg.OpenDlg(TaskPack, false);
        else
        {
             if(Debug.isDebugBuild)
                User.Instance.AddTimerTask(PackKey);
            else
            {
                IAPManager.BuyProductID(TaskPack.commonKey);
                EventManager.StartIAPEvent.SafeInvoke(TaskPack.commonKey);
            }
        }
    }
    protected void SetBoughtLayer(bool state)
    {
        m_boughtLayer.gameObject.SetActive(state);
        // Video packs never show a price. Other packs hide the price once bought, and the button
        // is disabled.
        m_priceText.gameObject.SetActive(!m_isVideoTaskPack && !state);
			m_buyBtn.enabled = !state;
    }

    public override void RefreshData() => SetBoughtLayer(User.Instance.TimersTasks.Contains(PackKey));
}
