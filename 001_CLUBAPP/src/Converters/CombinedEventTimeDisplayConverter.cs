/*
 * One-way binding converter that turns a ClubEventCombinedList into its display time text through
 * GetDisplayTime. Any other value, null included, or an exception from that call yields an empty
 * string.
 */
using CLUBAPP.Extensions;
using CLUBAPP.Models;
using System;
using System.Globalization;

namespace CLUBAPP.Converters
{
    internal class CombinedEventTimeDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value is not ClubEventCombinedList clubEvent) return string.Empty;
                return clubEvent.GetDisplayTime();
            }
            catch (Exception)
            {

            }
            return string.Empty;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only the source-to-target direction is supported.
            throw new NotSupportedException();
        }
    }
}
