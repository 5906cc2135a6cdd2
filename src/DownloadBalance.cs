/*
 * Starts the game in the DownloadBalance scene. It migrates the saved data, asks the server for
 * the balance, the required app version and the profile check, and keeps the downloaded balance
 * when it is at least as new as the one in use (offline the current copy stays). Then it reloads
 * Balance and User, starts the services nothing else starts, and either opens the update dialog,
 * shows the bad-profile dialog, or loads the main menu on the Games tab. The scene is also where
 * a data wipe or a balance reload comes back to, so every step may run a second time.
 */
using System.Globalization;
using System.IO;
using LitJson;
using UnityEngine;

public class DownloadBalance : MonoBehaviour
{
    #region Inspector variables
    [SerializeField] DlgUpdateGame m_dlgUpdateGame;
    [SerializeField] DldBadProfile m_dlgBadProfile;
    #endregion

    #region MonoBehaviour funcitons
    void Start()
    {
        // Gold, gems and experience must be in their current format before anything reads them.
        DataUpdater.UpdateData();

        if (ApplicationInfo.IsNewVersion())
        {
            // A balance downloaded by an older app may be older than the copy this app ships.
            File.Delete(Balance.PathToBalance);
            ApplicationInfo.SaveVersion();
        }

        SingletonGameObject<ServerConnector>.Instance.RequestBalance(OnServerAnswer);
    }
    #endregion

    #region Private functions
    private void OnServerAnswer(WWW www)
    {
        string appVersion = null;
        bool badProfile = false;

        if (string.IsNullOrEmpty(www.error))
        {
            JsonData answer = JsonMapper.ToObject(www.text);
            appVersion = (string)answer["appVersion"];
            badProfile = (bool)answer["badProfile"];

            if (answer["balance"] != null)
            {
                Balance.TryUpdateBalance(answer["balance"].ToJson());
            }
        }

        // Both read their data once per process, so a reload or a wipe needs them read again.
        SingletonGameObject<Balance>.ForcedInit();
        SingletonGameObject<User>.ForcedInit();

        StartServices();

        if (IsNewerThanThisApp(appVersion))
        {
            m_dlgUpdateGame.OpenDlg();
        }
        else if (badProfile)
        {
            EventManager.BadProfileEvent.SafeInvoke();
            // The dialog opens itself in its Start.
            m_dlgBadProfile.gameObject.SetActive(true);
        }
        else
        {
            SceneLoader.LoadMainMenu(1);
        }
    }

    private void StartServices()
    {
        AudioController.GetInstance();
        _ = SingletonGameObject<IAPManager>.Instance;
        _ = SingletonGameObject<NotificationsService>.Instance;
        _ = SingletonGameObject<AppTimer>.Instance;

        if (FindObjectOfType<AnalyticsMonitor>() == null)
        {
            // The monitor reads its analytics component in Awake, so it is set before activation.
            var go = new GameObject("AnalyticsMonitor");
            go.SetActive(false);
            go.AddComponent<AnalyticsMonitor>().GoogleAnalyticsV3 = go.AddComponent<GoogleAnalyticsV3>();
            go.SetActive(true);
        }
    }

    private static bool IsNewerThanThisApp(string appVersion)
    {
        float version;
        if (!float.TryParse(appVersion, NumberStyles.Any, new CultureInfo("en-US"), out version))
        {
            return false;
        }

        return version > ApplicationInfo.CurrAppVersion();
    }
    #endregion
}
