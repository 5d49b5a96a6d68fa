// Stands in for Syncfusion.Maui.Expander.SfExpander (a header that shows or hides its content).
// A vertical stack of Header and Content; Content is visible while IsExpanded, and tapping the
// header toggles IsExpanded.
namespace Syncfusion.Maui.Expander
{
    public enum ExpanderIconPosition { Start, End, None }

    public class SfExpander : VerticalStackLayout
    {
        public static readonly BindableProperty HeaderProperty =
            BindableProperty.Create(nameof(Header), typeof(View), typeof(SfExpander), null,
                propertyChanged: (b, o, n) => ((SfExpander)b).Arrange());

        public static readonly BindableProperty ContentProperty =
            BindableProperty.Create(nameof(Content), typeof(View), typeof(SfExpander), null,
                propertyChanged: (b, o, n) => ((SfExpander)b).Arrange());

        public static readonly BindableProperty IsExpandedProperty =
            BindableProperty.Create(nameof(IsExpanded), typeof(bool), typeof(SfExpander), false, BindingMode.TwoWay,
                propertyChanged: (b, o, n) => ((SfExpander)b).ShowContent());

        /// <summary>
        /// HeaderIconPosition, HeaderIconColor and HeaderBackground are only stored in this stub.
        /// Nothing reads them, so no expand icon is drawn and the header keeps its own background,
        /// unlike Syncfusion's SfExpander, which draws its header icon and background from them.
        /// </summary>
        public static readonly BindableProperty HeaderIconPositionProperty =
            BindableProperty.Create(nameof(HeaderIconPosition), typeof(ExpanderIconPosition), typeof(SfExpander), ExpanderIconPosition.End);

        public static readonly BindableProperty HeaderIconColorProperty =
            BindableProperty.Create(nameof(HeaderIconColor), typeof(Color), typeof(SfExpander), null);

        public static readonly BindableProperty HeaderBackgroundProperty =
            BindableProperty.Create(nameof(HeaderBackground), typeof(Brush), typeof(SfExpander), null);

        readonly TapGestureRecognizer headerTap;

        public SfExpander()
        {
            headerTap = new TapGestureRecognizer { Command = new Command(() => IsExpanded = !IsExpanded) };
        }

        public View Header { get => (View)GetValue(HeaderProperty); set => SetValue(HeaderProperty, value); }
        public View Content { get => (View)GetValue(ContentProperty); set => SetValue(ContentProperty, value); }
        public bool IsExpanded { get => (bool)GetValue(IsExpandedProperty); set => SetValue(IsExpandedProperty, value); }
        public ExpanderIconPosition HeaderIconPosition { get => (ExpanderIconPosition)GetValue(HeaderIconPositionProperty); set => SetValue(HeaderIconPositionProperty, value); }
        public Color HeaderIconColor { get => (Color)GetValue(HeaderIconColorProperty); set => SetValue(HeaderIconColorProperty, value); }
        public Brush HeaderBackground { get => (Brush)GetValue(HeaderBackgroundProperty); set => SetValue(HeaderBackgroundProperty, value); }

        void Arrange()
        {
            Children.Clear();
            if (Header != null)
            {
                Header.GestureRecognizers.Remove(headerTap);
                Header.GestureRecognizers.Add(headerTap);
                Children.Add(Header);
            }
            if (Content != null)
                Children.Add(Content);
            ShowContent();
        }

        void ShowContent()
        {
            if (Content != null)
                Content.IsVisible = IsExpanded;
        }
    }
}
