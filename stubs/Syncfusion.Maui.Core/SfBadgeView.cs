// Stands in for Syncfusion.Maui.Core.SfBadgeView and BadgeSettings (a count shown on a view's corner).
// A Grid holding Content and, on top of it, a label with BadgeText (hidden while the text is empty).
namespace Syncfusion.Maui.Core
{
    public enum BadgeType { None, Primary, Secondary, Success, Error, Warning, Info }

    public enum BadgeIcon { None, Add, Available, Away, Busy, Delete, Dot, Prohibit }

    public enum BadgeAnimation { None, Scale }

    [ContentProperty(nameof(Content))]
    public class SfBadgeView : Grid
    {
        public static readonly BindableProperty BadgeTextProperty =
            BindableProperty.Create(nameof(BadgeText), typeof(string), typeof(SfBadgeView), string.Empty,
                propertyChanged: (b, o, n) => ((SfBadgeView)b).ShowBadge());

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(SfBadgeView), null,
                propertyChanged: (b, o, n) => ((SfBadgeView)b).OnContentChanged((View)o, (View)n));

        /// <summary>
        /// BadgeSettings is stored here, but nothing reads it, so the badge label keeps its default
        /// colours, size and place. Syncfusion's SfBadgeView styles and places the badge from these
        /// settings.
        /// </summary>
        public static readonly BindableProperty BadgeSettingsProperty =
            BindableProperty.Create(nameof(BadgeSettings), typeof(BadgeSettings), typeof(SfBadgeView), null);

        readonly Label badge = new Label { HorizontalOptions = LayoutOptions.End, VerticalOptions = LayoutOptions.Start, IsVisible = false };

        public SfBadgeView()
        {
            Children.Add(badge);
        }

        public string BadgeText { get => (string)GetValue(BadgeTextProperty); set => SetValue(BadgeTextProperty, value); }
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public BadgeSettings BadgeSettings { get => (BadgeSettings)GetValue(BadgeSettingsProperty); set => SetValue(BadgeSettingsProperty, value); }

        void OnContentChanged(View oldView, View newView)
        {
            if (oldView != null)
                Children.Remove(oldView);
            if (newView != null)
                Children.Insert(0, newView);
        }

        void ShowBadge()
        {
            badge.Text = BadgeText;
            badge.IsVisible = !string.IsNullOrEmpty(BadgeText);
        }
    }

    public class BadgeSettings : Element
    {
        public static readonly BindableProperty BackgroundProperty =
            BindableProperty.Create(nameof(Background), typeof(Brush), typeof(BadgeSettings), null);

        public static readonly BindableProperty StrokeProperty =
            BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(BadgeSettings), null);

        public Brush Background { get => (Brush)GetValue(BackgroundProperty); set => SetValue(BackgroundProperty, value); }
        public Brush Stroke { get => (Brush)GetValue(StrokeProperty); set => SetValue(StrokeProperty, value); }
        public BadgeAnimation Animation { get; set; }
        public BadgeIcon Icon { get; set; }
        public BadgeType Type { get; set; }
        public double FontSize { get; set; }
        public double StrokeThickness { get; set; }
        public Point Offset { get; set; }
    }
}
