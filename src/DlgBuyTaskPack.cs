/*
 * Shows the purchase dialog for a task pack. OpenDlg stores the assistant flag, opens the dialog
 * and then fills the labels from the pack: name, task count, difficulty, price, and the gold and
 * XP reward ranges. The buy button is rewired on each open. It passes the pack and the stored flag
 * to TabShop.instance.BuyTaskPack and then closes the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class DlgBuyTaskPack : DlgAbstract
{
    #region Dialog Text Elements

    [SerializeField]
    private Text m_taskPackName;
    [SerializeField]
    private Image m_taskPackIcon;
    [SerializeField]
    private Text m_taskPackDescription;
    [SerializeField]
    private Text m_taskPackPriceText;

    [SerializeField]
    private Text m_tasksCountText;
    [SerializeField]
    private Slider m_difficultySLider;
    [SerializeField]
    private Button m_buyButton;
    [SerializeField]
    private Text m_averageDiffucultyText;

    [Header("Potential Award:"), SerializeField]
    private Text m_potentialAwardText;
    [SerializeField]
    private Text m_potentialGold;
    [SerializeField]
    private Text m_potentialXP;

    #endregion

    /// <summary>
    /// Set on every open and read when the buy button is pressed, so it reflects the most recent
    /// OpenDlg call.
    /// </summary>
    private bool m_isAssistant;


    /// <summary>
    /// The flag is stored before InitDlg so the buy listener reads the value for this opening.
    /// </summary>
    public void OpenDlg(TaskPack pack, bool isAssistant)
    {
        m_isAssistant = isAssistant;

        OpenDlg();
        InitDlg(pack);
    }

    private void InitDlg(TaskPack pack)
    {
        m_taskPackName.SetText(pack.GetNameTranslate());
        // Count is shown with an "X" prefix, e.g. 12 tasks gives "X12".
        m_tasksCountText.SetText("X" + pack.tasksCount);
        m_difficultySLider.value = (float)pack.hardLvl;

        SetPriceText(pack.price);

        m_averageDiffucultyText.SetText(Localization.Get("dlg_buyTaskPack_averageDiffuculty"));
        m_potentialAwardText.SetText(Localization.Get("dlg_buyTaskPack_potentialAward"));
        // Ranges are plain "min-max" strings, e.g. minGold 50 and maxGold 120 give "50-120".
        m_potentialGold.SetText(pack.minGold + "-" + pack.maxGold);
        m_potentialXP.SetText(pack.minXP + "-" + pack.maxXP);

        // Clearing first stops each reopening from adding another listener, which would otherwise
        // buy once per past opening.
        m_buyButton.onClick.RemoveAllListeners();
        m_buyButton.onClick.AddListener(() =>
        {
            TabShop.instance.BuyTaskPack(pack, m_isAssistant);

            CloseDlg();
        });
    }

    private void SetPriceText(double price)
    {
        m_taskPackPriceText.SetText(price.ToString());
        // Task packs are priced in gems, so affordability is checked against User.Gems; an exact
        // match counts as affordable.
        m_taskPackPriceText.color = User.Gems >= price ? TabShop.AvaliableColor : TabShop.UnavaliableColor;
    }
}
