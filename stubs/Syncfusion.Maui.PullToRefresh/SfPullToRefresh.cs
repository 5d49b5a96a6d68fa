// Stands in for Syncfusion.Maui.PullToRefresh.SfPullToRefresh (pull down to reload a view).
// A ContentView showing PullableContent. There is no finger to pull here, so the look settings are
// only kept.
namespace Syncfusion.Maui.PullToRefresh
{
    public enum PullToRefreshTransitionType { SlideOnTop, Push }

    public class SfPullToRefresh : ContentView
    {
        public static readonly BindableProperty PullableContentProperty =
            BindableProperty.Create(nameof(PullableContent), typeof(View), typeof(SfPullToRefresh), null,
                propertyChanged: (b, o, n) => ((SfPullToRefresh)b).Content = (View)n);

        public static readonly BindableProperty IsRefreshingProperty =
            BindableProperty.Create(nameof(IsRefreshing), typeof(bool), typeof(SfPullToRefresh), false, BindingMode.TwoWay);

        public static readonly BindableProperty ProgressColorProperty =
            BindableProperty.Create(nameof(ProgressColor), typeof(Color), typeof(SfPullToRefresh), null);

        public static readonly BindableProperty ProgressBackgroundProperty =
            BindableProperty.Create(nameof(ProgressBackground), typeof(Brush), typeof(SfPullToRefresh), null);

        public View PullableContent { get => (View)GetValue(PullableContentProperty); set => SetValue(PullableContentProperty, value); }
        public bool IsRefreshing { get => (bool)GetValue(IsRefreshingProperty); set => SetValue(IsRefreshingProperty, value); }
        public Color ProgressColor { get => (Color)GetValue(ProgressColorProperty); set => SetValue(ProgressColorProperty, value); }
        public Brush ProgressBackground { get => (Brush)GetValue(ProgressBackgroundProperty); set => SetValue(ProgressBackgroundProperty, value); }
        /// <summary>
        /// These are plain properties in this stub, so bindings and styles can't set them, unlike
        /// Syncfusion's control, where they are bindable properties.
        /// </summary>
        public double PullingThreshold { get; set; }
        public double ProgressThickness { get; set; }
        public double RefreshViewWidth { get; set; }
        public double RefreshViewHeight { get; set; }
        public PullToRefreshTransitionType TransitionMode { get; set; }
    }
}
