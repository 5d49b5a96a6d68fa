/*
 * Chooses a color for a status or label string, with the converter parameter selecting which
 * mapping table applies. Parameters 0–4, 9 and 10 look up named entries in the application
 * resource dictionary, 5 and 6 return fixed Colors values, and 7 and 8 return hex strings rather
 * than Color objects. A null parameter or null value returns null, and a parameter outside 0–10
 * returns Transparent. Some tables compare the value exactly while others upper-case and trim it
 * first, so letter case matters only in the former. Converting back returns null.
 */
using Microsoft.Maui.Controls.Internals;

namespace CLUBAPP.Converters
{
    [Preserve(AllMembers = true)]
    public class StringToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Both checks run before any cast, so null input never reaches the string casts below.
            if (parameter == null)
                return null;
            if (value == null)
                return null;

            // Only the parameter's text matters, so an int 3 and the string "3" select the same
            // table.
            string paramType = parameter.ToString();

            switch (paramType)
            {
                // Table 0: Placed is Blue, Cancelled or Declined is Red, and every other status is
                // Green. Matches are exact and case-sensitive, and the when guards are tried in
                // order.
                case "0" when (string)value == "Placed":
                    // TryGetValue's result is ignored here and in the other lookups, so a missing
                    // resource key returns null instead of a color.
                    Application.Current.Resources.TryGetValue("Blue", out var blueColor);
                    return blueColor;
                case "0" when (string)value == "Cancelled" || (string)value == "Declined":
                    Application.Current.Resources.TryGetValue("Red", out var redColor);
                    return redColor;
                case "0":
                    Application.Current.Resources.TryGetValue("Green", out var col);
                    return col;

                // Table 1: Cancelled or Declined get Gray-400, and anything else gets Gray-300.
                // Matching is exact.
                case "1":
                    if ((string)value == "Cancelled" || (string)value == "Declined")
                    {
                        Application.Current.Resources.TryGetValue("Gray-400", out var blueGray400);
                        return blueGray400;
                    }
                    else
                    {
                        Application.Current.Resources.TryGetValue("Gray-300", out var gray300);
                        return gray300;
                    }

                // Table 2: "book" in any casing, with or without surrounding spaces (for example "
                // Book "), gives Primary; anything else gives Gray-400.
                case "2":
                    {
                        if (((string)value).ToUpper().Trim() == "BOOK")
                        {
                            Application.Current.Resources.TryGetValue("Primary", out var primaryColor);
                            return primaryColor;
                        }
                        else
                        {
                            Application.Current.Resources.TryGetValue("Gray-400", out var gray400);
                            return gray400;
                        }
                    }
                // Table 3 applies the same test as table 2 but returns Magenta on a match.
                case "3":
                    {
                        if (((string)value).ToUpper().Trim() == "BOOK")
                        {
                            Application.Current.Resources.TryGetValue("Magenta", out var magenta);
#pragma warning disable
                            return magenta;
#pragma warning restore
                        }
                        else
                        {
                            Application.Current.Resources.TryGetValue("Gray-400", out var gray400);
#pragma warning disable
                            return gray400;
#pragma warning restore
                        }
                    }
                // Table 4: AVAILABLE, after upper-casing and trimming, gives Primary; otherwise
                // Gray-400.
                case "4":
                    {
                        if (((string)value).ToUpper().Trim() == "AVAILABLE")
                        {
                            Application.Current.Resources.TryGetValue("Primary", out var primaryColor);
                            return primaryColor;
                        }
                        else
                        {
                            Application.Current.Resources.TryGetValue("Gray-400", out var gray400);
                            return gray400;
                        }
                    }
                // Table 5 maps a color name to a fixed Colors value and falls back to White for
                // unknown names.
                case "5":
                    string colorname = ((string)value).ToUpper().Trim();

                    switch (colorname)
                    {
                        case "BLACK":
                            return Colors.Black;
                        case "RED":
                            return Colors.Red;
                        case "WHITE":
                            return Colors.White;
                        case "YELLOW":
                            return Colors.Yellow;
                        case "BLUE":
                            return Colors.Blue;
                        case "SILVER":
                            return Colors.Silver;
                        case "GOLD":
                            return Colors.Gold;
                        default:
                            return Colors.White;
                    }
                // Table 6 picks a text color for the table 5 background. For example, YELLOW gets
                // Black text and BLUE gets White. Unknown names get Black, which pairs with table
                // 5's White default.
                case "6":
                    string textcol = ((string)value).ToUpper().Trim();

                    switch (textcol)
                    {
                        case "BLACK":
                            return Colors.WhiteSmoke;
                        case "RED":
                            return Colors.White;
                        case "WHITE":
                            return Colors.Black;
                        case "YELLOW":
                            return Colors.Black;
                        case "BLUE":
                            return Colors.White;
                        case "SILVER":
                            return Colors.White;
                        case "GOLD":
                            return Colors.Black;
                        default:
                            return Colors.Black;
                    }
                // Table 7 returns hex strings keyed by a one-character code after upper-casing.
                // Any unlisted code gets the last value.
                case "7":
                    string membcol = ((string)value).ToUpper().Trim();

                    switch (membcol)
                    {
                        case "Q":
                            return "#ce282a";
                        case "0":
                            return "#008100";
                        case "F":
                            return "#0b28a9";
                        default:
                            return "#dcac15";
                    }
                // Table 8 also returns hex strings. BOOKED, OCCUPIED and any unlisted status share
                // one value, and only CANCELLED differs.
                case "8":
                    string ststus = ((string)value).ToUpper().Trim();

                    switch (ststus)
                    {
                        case "BOOKED":
                            return "#54C071";
                        case "CANCELLED":
                            return "#F94654";
                        case "OCCUPIED":
                            return "#54C071";
                        default:
                            return "#54C071";
                    }
                // Table 9 maps each status string to a background resource using exact,
                // case-sensitive comparison. Placed and unlisted statuses both get DefaultBg.
                case "9":
                    if ((string)value == "Placed")
                    {
                        Application.Current.Resources.TryGetValue("DefaultBg", out var blueColors);
                        return blueColors;
                    }
                    else if ((string)value == "Cancelled" || (string)value == "Declined")
                    {
                        Application.Current.Resources.TryGetValue("Gray-300", out var Grays);
                        return Grays;
                    }
                    else if ((string)value == "Under Preparation")
                    {
                        Application.Current.Resources.TryGetValue("LightGreenBg", out var GreenAccent);
                        return GreenAccent;
                    }
                    else if ((string)value == "Ready To Deliver")
                    {
                        Application.Current.Resources.TryGetValue("LightYellowBg", out var Yellow);
                        return Yellow;
                    }
                    else if ((string)value == "Delivered")
                    {
                        Application.Current.Resources.TryGetValue("LightRedBg", out var Magenta);
                        return Magenta;
                    }
                    else
                    {
                        Application.Current.Resources.TryGetValue("DefaultBg", out var col1);
                        return col1;
                    }
                // Table 10: YES in any casing gives FoodMenuBg; anything else gives Gray-Black.
                case "10":
                    {
                        if (((string)value).ToUpper().Trim() == "YES")
                        {
                            Application.Current.Resources.TryGetValue("FoodMenuBg", out var rating);
                            return rating;
                        }
                        else
                        {
                            Application.Current.Resources.TryGetValue("Gray-Black", out var gray400);
                            return gray400;
                        }
                    }
            }

            // Reached only for a parameter with no matching case, since every listed case returns.
            return Colors.Transparent;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
