namespace CLUBAPP.Extensions;

public static class DateTimeExtensions
{
    /// <summary>
    /// clubTime true: the time is already the club's wall-clock time and stays as it is (the
    /// only use in the app). False: a UTC time, given in US Eastern time.
    /// </summary>
    public static DateTime ToEasternTimeZone(this DateTime date, bool clubTime)
    {
        if (clubTime)
            return date;
        return TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(date, DateTimeKind.Utc), TimeZoneInfo.FindSystemTimeZoneById("America/New_York"));
    }
}
