// Stands in for Syncfusion.Maui.Core.SfDropdownEntry, the base of the Syncfusion drop-down inputs
// (SfComboBox, SfAutocomplete). A MAUI Picker (TextColor, fonts are the Picker's); Placeholder is
// shown as the Picker's Title; Text holds the typed or the selected text.
namespace Syncfusion.Maui.Core
{
    public class SfDropdownEntry : Microsoft.Maui.Controls.Picker
    {
        public static readonly BindableProperty TextProperty =
            BindableProperty.Create(nameof(Text), typeof(string), typeof(SfDropdownEntry), string.Empty, BindingMode.TwoWay);

        public static readonly BindableProperty PlaceholderProperty =
            BindableProperty.Create(nameof(Placeholder), typeof(string), typeof(SfDropdownEntry), string.Empty,
                propertyChanged: (b, o, n) => ((Microsoft.Maui.Controls.Picker)b).Title = (string)n);

        public static readonly BindableProperty PlaceholderColorProperty =
            BindableProperty.Create(nameof(PlaceholderColor), typeof(Color), typeof(SfDropdownEntry), null);

        public static readonly BindableProperty StrokeProperty =
            BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(SfDropdownEntry), null);

        public static readonly BindableProperty ShowBorderProperty =
            BindableProperty.Create(nameof(ShowBorder), typeof(bool), typeof(SfDropdownEntry), true);

        public string Text { get => (string)GetValue(TextProperty); set => SetValue(TextProperty, value); }
        public string Placeholder { get => (string)GetValue(PlaceholderProperty); set => SetValue(PlaceholderProperty, value); }
        public Color PlaceholderColor { get => (Color)GetValue(PlaceholderColorProperty); set => SetValue(PlaceholderColorProperty, value); }
        public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
        public bool ShowBorder { get => (bool)GetValue(ShowBorderProperty); set => SetValue(ShowBorderProperty, value); }
    }
}
