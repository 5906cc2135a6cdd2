/*
 * The game's link to its server. Every request is a GET on the server's index.php whose first
 * query key names the action (time, balance, record, profile, deleteprofile, iap; DldBadProfile
 * builds its own clearprofile request on RecordsUrl). The WWW runs in a coroutine of this
 * singleton, and the caller's callback gets the finished WWW, error or not. The server's address
 * is the environment variable GAME_SERVER_URL, read at each request.
 */
using System;
using System.Collections;
using UnityEngine;

public class ServerConnector : SingletonGameObject<ServerConnector>
{
    #region Urls
    private const string DefaultServerUrl = "http://127.0.0.1:5080/";

    private static string ServerUrl
    {
        get
        {
            string url = Environment.GetEnvironmentVariable("GAME_SERVER_URL");
            if (string.IsNullOrEmpty(url))
            {
                url = DefaultServerUrl;
            }

            return url.EndsWith("/") ? url : url + "/";
        }
    }

    /// <summary>
    /// Answers "unixTime:hash"; AppTimer checks the hash.
    /// </summary>
    public static string TimeUrl
    {
        get { return ServerUrl + "index.php?time"; }
    }

    /// <summary>
    /// The folder of the records' (and profiles') index.php.
    /// </summary>
    public static string RecordsUrl
    {
        get { return ServerUrl; }
    }
    #endregion

    #region Public functions
    /// <summary>
    /// The answer is {"appVersion":"..","badProfile":true|false,"balance":{..}|null}.
    /// </summary>
    public void RequestBalance(Action<WWW> onDone)
    {
        Send("balance", onDone, "userid", User.ID);
    }

    /// <summary>
    /// Sends the record and answers the game's leaderboard as a JSON list of RecordItem.
    /// </summary>
    public void StoreRecord(Record record, Action<WWW> onDone)
    {
        Send("record", onDone,
            "game", record.GameID.ToString(),
            "score", record.RecordValue.ToString(),
            "userid", User.ID,
            "name", User.UserName,
            "level", User.Instance.CurrentLevel.levelValue.ToString());
    }

    /// <summary>
    /// Uploads the whole profile as JSON, gzipped and base64-encoded.
    /// </summary>
    public void UpdateProfile(Action<WWW> onDone = null)
    {
        string profile = Convert.ToBase64String(ZipTool.Zip(User.Instance.GetProfileDataString()));
        Send("profile", onDone, "userid", User.ID, "data", profile);
    }

    public void DeleteProfileFromServer()
    {
        Send("deleteprofile", null, "userid", User.ID);
    }

    public void CheckIAP(string packageName, string productId, string purchaseToken)
    {
        Send("iap", null, "userid", User.ID, "package", packageName, "product", productId, "token", purchaseToken);
    }
    #endregion

    #region Private functions
    /// <summary>
    /// keysAndValues: the query parameters, key then value; the values are escaped here.
    /// </summary>
    private void Send(string action, Action<WWW> onDone, params string[] keysAndValues)
    {
        string url = ServerUrl + "index.php?" + action;
        for (int i = 0; i + 1 < keysAndValues.Length; i += 2)
        {
            url += "&" + keysAndValues[i] + "=" + Uri.EscapeDataString(keysAndValues[i + 1] ?? string.Empty);
        }

        StartCoroutine(SendCoroutine(action, url, onDone));
    }

    private IEnumerator SendCoroutine(string action, string url, Action<WWW> onDone)
    {
        using (WWW www = new WWW(url))
        {
            yield return www;

            if (!string.IsNullOrEmpty(www.error))
            {
                Debug.Log("Server request '" + action + "' failed: " + www.error);
            }

            onDone.SafeInvoke(www);
        }
    }
    #endregion
}
