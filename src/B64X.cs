/*
 * The encoding the game keeps its currencies, experience and running scores in: an int becomes
 * the base64 of its invariant decimal text, so the saved value is not a plain number. Both
 * methods are extension methods, and an empty or null string decodes to 0.
 */
using System;
using System.Globalization;
using System.Text;

public static class B64X
{
    public static string EncodeFrom(this int value)
    {
        return Convert.ToBase64String(Encoding.UTF8.GetBytes(value.ToString(CultureInfo.InvariantCulture)));
    }

    public static int DecodeToInt(this string encoded)
    {
        if (string.IsNullOrEmpty(encoded))
        {
            return 0;
        }

        string text = Encoding.UTF8.GetString(Convert.FromBase64String(encoded));
        return int.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }
}
