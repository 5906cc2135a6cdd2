// Stand-in of the Google Analytics v3 Unity plugin (global class GoogleAnalyticsV3): nothing is
// sent anywhere; each event is written as one log line.
using UnityEngine;

public class GoogleAnalyticsV3 : MonoBehaviour
{
    public enum DebugMode
    {
        ERROR,
        WARNING,
        INFO,
        VERBOSE,
    }

    public static GoogleAnalyticsV3 instance;

    public string productName;
    public string bundleIdentifier;
    public string bundleVersion;
    public bool sendLaunchEvent;
    public DebugMode logLevel = DebugMode.WARNING;

    private void Awake()
    {
        instance = this;
    }

    private void Start()
    {
        if (sendLaunchEvent)
        {
            LogEvent("Google Analytics", "Auto Instrumentation", "Game Launch", 0);
        }
    }

    public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value)
    {
        Debug.Log("GoogleAnalyticsV3 event (" + productName + " " + bundleVersion + "): category=" + eventCategory
            + " action=" + eventAction + " label=" + eventLabel + " value=" + value);
    }
}
