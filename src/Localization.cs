/*
 * The game's one way to its translated texts, over I2's ScriptLocalization. A key with no term in
 * the current language comes back as the key itself, so a missing text shows its key instead of
 * nothing. It keeps no state of its own, so static field initializers may call it before any
 * Awake.
 */
using I2.Loc;

public static class Localization
{
    /// <summary>
    /// Suffix of the term that holds the singular form of a text with a count.
    /// </summary>
    private const string OneSuffix = "_one";

    public static string Get(string key)
    {
        string text = ScriptLocalization.Get(key);
        return text ?? key;
    }

    public static string GetWithFormat(string key, params object[] args)
    {
        return string.Format(Get(key), args);
    }

    /// <summary>
    /// Picks the plural form for value: the term key + "_one" when value is 1 and that term exists,
    /// otherwise key. Then value fills the {0} placeholder.
    /// </summary>
    public static string GetRightTranslateWithFormat(string key, int value)
    {
        string text = null;
        if (value == 1)
        {
            text = ScriptLocalization.Get(key + OneSuffix);
        }

        return string.Format(text ?? Get(key), value);
    }
}
