/*
 * Binding converter that shows a ClubEventList's display time from GetDisplayTime. Values of other
 * types and exceptions thrown by that extension both produce an empty string, and converting back
 * is not supported.
 */
using CLUBAPP.Extensions;
using CLUBAPP.Models;
using System;
using System.Globalization;

namespace CLUBAPP.Converters
{
    internal class EventTimeDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            try
            {
                if (value is not ClubEventList clubEvent) return string.Empty;
                return clubEvent.GetDisplayTime();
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
