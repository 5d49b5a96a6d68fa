using System.Globalization;

namespace CLUBAPP.Converters
{
    /// <summary>
    /// True when the product type equals the parameter, ignoring case.
    /// </summary>
    public class ProductTypeMatchConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return string.Equals(value?.ToString(), parameter?.ToString(), StringComparison.OrdinalIgnoreCase);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
