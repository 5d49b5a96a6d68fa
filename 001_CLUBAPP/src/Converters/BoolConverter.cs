using System.Globalization;

namespace CLUBAPP.Converters
{
    /// <summary>
    /// Negates a bool, e.g. to show a view while something else is not true.
    /// </summary>
    public class BoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return !(value is bool b && b);
        }
    }

    public class InverseBoolConverter : BoolConverter
    {
    }
}
