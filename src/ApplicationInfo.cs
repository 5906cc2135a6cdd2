/*
 * Compares the running app version with the one last stored under "AppVersion". Both values are
 * parsed as en-US floats, so a dot is the decimal separator whatever the device locale.
 */
using System.Globalization;
using UnityEngine;

public class ApplicationInfo
{
    private static string s_key = "AppVersion";

    public static float CurrAppVersion()
    {
        float result;
        // If parsing fails, TryParse leaves result at 0; "1.5" gives 1.5.
        float.TryParse(Application.version, NumberStyles.Any, new CultureInfo("en-US"), out result);
        return result;
    }

    public static float SavedAppVersion()
    {
        float savedResult;
        float.TryParse(Data.GetString(s_key), NumberStyles.Any, new CultureInfo("en-US"), out savedResult);
        return savedResult;
    }

    public static bool IsNewVersion()
    {
        // With nothing saved yet, the version counts as new.
        if (!Data.ContainsKey(s_key))
            return true;

        return (SavedAppVersion() < CurrAppVersion()) ? true : false;
    }

    public static void SaveVersion()
    {
        // Stores the parsed float, not the raw string, so a version that failed to parse is saved
        // as "0".
        Data.SetString(CurrAppVersion().ToString(new CultureInfo("en-US")), s_key);
    }
}
