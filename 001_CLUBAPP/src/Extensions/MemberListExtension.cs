/*
 * Builds alphabetical sections of members for a grouped list: members are sorted by FirstName,
 * grouped under their NameSort key, and each group is wrapped in an MvvmHelpers Grouping.
 * SearchByMName first applies an optional text filter and an optional category filter.
 */
using CLUBAPP.Models;
using MvvmHelpers;

namespace CLUBAPP.Extensions;

/// <summary>
/// A static class with extension methods for member lists.
/// </summary>
public static class MemberListExtension
{
    /// <summary>
    /// Groups the specified members.
    /// </summary>
    /// <param name="events">The members.</param>
    /// <returns></returns>
    public static IEnumerable<Grouping<string, MemberData>> GroupByMName(this IEnumerable<MemberData> events)
    {
        // Sorting before GroupBy keeps each group's members in FirstName order, and groups appear
        // in the order in which their keys first occur.
        return events.OrderBy(e => e.FirstName).GroupBy(e => e.NameSort).Select(eventGroup => new Grouping<string, MemberData>(eventGroup.Key, eventGroup));
    }

    public static IEnumerable<Grouping<string, MemberData>> SearchByMName(this IEnumerable<MemberData> events, string term, string category = "")
    {
        if (string.IsNullOrEmpty(term))
        {
            // An empty category or "ALL CATEGORIES" turns off the category filter. Any other value
            // must equal Category exactly, case included.
            if (string.IsNullOrEmpty(category) || category == "ALL CATEGORIES")
                return events.OrderBy(e => e.FirstName).GroupBy(e => e.NameSort).Select(eventGroup => new Grouping<string, MemberData>(eventGroup.Key, eventGroup));
            else
                return events.Where(e => e.Category == category).OrderBy(e => e.FirstName).GroupBy(e => e.NameSort).Select(eventGroup => new Grouping<string, MemberData>(eventGroup.Key, eventGroup));
        }
        else
        {
            // Matching lowercases both sides, so "SMI" finds a name containing "Smith". A member
            // passes if any of the four fields contains the term, so all four must be non-null.
            if (string.IsNullOrEmpty(category) || category == "ALL CATEGORIES")
                return events.Where(e => e.Mname.ToLower().Contains(term.ToLower()) || e.Mcode.ToLower().Contains(term.ToLower()) || e.CellNoText.ToLower().Contains(term.ToLower()) || e.EmailText.ToLower().Contains(term.ToLower())).OrderBy(e => e.FirstName).GroupBy(e => e.NameSort).Select(eventGroup => new Grouping<string, MemberData>(eventGroup.Key, eventGroup));
            else
                return events.Where(e => (e.Mname.ToLower().Contains(term.ToLower()) || e.Mcode.ToLower().Contains(term.ToLower()) || e.CellNoText.ToLower().Contains(term.ToLower()) || e.EmailText.ToLower().Contains(term.ToLower())) && e.Category == category).OrderBy(e => e.FirstName).GroupBy(e => e.NameSort).Select(eventGroup => new Grouping<string, MemberData>(eventGroup.Key, eventGroup));
        }
    }
}
