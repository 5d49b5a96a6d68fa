/*
 * Converts a bound UTC time to the phone's local time for display; converting back throws.
 */
using System.Globalization;

namespace CLUBAPP.Converters
{
    /// <summary>
    /// A UTC time as the phone's local time.
    /// </summary>
    public class UTCtoClientTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // SpecifyKind marks the value as UTC whatever kind it had, so ToLocalTime shifts it by
            // the phone's offset. For example, 12:00 becomes 17:30 at UTC+05:30.
            return DateTime.SpecifyKind(System.Convert.ToDateTime(value), DateTimeKind.Utc).ToLocalTime();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
