namespace CLUBAPP.Extensions;

/// <summary>
/// The short name of a bookable day in the old table booking's date list.
/// </summary>
public static class TableBookingDateExtensions
{
    /// <summary>
    /// Like the notification headings: "Today", "Tomorrow", or month and day such as "March 5".
    /// </summary>
    public static string GetSortName(this DateTime date)
    {
        DateTime dateTime = date.ToEasternTimeZone(true);

        if (DateTime.Today.Year == dateTime.Year)
        {
            if (DateTime.Today.DayOfYear == dateTime.DayOfYear)
                return "Today";
            else if ((DateTime.Today.DayOfYear + 1) == dateTime.DayOfYear)
                return "Tomorrow";
        }

        return dateTime.ToString("M") ?? "";
    }
}
