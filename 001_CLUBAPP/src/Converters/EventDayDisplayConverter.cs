using System.Globalization;

namespace CLUBAPP.Converters
{
    /// <summary>
    /// An event's start date as its short day name, e.g. "MON".
    /// </summary>
    public class EventDayDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value == null ? string.Empty : System.Convert.ToDateTime(value).ToString("ddd").ToUpper();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
