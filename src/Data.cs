/*
 * The game's key/value store over PlayerPrefs. Every value is kept as a string, so ints, bools,
 * strings and objects share one key space: an int saved under a key can later be replaced by a
 * string under the same key (DataUpdater does this for "Gold", "Gems" and "Exp"). Ints are written
 * as invariant decimal text, bools as the ints 1 and 0, and objects as JSON through LitJson. A
 * missing key reads as 0, false, the empty string or a new object. Setters take the value first and
 * the key second.
 */
using System.Globalization;
using LitJson;
using UnityEngine;

public static class Data
{
    #region Keys

    public static bool ContainsKey(string key)
    {
        return PlayerPrefs.HasKey(key);
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    /// <summary>
    /// Wipes every saved value, the game's own and the ones written to PlayerPrefs directly.
    /// </summary>
    public static void DeleteAllData()
    {
        PlayerPrefs.DeleteAll();
        PlayerPrefs.Save();
    }

    #endregion

    #region Int and Bool

    /// <summary>
    /// Text that is not a whole number, such as a value already migrated to B64X, reads as 0.
    /// </summary>
    public static int GetInt(string key)
    {
        int value;
        int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value);
        return value;
    }

    public static void SetInt(int value, string key)
    {
        SetString(value.ToString(CultureInfo.InvariantCulture), key);
    }

    public static bool GetBool(string key)
    {
        return GetInt(key) == 1;
    }

    public static void SetBool(bool value, string key)
    {
        SetInt(value ? 1 : 0, key);
    }

    #endregion

    #region String

    public static string GetString(string key)
    {
        return PlayerPrefs.GetString(key);
    }

    public static void SetString(string value, string key)
    {
        PlayerPrefs.SetString(key, value);
    }

    #endregion

    #region Object

    /// <summary>
    /// Reads the JSON saved under key, or returns a new T when nothing is saved there.
    /// </summary>
    public static T GetObjectOrNew<T>(string key) where T : new()
    {
        string json = GetString(key);
        if (string.IsNullOrEmpty(json))
        {
            return new T();
        }

        return JsonMapper.ToObject<T>(json);
    }

    public static void SetObject<T>(T value, string key)
    {
        SetString(JsonMapper.ToJson(value), key);
    }

    #endregion
}
