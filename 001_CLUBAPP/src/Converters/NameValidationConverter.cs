/*
 * Returns the first string of a non-empty string collection. Empty collections and values of any
 * other type give null, and converting back returns null.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using global::Microsoft.Maui.Controls.Internals;

namespace CLUBAPP.Converters
{
    [Preserve(AllMembers = true)]
    public class NameValidationConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value is ICollection<string> collection && collection.Count > 0)
            {
                // The Count check above keeps ElementAt(0) within range.
                return collection.ElementAt(0);
            }
            else
            {
                return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
