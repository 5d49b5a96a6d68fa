using System.Globalization;

namespace CLUBAPP.Converters
{
    /// <summary>
    /// An event's start date as its day of the month, e.g. "05".
    /// </summary>
    public class EventDayNumberDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? string.Empty : System.Convert.ToDateTime(value).ToString("dd");
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
