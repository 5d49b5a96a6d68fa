namespace CLUBAPP.Views.Templates;

[Microsoft.Maui.Controls.Internals.PreserveAttribute(AllMembers = true)]
[Microsoft.Maui.Controls.Xaml.XamlFilePathAttribute("Views\\Templates\\PrevOrderListTemplate.xaml")]
[Microsoft.Maui.Controls.Xaml.XamlCompilationAttribute(Microsoft.Maui.Controls.Xaml.XamlCompilationOptions.Compile)]
public partial class PrevOrderListTemplate : Microsoft.Maui.Controls.Grid
{
    /// <summary>
    /// Backed by bindable properties, not fields, so the list's XAML can bind these and later
    /// binding updates reach each item.
    /// </summary>
    public object ParentBindingContext
    {
        get => (object)GetValue(ParentBindingContextProperty);
        set => SetValue(ParentBindingContextProperty, value);
    }

    public object ParentElement
    {
        get => (object)GetValue(ParentElementProperty);
        set => SetValue(ParentElementProperty, value);
    }

    public object ChildElement
    {
        get => (object)GetValue(ChildElementProperty);
        set => SetValue(ChildElementProperty, value);
    }

    public PrevOrderListTemplate()
    {
        // Loads the XAML children; named elements are null before this.
        InitializeComponent();
    }
}
