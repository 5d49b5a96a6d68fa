/*
 * Maps a bound value to a Thickness. Null or a negative integer gives zero on every side, and
 * anything else gives a top margin of -15. Converting back always returns true.
 */
using System.Diagnostics.CodeAnalysis;
using global::Microsoft.Maui.Controls.Internals;

namespace CLUBAPP.Converters
{
    [Preserve(AllMembers = true)]
    public class IntToThicknessConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value != null)
            {
                // A failed parse leaves val at 0, so non-numeric text such as "abc" also passes
                // the check below.
                int.TryParse(value.ToString(), out int val);
                if (val >= 0)
                {
                    return new Thickness(0, -15, 0, 0);
                }
            }

            return new Thickness(0);
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return true;
        }
    }
}
