/*
 * Converts bound text to a Color with Color.TryParse, and converts a Color back to hex text with
 * ToHex. Null, empty or unparsable input becomes Transparent, and converting back anything other
 * than a Color yields null.
 */
using Microsoft.Maui.Graphics;
using System;
using System.Linq;

namespace CLUBAPP.Converters
{
    public class HexColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Null, or a value whose ToString is empty, maps to Transparent before any parsing is
            // attempted.
            if (value == null || string.IsNullOrEmpty(value.ToString()))
            {
                return Colors.Transparent;
            }

            // Attempt to create a Color from the hex value.
            if (Microsoft.Maui.Graphics.Color.TryParse(value.ToString(), out var color))
            {
                return color;
            }
            return Colors.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is Microsoft.Maui.Graphics.Color color)
            {
                return color.ToHex();
            }

            return null;
        }
    }
}
