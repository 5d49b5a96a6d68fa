/*
 * A Grid template whose compiled XAML layout is built on construction, exposing three untyped
 * bindable properties that a host can set or bind.
 */
namespace CLUBAPP.Views.Templates
{
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Controls.Xaml;

    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class CartItemListTemplate : Grid
    {
        /// <summary>
        /// Null default and one-way mode: a binding pushes source values in, but values set here
        /// never flow back to the source.
        /// </summary>
        public static BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(CartItemListTemplate), null, BindingMode.OneWay);

        public static BindableProperty ParentElementProperty =
            BindableProperty.Create(nameof(ParentElement), typeof(object), typeof(CartItemListTemplate), null, BindingMode.OneWay);

        public static BindableProperty ChildElementProperty =
            BindableProperty.Create(nameof(ChildElement), typeof(object), typeof(CartItemListTemplate), null, BindingMode.OneWay);

        public CartItemListTemplate()
        {
            // Builds the elements declared in the paired XAML file.
            InitializeComponent();
        }

        public object ParentBindingContext
        {
            // Forwards to the bindable store, so bound and directly set values share one slot;
            // returns null until assigned.
            get { return GetValue(ParentBindingContextProperty); }
            set { SetValue(ParentBindingContextProperty, value); }
        }

        public object ParentElement
        {
            get { return GetValue(ParentElementProperty); }
            set { SetValue(ParentElementProperty, value); }
        }

        public object ChildElement
        {
            get { return GetValue(ChildElementProperty); }
            set { SetValue(ChildElementProperty, value); }
        }
    }
}
