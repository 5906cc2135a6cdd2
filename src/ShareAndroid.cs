/*
 * Opens the Android share sheet with plain text through JNI. It builds an ACTION_SEND intent with
 * subject and body extras, wraps it in a chooser titled "Share Via", and starts it from Unity's
 * current activity. It works only on Android, where these Java classes exist.
 */
using UnityEngine;

public class ShareAndroid
{
    public void Share(string title, string body)
    {
        AndroidJavaClass intentClass = new AndroidJavaClass("android.content.Intent");
        AndroidJavaObject intentObject = new AndroidJavaObject("android.content.Intent");
        // setAction, setType and putExtra return the Intent, hence the AndroidJavaObject type
        // argument.
        intentObject.Call<AndroidJavaObject>("setAction", intentClass.GetStatic<string>("ACTION_SEND"));
        intentObject.Call<AndroidJavaObject>("setType", "text/plain");
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_SUBJECT"), title);
        intentObject.Call<AndroidJavaObject>("putExtra", intentClass.GetStatic<string>("EXTRA_TEXT"), body);
        AndroidJavaClass unity = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
        AndroidJavaObject currentActivity = unity.GetStatic<AndroidJavaObject>("currentActivity");
        // The chooser makes the user pick the target app each time, instead of using a default.
        AndroidJavaObject chooser = intentClass.CallStatic<AndroidJavaObject>("createChooser", intentObject, "Share Via");
        currentActivity.Call("startActivity", chooser);
    }
    public void Share(string body)
    {
        // Sends an empty subject.
        Share(string.Empty, body);
    }
}
