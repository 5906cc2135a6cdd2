/*
 * Runs the settings dialog. On Start it shows the button group for the current platform, fills the
 * version and user ID labels, and matches each toggle's overlay to its stored Settings flag. Each
 * button handler then does one job: it flips a flag and redraws its overlay, reloads the
 * DownloadBalance scene with or without wiping saved data, passes a profile or purchase request to
 * a singleton, or opens an external page.
 */
using LitJson;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class DlgSettings : DlgAbstract
{
    [SerializeField] private Text m_balanceVersion, m_appVersion, m_userIdText;
    
	[Header("Stting buttons:")]
	[SerializeField] private Button m_hintBtn;
	[SerializeField] private Button m_musicBtn, m_soundsBtn, m_notificationsBtn, m_assistantBtn;

	[Header("Platform buttons:")]
	[SerializeField] private GameObject m_androidBtns;
    [SerializeField] private GameObject m_iOSBtns, m_debugModeBtns;
    
    private void Start()
	{
        // Debug buttons appear only in development builds.
        m_debugModeBtns.SetActive(Debug.isDebugBuild);
        // The iOS group is also shown in the macOS editor, so those buttons can be tried without a
        // device. In any other editor neither store group appears.
        m_iOSBtns.SetActive(Application.platform == RuntimePlatform.IPhonePlayer || Application.platform == RuntimePlatform.OSXEditor);
        m_androidBtns.SetActive(Application.platform == RuntimePlatform.Android);

        m_balanceVersion.SetText(string.Format("Update balance (balance ver: {0})", Balance.GetCurrVersion()));
        m_appVersion.SetText(string.Format("Delete data (app ver: {0})", Application.version));
        m_userIdText.SetText("ID: " + User.ID);

        // Child 0 of each toggle button is an overlay that is shown while the setting is off, so a
        // true flag hides it. Every toggle handler below repeats this pairing so the overlay
        // always matches the flag.
        m_musicBtn.transform.GetChild(0).gameObject.SetActive(!Settings.MusicOn);
        m_soundsBtn.transform.GetChild(0).gameObject.SetActive(!Settings.SoundsOn);
        m_hintBtn.transform.GetChild(0).gameObject.SetActive(!Settings.ShowHint);
        m_notificationsBtn.transform.GetChild(0).gameObject.SetActive(!Settings.NotificationsOn);
        m_assistantBtn.transform.GetChild(0).gameObject.SetActive(!Settings.Assistant);
    }

    public void DeleteSaveData()
    {
        // Data is wiped before the scene change, so the DownloadBalance scene starts with nothing
        // saved. The dialog is closed first, and the scene is loaded last.
        Data.DeleteAllData();
        CloseDlg();
        SceneManager.LoadScene("DownloadBalance");
    }

    public void UpdateJson()
    {
        // Does the same reload as DeleteSaveData but leaves saved data in place.
        CloseDlg();
        SceneManager.LoadScene("DownloadBalance");
    }

    public void MusicBtn()
    {
        // The flag is read once to invert it and again to redraw. For example, MusicOn true
        // becomes false, and the overlay turns on.
        Settings.MusicOn = !Settings.MusicOn;
        m_musicBtn.transform.GetChild(0).gameObject.SetActive(!Settings.MusicOn);
	}

	public void SoundsBtn()
	{
        Settings.SoundsOn = !Settings.SoundsOn;
        m_soundsBtn.transform.GetChild(0).gameObject.SetActive(!Settings.SoundsOn);
    }
	
	public void HintBtn()
    {
        Settings.ShowHint = !Settings.ShowHint;
        m_hintBtn.transform.GetChild(0).gameObject.SetActive(!Settings.ShowHint);
    }

    public void OnAssistantBtnDown()
    {
        Settings.Assistant = !Settings.Assistant;
        m_assistantBtn.transform.GetChild(0).gameObject.SetActive(!Settings.Assistant);
    }
	
	public void NotificationsBtn()
	{
        Settings.NotificationsOn = !Settings.NotificationsOn;
        m_notificationsBtn.transform.GetChild(0).gameObject.SetActive(!Settings.NotificationsOn);
    }

	public void UpdateProfile() 
	{
        SingletonGameObject<ServerConnector>.Instance.UpdateProfile();
    }
	
	public void DeleteProfileFromServer()
	{
        SingletonGameObject<ServerConnector>.Instance.DeleteProfileFromServer();
    }

    private void OnRestoreProfileDoneCallBack(ProfileMap map)
    {
        SingletonGameObject<User>.Instance.RestoreProfile(map);
    }
    
    
    //Call Back Buttons
    public void OnHelpBtnDown()
    {
        // The support mail is sent before the support event is raised.
        SupportEmail.Send();
        EventManager.BtnSupportDownEvent.SafeInvoke();
    }
    
    public void OnPrivacyBtnDown()
    {
        Application.OpenURL("http://priratro.example/?page_id=583");
    }
    
    public void OnTOSBtnDown()
    {
        Application.OpenURL("http://priratro.example/?page_id=991");
    }
    
    public void OnRestorePurchaseBtnDown()
    {
        SingletonGameObject<IAPManager>.Instance.RestorePurchases();
    }
    
    public void OnRateUsBtnDown()
    {
        EventManager.RateBtnDownEvent.SafeInvoke(false);
        // The rated flag is set as soon as the button is pressed, before the store page opens,
        // whether or not the player actually rates.
        DlgRateUs.IsAlreadyRated = true;
        Application.OpenURL("market://details?id=com.priratro.puzzle.masters");
    }

    public void OnShareBtnDown()
    {
        EventManager.ShareBtnDownEvent.SafeInvoke(false);
        // A new share helper is created on every press and given the localized share text.
        var shareAndroid = new ShareAndroid();
        shareAndroid.Share(Localization.Get("dlg_settings_shareText"));
    }
}
