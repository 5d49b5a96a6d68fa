// Stands in for Syncfusion.Maui.Buttons.SfButton. A MAUI Button (through Syncfusion.Maui.Core.ButtonBase):
// tapping raises Clicked and runs Command with CommandParameter; ImageSource is the Button's own.
// CornerRadius here is a Microsoft.Maui.CornerRadius, as the app writes it. A Label given as Content
// (a child in XAML) becomes the button's text.
using Syncfusion.Maui.Core;

namespace Syncfusion.Maui.Buttons
{
    [ContentProperty(nameof(Content))]
    public class SfButton : ButtonBase
    {
        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(SfButton), null,
                propertyChanged: (b, o, n) => ((SfButton)b).OnContentChanged((View)o, (View)n));

        public static readonly new BindableProperty CornerRadiusProperty =
            BindableProperty.Create(nameof(CornerRadius), typeof(CornerRadius), typeof(SfButton), default(CornerRadius));

        public static readonly BindableProperty ShowIconProperty =
            BindableProperty.Create(nameof(ShowIcon), typeof(bool), typeof(SfButton), false);

        public static readonly BindableProperty ImageSizeProperty =
            BindableProperty.Create(nameof(ImageSize), typeof(double), typeof(SfButton), 18d);

        public static readonly BindableProperty ImageAlignmentProperty =
            BindableProperty.Create(nameof(ImageAlignment), typeof(Alignment), typeof(SfButton), Alignment.Start);

        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public new CornerRadius CornerRadius { get => (CornerRadius)GetValue(CornerRadiusProperty); set => SetValue(CornerRadiusProperty, value); }
        public bool ShowIcon { get => (bool)GetValue(ShowIconProperty); set => SetValue(ShowIconProperty, value); }
        public double ImageSize { get => (double)GetValue(ImageSizeProperty); set => SetValue(ImageSizeProperty, value); }
        public Alignment ImageAlignment { get => (Alignment)GetValue(ImageAlignmentProperty); set => SetValue(ImageAlignmentProperty, value); }

        void OnContentChanged(View oldView, View newView)
        {
            if (oldView != null)
                RemoveLogicalChild(oldView);
            if (newView != null)
                AddLogicalChild(newView);
            if (newView is Label label)
                SetBinding(TextProperty, new Binding(nameof(Label.Text), source: label));
        }
    }
}
