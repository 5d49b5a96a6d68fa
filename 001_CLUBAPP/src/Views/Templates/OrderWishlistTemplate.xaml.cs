/*
 * Grid-based template whose layout comes from its XAML via InitializeComponent; it adds one
 * bindable object, ParentBindingContext, that can be set or bound apart from the BindingContext.
 */
namespace CLUBAPP.Views.Templates;

using CLUBAPP.Behaviours;
using Syncfusion.Maui.Inputs;

public partial class OrderWishlistTemplate : Grid
{
    /// <summary>
    /// Registered without a default value, so ParentBindingContext reads null until something sets
    /// or binds it.
    /// </summary>
    public static BindableProperty ParentBindingContextProperty =
        BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(OrderWishlistTemplate));

    public object ParentBindingContext
    {
        get => GetValue(ParentBindingContextProperty);
        set => SetValue(ParentBindingContextProperty, value);
    }
    
    public OrderWishlistTemplate()
    {
        InitializeComponent();
    }

    void OrderQty_ValueChanged(object sender, NumericEntryValueChangedEventArgs e)
    {
    }

    void Quantity_SelectionChanged(object sender, SelectionChangedEventArgs e)
    {
    }
}
