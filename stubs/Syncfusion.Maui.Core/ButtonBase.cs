// Stands in for Syncfusion.Maui.Core.ButtonBase, the base of the Syncfusion button (SfButton).
// A MAUI Button: Text, TextColor, Font*, Command, CommandParameter and Padding are the Button's own;
// Clicked is raised whenever the Button is clicked, as an EventHandler<EventArgs> as the app writes it;
// this adds the members the app sets that a Button lacks.
namespace Syncfusion.Maui.Core
{
    public class ButtonBase : Button
    {
        public static readonly BindableProperty StrokeProperty =
            BindableProperty.Create(nameof(Stroke), typeof(Brush), typeof(ButtonBase), null);

        public static readonly BindableProperty StrokeThicknessProperty =
            BindableProperty.Create(nameof(StrokeThickness), typeof(double), typeof(ButtonBase), 0d);

        public static readonly BindableProperty HorizontalTextAlignmentProperty =
            BindableProperty.Create(nameof(HorizontalTextAlignment), typeof(TextAlignment), typeof(ButtonBase), TextAlignment.Center);

        public static readonly BindableProperty VerticalTextAlignmentProperty =
            BindableProperty.Create(nameof(VerticalTextAlignment), typeof(TextAlignment), typeof(ButtonBase), TextAlignment.Center);

        public ButtonBase()
        {
            base.Clicked += (s, e) => Clicked?.Invoke(this, e);
        }

        public new event EventHandler<EventArgs> Clicked;

        public Brush Stroke
        {
            get => (Brush)GetValue(StrokeProperty);
            set => SetValue(StrokeProperty, value);
        }

        public double StrokeThickness
        {
            get => (double)GetValue(StrokeThicknessProperty);
            set => SetValue(StrokeThicknessProperty, value);
        }

        public TextAlignment HorizontalTextAlignment
        {
            get => (TextAlignment)GetValue(HorizontalTextAlignmentProperty);
            set => SetValue(HorizontalTextAlignmentProperty, value);
        }

        public TextAlignment VerticalTextAlignment
        {
            get => (TextAlignment)GetValue(VerticalTextAlignmentProperty);
            set => SetValue(VerticalTextAlignmentProperty, value);
        }
    }

    /// <summary>Where a button's icon sits beside its text.</summary>
    public enum Alignment
    {
        Start,
        Top,
        End,
        Bottom
    }
}
