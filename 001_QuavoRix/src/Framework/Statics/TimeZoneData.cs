using System;

/// <summary>
/// The time zone dates are shown in, as an offset from GMT (this machine's by default). Its Updated
/// event lets shown dates follow a change.
/// </summary>
public static class TimeZoneData
{
    public static readonly ObservableVariable<TimeSpan> currentTimeZoneOffset = new ObservableVariable<TimeSpan> { Value = TimeZoneInfo.Local.GetUtcOffset(DateTime.UtcNow) };
}
