/*
 * Keeps an app clock taken from a server-supplied integer time. A coroutine polls
 * ServerConnector.TimeUrl until a reply passes a salted SHA1 check, and then Update adds one per
 * second. Losing focus clears the time and the connected flag, and regaining focus restarts the
 * fetch.
 */
using System;
using System.Collections;
using System.Security.Cryptography;

using UnityEngine;

public class AppTimer : SingletonGameObject<AppTimer>
{
    private int m_appUnixTime;
    private float m_timeDelay;
    private bool m_isConnectedState;

    private Coroutine m_getTimeRoutine;

    public static int AppTime
    {
        get { return Instance.m_appUnixTime; }
        private set { Instance.m_appUnixTime = value; }
    }

    public static bool IsConnectedToServer
    {
        get { return Instance.m_isConnectedState; }
        private set { Instance.m_isConnectedState = value; }
    }



    protected override void InitData()
    {
        base.InitData();
        StartTimer();
    }

    private void Update()
    {
        // m_timeDelay pushes the next tick one second ahead, and AppTime advances only while a
        // server time is held.
        if (Time.time > m_timeDelay)
        {
            if (IsConnectedToServer)
                AppTime++;

            m_timeDelay = Time.time + 1f;
        }        
    }

    private void OnApplicationFocus(bool isFocus)
    {
        if (isFocus)
            StartTimer();
        else
        {
            IsConnectedToServer = false;
            AppTime = 0;
        }           
    }

    private void StartTimer()
    {
        // Any running fetch is stopped first so that only one polling coroutine exists.
        if (m_getTimeRoutine != null)
            StopCoroutine(m_getTimeRoutine);

        m_getTimeRoutine = StartCoroutine(GetServerTimeCoroutine());
    }


    IEnumerator GetServerTimeCoroutine()
    {
        int delay = 5;
        string salt = "YOUR_TIME_SALT";

        while (!IsConnectedToServer)
        {
            string url = ServerConnector.TimeUrl;
            using (WWW www = new WWW(url))
            {
                yield return www;
                Debug.Log(www.text);

                // A valid reply is a time and a hash separated by a colon.
                if (www.isDone && string.IsNullOrEmpty(www.error) && www.text.Contains(":"))
                {
                    string[] parsedAnswer = www.text.Split(':');

                    // The hash is the SHA1 of the salt's SHA1 joined to the SHA1 of the
                    // lower-cased time text, and it must equal the second field.
                    string hash = SHA1Tool.SHA1(SHA1Tool.SHA1(salt) + SHA1Tool.SHA1(parsedAnswer[0].ToLower()));
                    Debug.Log(hash + "____" + parsedAnswer[1]);

                    int time;
                    if (hash == parsedAnswer[1] && int.TryParse(parsedAnswer[0], out time))
                    {
                        AppTime = time;
                        IsConnectedToServer = true;
                        break;
                    }
                }
            }

            // Retries wait 5, 10, 20 seconds and so on, doubling after each failed attempt.
            yield return new WaitForSeconds(delay);
            delay *= 2;
        }
    }
}
