/*
 * Gives the reminder button's text: a boolean true offers "Remove Reminder", and false, null or a
 * non-bool value offers "Set Reminder". Converting back throws.
 */
using System.Globalization;

namespace CLUBAPP.Converters
{
    public class HasReminderEventTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool b && b ? "Remove Reminder" : "Set Reminder";
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
