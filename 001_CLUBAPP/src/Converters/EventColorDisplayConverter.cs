using System.Globalization;

namespace CLUBAPP.Converters
{
    /// <summary>
    /// An event's badge colour: Gray-400 once its start date has passed, else Primary.
    /// </summary>
    public class EventColorDisplayConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            bool past = value != null && System.Convert.ToDateTime(value).Date < DateTime.Today;
            Application.Current.Resources.TryGetValue(past ? "Gray-400" : "Primary", out var color);
            return color;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
