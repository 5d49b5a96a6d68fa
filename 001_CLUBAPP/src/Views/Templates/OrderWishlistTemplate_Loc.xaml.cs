/*
 * Grid-based template with compiled XAML that exposes a bindable ParentBindingContext, letting its
 * markup bind to an object supplied from outside its own binding context.
 */
using Microsoft.Maui;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace CLUBAPP.Views.Templates
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class OrderWishlistTemplate_Loc : Grid
    {
        /// <summary>
        /// No default value is given, so the property reads null until a binding or setter assigns
        /// it.
        /// </summary>
        public static BindableProperty ParentBindingContextProperty =
            BindableProperty.Create(nameof(ParentBindingContext),
                typeof(object),
                typeof(OrderWishlistTemplate_Loc));

        public object ParentBindingContext
        {
            get => GetValue(ParentBindingContextProperty);
            set => SetValue(ParentBindingContextProperty, value);
        }

        public OrderWishlistTemplate_Loc()
        {
            // Builds the children declared in the XAML.
            InitializeComponent();
        }

        private void OrderQty_ValueChanged(object sender, Syncfusion.Maui.Inputs.NumericEntryValueChangedEventArgs e)
        {
        }

        private void Quantity_SelectionChanged(object sender, Syncfusion.Maui.Inputs.SelectionChangedEventArgs e)
        {
        }
    }
}
