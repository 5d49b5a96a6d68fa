using System.Globalization;
using System.Net;
using System.Text.RegularExpressions;

namespace CLUBAPP.Converters
{
    /// <summary>
    /// Turns HTML text into a label's formatted text: line breaks and paragraphs become new
    /// lines, other tags are dropped and entities decoded.
    /// </summary>
    public class HtmlLabelConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string text = Regex.Replace(value as string ?? string.Empty, @"<br\s*/?>|</p>", "\n", RegexOptions.IgnoreCase);
            text = WebUtility.HtmlDecode(Regex.Replace(text, "<[^>]*>", string.Empty)).Trim();
            return new FormattedString { Spans = { new Span { Text = text } } };
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
