using System.Globalization;

namespace CLUBAPP.Converters
{
    /// <summary>
    /// The border colour of an input: Primary while it has the focus (true), else Gray-300.
    /// </summary>
    public class BooleanToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Application.Current.Resources.TryGetValue(value is bool b && b ? "Primary" : "Gray-300", out var color);
            return color;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
