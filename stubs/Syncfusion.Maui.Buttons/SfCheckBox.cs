// Stands in for Syncfusion.Maui.Buttons.SfCheckBox (a check box with its own caption).
// A MAUI CheckBox (IsChecked, CheckedChanged) with the caption members Text, TextColor, FontSize, FontFamily.
namespace Syncfusion.Maui.Buttons
{
    /// <summary>
    /// Text, TextColor, FontSize and FontFamily are only stored here, and the MAUI CheckBox draws
    /// no caption, unlike Syncfusion's SfCheckBox, which shows the text beside its box.
    /// </summary>
    public class SfCheckBox : CheckBox
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfCheckBox), string.Empty);

        public static readonly BindableProperty TextColorProperty =
            BindableProperty.Create(nameof(TextColor), typeof(Color), typeof(SfCheckBox), null);

        public static readonly BindableProperty FontSizeProperty =
            BindableProperty.Create(nameof(FontSize), typeof(double), typeof(SfCheckBox), 14d);

        public static readonly BindableProperty FontFamilyProperty =
            BindableProperty.Create(nameof(FontFamily), typeof(string), typeof(SfCheckBox), null);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public Color TextColor { get => (Color)GetValue(TextColorProperty); set => SetValue(TextColorProperty, value); }
        public double FontSize { get => (double)GetValue(FontSizeProperty); set => SetValue(FontSizeProperty, value); }
        public string FontFamily { get => (string)GetValue(FontFamilyProperty); set => SetValue(FontFamilyProperty, value); }
    }
}
