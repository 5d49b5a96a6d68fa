/*
 * Resolves a DynamicResource model to the Color stored under its key in the application resources.
 * Any other value is passed through unchanged, and the reverse direction returns null.
 */
using System.Diagnostics.CodeAnalysis;
using CLUBAPP.Models;
using global::Microsoft.Maui.Controls.Internals;
using global::Microsoft.Maui.Graphics;
using Color = global::Microsoft.Maui.Graphics.Color;

namespace CLUBAPP.Converters
{
    [Preserve(AllMembers = true)]
    public class DynamicResourceToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is DynamicResource dynamicResource)
            {
                object colorValue;
                // The TryGetValue result is ignored, so a missing key leaves colorValue null, and
                // because Color is a class the cast then returns null.
                Application.Current.Resources.TryGetValue(dynamicResource.Key, out colorValue);
                return (Color)colorValue;
            }

            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
