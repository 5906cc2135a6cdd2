/*
 * Turns a count of seconds since the Unix epoch into a UTC DateTime. A small count gives a time on
 * 1 January 1970, so a remaining duration in seconds can be formatted with "HH:mm:ss".
 */
using System;

public static class UnixTimeConverter
{
    private static readonly DateTime s_epoch = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

    public static DateTime ConvertToDateTime(long unixTime)
    {
        return s_epoch.AddSeconds(unixTime);
    }
}
