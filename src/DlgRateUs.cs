/*
 * Asks the player to rate the game, with a rate button and a second button that reads "later" or
 * "never". A persistent counter of shows decides which: on the show whose counter equals the
 * balance's rateUsShowsNumber minus one, the second button becomes "never". Rating or choosing
 * never sets a persisted flag that CanIShowRateUs checks, along with a minimum user level.
 */
using UnityEngine;
using UnityEngine.UI;

public class DlgRateUs : DlgAbstract
{
    [SerializeField]
    Text m_title;

    [SerializeField]
    Text m_description;

    [SerializeField]
    Button m_rateBtn;

    [SerializeField]
    Button m_lateNeverBtn;


    public static bool IsAlreadyRated
    {
        get
        {
            return Data.GetBool("AlreadyRated");
        }
        set
        {
            Data.SetBool(value, "AlreadyRated");
        }
    }

    private int ShowCounter
    {
        get
        {
            return Data.GetInt("RateUsCounter");
        }
        set
        {
            Data.SetInt(value, "RateUsCounter");
        }
    }




    public override void OpenDlg()
    {
        m_title.SetText(Localization.Get("dlg_rateUs_title"));
        m_description.SetText(Localization.Get("dlg_rateUs_description"));
        m_rateBtn.GetComponentInChildren<Text>().SetText(Localization.Get("dlg_rateUs_btn_rate"));
        // Listeners are cleared before adding so reopening the dialog does not stack duplicate
        // handlers.
        m_rateBtn.onClick.RemoveAllListeners();
        m_rateBtn.onClick.AddListener(OnRateUsBtnDown);

        m_lateNeverBtn.onClick.RemoveAllListeners();
        // Example: with rateUsShowsNumber 3, counters 0 and 1 show "later" and counter 2 shows
        // "never", since the check runs before the increment.
        if (ShowCounter == SingletonGameObject<Balance>.Instance.StartStats.rateUsShowsNumber - 1)
        {
            m_lateNeverBtn.GetComponentInChildren<Text>().SetText(Localization.Get("dlg_rateUs_btn_never"));
            m_lateNeverBtn.onClick.AddListener(OnNeverBtnDown);
        }
        else
        {
            m_lateNeverBtn.GetComponentInChildren<Text>().SetText(Localization.Get("dlg_rateUs_btn_late"));
            m_lateNeverBtn.onClick.AddListener(OnLateBtnDown);
        }

        
        ShowCounter++;

        base.OpenDlg();
    }

    void OnRateUsBtnDown()
    {
        // The reported counter is the value after this opening's increment, so it includes the
        // current show.
        EventManager.BtnOnRateUsDlgDownEvent.SafeInvoke("ok", ShowCounter);
        EventManager.RateBtnDownEvent.SafeInvoke(false);
        IsAlreadyRated = true;
        CloseDlg();
        Application.OpenURL("market://details?id=com.priratro.puzzle.masters");
    }

    void OnLateBtnDown()
    {
        EventManager.BtnOnRateUsDlgDownEvent.SafeInvoke("late", ShowCounter);
        CloseDlg();
    }

    void OnNeverBtnDown()
    {
        EventManager.BtnOnRateUsDlgDownEvent.SafeInvoke("never", ShowCounter);
        CloseDlg();
        IsAlreadyRated = true;        
    }

    public bool CanIShowRateUs()
    {
        if (SingletonGameObject<User>.Instance.CurrentLevel.levelValue < SingletonGameObject<Balance>.Instance.StartStats.rateUsLvlReq ||
            IsAlreadyRated)
        {
            return false;
        }

        return true;
    }
}
