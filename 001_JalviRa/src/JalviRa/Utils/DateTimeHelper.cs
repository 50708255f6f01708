namespace JalviRa.Utils;

/// <summary>
/// Converts between UTC times and Unix timestamps in milliseconds.
/// </summary>
public static class DateTimeHelper
{
    /// <summary>
    /// The UTC time of a Unix timestamp in milliseconds.
    /// </summary>
    public static DateTime GetDateTime(long unixTimeMilliseconds) =>
        DateTimeOffset.FromUnixTimeMilliseconds(unixTimeMilliseconds).UtcDateTime;

    /// <summary>
    /// The Unix timestamp in milliseconds of a time; a time that is not UTC is taken as local time.
    /// </summary>
    public static long GetTimestamp(DateTime dateTime) =>
        new DateTimeOffset(dateTime.ToUniversalTime()).ToUnixTimeMilliseconds();
}
