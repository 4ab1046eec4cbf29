/*
 * Converts between Unix timestamps in whole seconds and dates: the current time, the local time
 * for a timestamp, and the timestamp for local date parts.
 */
using System;

public class DateUtil
{
    public static double GetTimeStampSeconds()
    {
        return Math.Floor((DateTime.UtcNow - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds);
    }

    public static DateTime TimeStampToLocalTime(double seconds)
    {
        return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(seconds).ToLocalTime();
    }

    public static double ConvertToTimestamp(int year, int month, int day, int hour, int minute, int second)
    {
        // The parts are read as local time; in a UTC+9 zone, 1970-01-01 09:00:00 gives 0.
        return Math.Floor((new DateTime(year, month, day, hour, minute, second, DateTimeKind.Local).ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds);
    }
}
