namespace CLUBAPP.Controls
{
    /// <summary>
    /// A card: a Frame with its shadow and rounded corners set in XAML, or by BorderWidth and
    /// Radius from code.
    /// </summary>
    public class CustomShadowFrame : Frame
    {
        public static readonly BindableProperty BorderWidthProperty = BindableProperty.Create(nameof(BorderWidth), typeof(int), typeof(CustomShadowFrame), 1,
            propertyChanged: (b, o, n) => { if ((int)n == 0) ((Frame)b).BorderColor = null; });

        public static readonly BindableProperty RadiusProperty = BindableProperty.Create(nameof(Radius), typeof(float), typeof(CustomShadowFrame), 0f,
            propertyChanged: (b, o, n) => ((Frame)b).CornerRadius = (float)n);

        public int BorderWidth
        {
            get => (int)GetValue(BorderWidthProperty);
            set => SetValue(BorderWidthProperty, value);
        }

        public float Radius
        {
            get => (float)GetValue(RadiusProperty);
            set => SetValue(RadiusProperty, value);
        }
    }
}
