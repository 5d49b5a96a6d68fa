/*
 * Formats a DateTime as a long date-and-time label after shifting it with ToEasternTimeZone.
 * Non-DateTime input or any exception gives an empty string.
 */
using CLUBAPP.Extensions;
using System;
using System.Globalization;

namespace CLUBAPP.Converters
{
    internal class EventLongDateDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value is not DateTime)
                    return string.Empty;

                DateTime dt = (DateTime)value;
                DateTime dttime = dt.ToEasternTimeZone(true);
                // Rebuilds the shifted clock time with the original value's Kind, leaving out
                // milliseconds.
                DateTime dttime2 = new DateTime(dttime.Year, dttime.Month, dttime.Day, dttime.Hour, dttime.Minute, dttime.Second, dt.Kind);
                // The result is the weekday, a comma, then day, month abbreviation and year with
                // no spaces between them, then hh:mm tt and a trailing space.
                return $"{dttime2.DayOfWeek}, {dttime2.Day}{dttime2.ToString("MMM")}{dttime2.ToString("yyyy")} {dttime2.ToString("hh:mm tt")} ";
            }
            catch (Exception)
            {

            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
