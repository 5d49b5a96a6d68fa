/*
 * Gives the attend button's text: "Attending" only for a boolean true, so false, null or a
 * non-bool value shows "Attend". Converting back throws.
 */
using System.Globalization;

namespace CLUBAPP.Converters
{
    public class HasAttendEventTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? "Attending" : "Attend";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
