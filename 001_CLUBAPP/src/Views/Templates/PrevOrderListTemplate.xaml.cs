/*
 * A Grid used as a list-item template that exposes three object-typed bindable properties, so a
 * parent list can pass its own binding context and related elements into each row. Its layout is
 * built from XAML when the constructor runs.
 */
namespace CLUBAPP.Views.Templates;

[Microsoft.Maui.Controls.Internals.PreserveAttribute(AllMembers = true)]
[Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class PrevOrderListTemplate : Microsoft.Maui.Controls.Grid
{
    /// <summary>
    /// Each property defaults to null and binds two-way by default, so a binding that names no mode
    /// also writes changes back to its source.
    /// </summary>
    public static BindableProperty ParentBindingContextProperty = BindableProperty.Create(nameof(ParentBindingContext), typeof(object), typeof(PrevOrderListTemplate), null, BindingMode.TwoWay);
    public static BindableProperty ParentElementProperty = BindableProperty.Create(nameof(ParentElement), typeof(object), typeof(PrevOrderListTemplate), null, BindingMode.TwoWay);
    public static BindableProperty ChildElementProperty = BindableProperty.Create(nameof(ChildElement), typeof(object), typeof(PrevOrderListTemplate), null, BindingMode.TwoWay);

    PrevOrderListTemplate prevOrderListTemplate;
    Syncfusion.Maui.Inputs.SfRating rating;
    CLUBAPP.Controls.BorderlessEditor TxtFeedBack;

    public object ParentBindingContext
    {
        // Values live in the bindable property store rather than a field, which lets bindings and
        // styles set them and raises change notifications.
        get => GetValue(ParentBindingContextProperty);
        set => SetValue(ParentBindingContextProperty, value);
    }

    public object ParentElement
    {
        get => GetValue(ParentElementProperty);
        set => SetValue(ParentElementProperty, value);
    }

    public object ChildElement
    {
        get => GetValue(ChildElementProperty);
        set => SetValue(ChildElementProperty, value);
    }

    public PrevOrderListTemplate()
    {
        // Builds the XAML-declared children; named elements are only usable after this call.
        InitializeComponent();
    }
}
