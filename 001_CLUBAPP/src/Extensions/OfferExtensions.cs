/*
 * Groups offers into sections labelled from their start date, ordering by StartTimeOrderBy
 * ascending first so that sections follow their earliest offer.
 */
using CLUBAPP.Models;
using MvvmHelpers;

namespace CLUBAPP.Extensions;

/// <summary>
/// A static class with extension methods for offers.
/// </summary>
public static class OfferExtensions
{
    /// <summary>
    /// Groups the specified offers.
    /// </summary>
    /// <param name="events">The offers.</param>
    /// <returns></returns>
    public static IEnumerable<Grouping<string, ClubOffersApp>> GroupByDate(this IEnumerable<ClubOffersApp> events)
    {
        return events.OrderBy(e => e.StartTimeOrderBy).GroupBy(e => e.GetSortName()).Select(eventGroup => new Grouping<string, ClubOffersApp>(eventGroup.Key, eventGroup));
    }

    public static string GetSortName(this ClubOffersApp e)
    {
        // An offer missing either FrmDt or ToDt is labelled "Not Announced", even when the other
        // date is set.
        if (!e.FrmDt.HasValue || !e.ToDt.HasValue)
            return "Not Announced";

        DateTime dateTime = e.FrmDt.Value.ToEasternTimeZone(true);

        if (DateTime.Today.Year == dateTime.Year)
        {
            // If the start date is in the current year and on today's day, the label is "Today's
            // Offer", and on the next day it is "Starting Tomorrow". Otherwise the label is like
            // "From March 5".
            if (DateTime.Today.DayOfYear == dateTime.DayOfYear)
                return "Today's Offer";
            else if ((DateTime.Today.DayOfYear + 1) == dateTime.DayOfYear)
                return "Starting Tomorrow";
        }

        return "From " + dateTime.ToString("M") ?? "";
    }
}
