/*
 * Sorts three notification types newest first and groups them into sections labelled by
 * GetSortName. The label comes from the received or added time after ToEasternTimeZone(true).
 * Because sorting happens before grouping, both the sections and the items inside them come out
 * newest first.
 */
using CLUBAPP.DbModels;
using CLUBAPP.Models;
using MvvmHelpers;

namespace CLUBAPP.Extensions;

/// <summary>
/// A static class with extension methods for notifications.
/// </summary>
public static class NotificationExtensions
{
    /// <summary>
    /// Groups the specified notifications.
    /// </summary>
    /// <param name="events">The notifications.</param>
    /// <returns></returns>
    public static IEnumerable<Grouping<string, PushNotifications>> GroupByReceivedDate(this IEnumerable<PushNotifications> events)
    {
        return events.OrderByDescending(e => e.ReceiveTimeOrderBy).GroupBy(e => e.GetSortName()).Select(eventGroup => new Grouping<string, PushNotifications>(eventGroup.Key, eventGroup));
    }

    public static String GetSortName(this PushNotifications e)
    {
        DateTime dateTime = e.ReceivedDate.ToEasternTimeZone(true);

        // The converted date must be in the same year as today. If today is day 100, a date on day
        // 100 gives "Today" and one on day 101 gives "Tomorrow". Any other day, or any other year,
        // gets the "M" month-day pattern, such as "March 5" under en-US.
        if (DateTime.Today.Year == dateTime.Year)
        {
            if (DateTime.Today.DayOfYear == dateTime.DayOfYear)
                return "Today";
            else if ((DateTime.Today.DayOfYear + 1) == dateTime.DayOfYear)
                return "Tomorrow";
        }

        return dateTime.ToString("M") ?? "";
    }

    public static IEnumerable<Grouping<string, PushNotificationsAction>> GroupByReceivedDate(this IEnumerable<PushNotificationsAction> events)
    {
        return events.OrderByDescending(e => e.ReceiveTimeOrderBy).GroupBy(e => e.GetSortName()).Select(eventGroup => new Grouping<string, PushNotificationsAction>(eventGroup.Key, eventGroup));
    }

    public static String GetSortName(this PushNotificationsAction e)
    {
        DateTime dateTime = e.ReceivedDate.ToEasternTimeZone(true);

        if (DateTime.Today.Year == dateTime.Year)
        {
            if (DateTime.Today.DayOfYear == dateTime.DayOfYear)
                return "Today";
            else if ((DateTime.Today.DayOfYear + 1) == dateTime.DayOfYear)
                return "Tomorrow";
        }

        return dateTime.ToString("M") ?? "";
    }

    public static IEnumerable<Grouping<string, AppNotificationModel>> GroupByReceivedDate(this IEnumerable<AppNotificationModel> events)
    {
        // Convert.ToDateTime converts AddDateTime here for ordering and again in GetSortName for
        // the label, and a value it cannot convert throws.
        return events.OrderByDescending(e => Convert.ToDateTime(e.AddDateTime)).GroupBy(e => e.GetSortName()).Select(eventGroup => new Grouping<string, AppNotificationModel>(eventGroup.Key, eventGroup));
    }

    public static string GetSortName(this AppNotificationModel e)
    {
        DateTime dateTime = Convert.ToDateTime(e.AddDateTime).ToEasternTimeZone(true);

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
