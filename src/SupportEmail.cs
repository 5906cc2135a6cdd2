/*
 * Opens the player's mail app on a message to support. The subject names the game and its version;
 * the body carries the user ID and the device's system, so support can find the profile.
 */
using System;
using UnityEngine;

public static class SupportEmail
{
    private const string Address = "support@priratro.example";

    public static void Send()
    {
        string subject = Application.productName + " " + Application.version;
        string body = "User ID: " + User.ID + "\nOS: " + SystemInfo.operatingSystem + "\n\n";

        Application.OpenURL("mailto:" + Address +
                            "?subject=" + Uri.EscapeDataString(subject) +
                            "&body=" + Uri.EscapeDataString(body));
    }
}
