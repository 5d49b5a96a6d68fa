// Stands in for Syncfusion.Maui.Inputs.SfRating and RatingSettings (a row of stars for a score).
// Shows ItemCount star buttons, filled up to Value; tapping star N sets Value to N unless the
// control is read-only or disabled.
namespace Syncfusion.Maui.Inputs
{
    public enum Precision { Standard, Half, Exact }

    public class SfRating : ContentView
    {
        public static readonly BindableProperty ValueProperty =
            BindableProperty.Create(nameof(Value), typeof(double), typeof(SfRating), 0d, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfRating)b).BuildStars());

        public static readonly BindableProperty ItemCountProperty =
            BindableProperty.Create(nameof(ItemCount), typeof(int), typeof(SfRating), 5,
                propertyChanged: (b, o, n) => ((SfRating)b).BuildStars());

        public static readonly BindableProperty IsReadOnlyProperty =
            BindableProperty.Create(nameof(IsReadOnly), typeof(bool), typeof(SfRating), false);

        /// <summary>
        /// ItemSize is stored, but BuildStars never reads it, so the star buttons keep their own
        /// size, unlike Syncfusion's SfRating, which sizes each item with it.
        /// </summary>
        public static readonly BindableProperty ItemSizeProperty =
            BindableProperty.Create(nameof(ItemSize), typeof(double), typeof(SfRating), 40d);

        public static readonly BindableProperty ItemSpacingProperty =
            BindableProperty.Create(nameof(ItemSpacing), typeof(double), typeof(SfRating), 5d,
                propertyChanged: (b, o, n) => ((SfRating)b).stars.Spacing = (double)n);

        /// <summary>
        /// This stub ignores Precision: a star is filled only when its score is at most Value, so
        /// Value 3.5 fills three stars (4 &lt;= 3.5 fails), and a tap always gives a whole number.
        /// Syncfusion's rating shows and allows half or exact values under Half or Exact.
        /// </summary>
        public static readonly BindableProperty PrecisionProperty =
            BindableProperty.Create(nameof(Precision), typeof(Precision), typeof(SfRating), Precision.Standard);

        public static readonly BindableProperty RatingSettingsProperty =
            BindableProperty.Create(nameof(RatingSettings), typeof(RatingSettings), typeof(SfRating), null);

        readonly HorizontalStackLayout stars = new HorizontalStackLayout { Spacing = 5 };

        public SfRating()
        {
            Content = stars;
            BuildStars();
        }

        public double Value { get => (double)GetValue(ValueProperty); set => SetValue(ValueProperty, value); }
        public int ItemCount { get => (int)GetValue(ItemCountProperty); set => SetValue(ItemCountProperty, value); }
        public bool IsReadOnly { get => (bool)GetValue(IsReadOnlyProperty); set => SetValue(IsReadOnlyProperty, value); }
        public double ItemSize { get => (double)GetValue(ItemSizeProperty); set => SetValue(ItemSizeProperty, value); }
        public double ItemSpacing { get => (double)GetValue(ItemSpacingProperty); set => SetValue(ItemSpacingProperty, value); }
        public Precision Precision { get => (Precision)GetValue(PrecisionProperty); set => SetValue(PrecisionProperty, value); }
        public RatingSettings RatingSettings { get => (RatingSettings)GetValue(RatingSettingsProperty); set => SetValue(RatingSettingsProperty, value); }

        void BuildStars()
        {
            stars.Children.Clear();
            for (int i = 1; i <= ItemCount; i++)
            {
                int score = i;
                stars.Children.Add(new Button
                {
                    Text = score <= Value ? "\u2605" : "\u2606",
                    ClassId = "Star" + score,
                    Command = new Command(() =>
                    {
                        if (!IsReadOnly && IsEnabled)
                            Value = score;
                    })
                });
            }
        }
    }

    public class RatingSettings : Element
    {
        public static readonly BindableProperty RatedFillProperty =
            BindableProperty.Create(nameof(RatedFill), typeof(Brush), typeof(RatingSettings), null);

        public static readonly BindableProperty RatedStrokeProperty =
            BindableProperty.Create(nameof(RatedStroke), typeof(Brush), typeof(RatingSettings), null);

        public static readonly BindableProperty RatedStrokeThicknessProperty =
            BindableProperty.Create(nameof(RatedStrokeThickness), typeof(double), typeof(RatingSettings), 1d);

        public static readonly BindableProperty UnratedFillProperty =
            BindableProperty.Create(nameof(UnratedFill), typeof(Brush), typeof(RatingSettings), null);

        public static readonly BindableProperty UnratedStrokeProperty =
            BindableProperty.Create(nameof(UnratedStroke), typeof(Brush), typeof(RatingSettings), null);

        public static readonly BindableProperty UnratedStrokeThicknessProperty =
            BindableProperty.Create(nameof(UnratedStrokeThickness), typeof(double), typeof(RatingSettings), 1d);

        public Brush RatedFill { get => (Brush)GetValue(RatedFillProperty); set => SetValue(RatedFillProperty, value); }
        public Brush RatedStroke { get => (Brush)GetValue(RatedStrokeProperty); set => SetValue(RatedStrokeProperty, value); }
        public double RatedStrokeThickness { get => (double)GetValue(RatedStrokeThicknessProperty); set => SetValue(RatedStrokeThicknessProperty, value); }
        public Brush UnratedFill { get => (Brush)GetValue(UnratedFillProperty); set => SetValue(UnratedFillProperty, value); }
        public Brush UnratedStroke { get => (Brush)GetValue(UnratedStrokeProperty); set => SetValue(UnratedStrokeProperty, value); }
        public double UnratedStrokeThickness { get => (double)GetValue(UnratedStrokeThicknessProperty); set => SetValue(UnratedStrokeThicknessProperty, value); }
    }
}
