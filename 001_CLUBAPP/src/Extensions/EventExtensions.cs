using CLUBAPP.Models;
using MvvmHelpers;

namespace CLUBAPP.Extensions;

public static class EventExtensions
{
    public static IEnumerable<Grouping<string, ClubEventList>> GroupByDate(this IEnumerable<ClubEventList> events)
    {
        return events.OrderBy(e => e.FrmDt).GroupBy(e => e.GetSortName()).Select(eventGroup => new Grouping<string, ClubEventList>(eventGroup.Key, eventGroup));
    }

    public static IEnumerable<Grouping<string, ClubEventList>> GroupByDateDesc(this IEnumerable<ClubEventList> events)
    {
        return events.OrderByDescending(e => e.FrmDt).GroupBy(e => e.GetSortName()).Select(eventGroup => new Grouping<string, ClubEventList>(eventGroup.Key, eventGroup));
    }

    /// <summary>
    /// The month the event starts in, e.g. "March 2024"; "Not Announced" without a start.
    /// </summary>
    public static string GetSortName(this ClubEventList e)
    {
        return e.FrmDt.HasValue ? e.FrmDt.Value.ToEasternTimeZone(true).ToString("MMMM yyyy") : "Not Announced";
    }

    /// <summary>
    /// The event's day, e.g. "Tue, 5 Mar", or its days, e.g. "5 Mar - 7 Mar".
    /// </summary>
    public static string GetDisplayName(this ClubEventList e)
    {
        if (!e.FrmDt.HasValue || !e.ToDt.HasValue)
            return "Not Announced";
        DateTime from = e.FrmDt.Value.ToEasternTimeZone(true);
        DateTime to = e.ToDt.Value.ToEasternTimeZone(true);
        return from.Date == to.Date ? from.ToString("ddd, d MMM") : $"{from:d MMM} - {to:d MMM}";
    }

    public static string GetDisplayTime(this ClubEventList e) => GetDisplayTime(e.FrmDt, e.ToDt);

    public static string GetDisplayTime(this ClubEventCombinedList e) => GetDisplayTime(e.FrmDt, e.ToDt);

    /// <summary>
    /// From and to times, e.g. "06:00 PM - 09:00 PM"; empty without both.
    /// </summary>
    static string GetDisplayTime(DateTime? frmDt, DateTime? toDt)
    {
        if (!frmDt.HasValue || !toDt.HasValue)
            return string.Empty;
        return $"{frmDt.Value.ToEasternTimeZone(true):hh:mm tt} - {toDt.Value.ToEasternTimeZone(true):hh:mm tt}";
    }
}
