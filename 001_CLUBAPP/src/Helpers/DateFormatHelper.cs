/*
 * A static wrapper over the ToEasternTimeZone extension, for callers that pass the date as an
 * argument.
 */
using CLUBAPP.Extensions;

namespace CLUBAPP.Helpers
{
    public static class DateFormatHelper
    {
        public static DateTime ToEasternTimeZone(DateTime date, bool clubTime)
        {
            return date.ToEasternTimeZone(clubTime);
        }
    }
}
