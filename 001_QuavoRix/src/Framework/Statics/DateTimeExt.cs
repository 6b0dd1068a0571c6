using System;
using System.Globalization;

/// <summary>
/// Times from the server are GMT text; they are shown in the time zone of TimeZoneData.
/// </summary>
public static class DateTimeExt
{
    const string serverFormat = "yyyy-MM-dd HH:mm:ss";

    // Names the formats in use: the server's (serverFormat) and the shown one (GameStatics.dateTimeFormat).
    public class FormattingHelp
    {
    }

    public static DateTime UtcNow { get { return DateTime.UtcNow; } }
    public static DateTime Now { get { return DateTime.Now; } }

    public static TimeSpan LocalTimeOffsetSpan { get { return TimeZoneData.currentTimeZoneOffset.Value; } }

    // Throws FormatException for text that is no date.
    public static DateTime ParseGMTToLocal(this string gmt)
    {
        DateTime utc = DateTime.Parse(gmt.Trim(), CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal);
        return DateTime.SpecifyKind(utc.Add(LocalTimeOffsetSpan), DateTimeKind.Local);
    }

    // Also rewrites the text as the local time.
    public static DateTime ParseGMTToLocal(ref string gmt)
    {
        DateTime local = ParseGMTToLocal(gmt);
        gmt = local.ToString(serverFormat, CultureInfo.InvariantCulture);
        return local;
    }
}
