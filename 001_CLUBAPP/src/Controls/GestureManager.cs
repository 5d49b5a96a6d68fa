using Microsoft.Maui.Controls;

namespace CLUBAPP.Controls
{
    /// <summary>
    /// A grid that carries the pan offsets its binding context gives (PanGestureX / PanGestureY)
    /// and moves its content by them.
    /// </summary>
    public class GestureManager : Grid
    {
        public static readonly BindableProperty PanGestureXProperty = BindableProperty.Create(nameof(PanGestureX), typeof(double), typeof(GestureManager), 0d,
            propertyChanged: (b, o, n) => ((GestureManager)b).TranslationX = (double)n);

        public static readonly BindableProperty PanGestureYProperty = BindableProperty.Create(nameof(PanGestureY), typeof(double), typeof(GestureManager), 0d,
            propertyChanged: (b, o, n) => ((GestureManager)b).TranslationY = (double)n);

        public double PanGestureX
        {
            get => (double)GetValue(PanGestureXProperty);
            set => SetValue(PanGestureXProperty, value);
        }

        public double PanGestureY
        {
            get => (double)GetValue(PanGestureYProperty);
            set => SetValue(PanGestureYProperty, value);
        }
    }
}
