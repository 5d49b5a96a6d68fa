using CLUBAPP.ViewModels.FoodOrder;

namespace CLUBAPP.Views.FoodOrder;

/// <summary>
/// Form for a new delivery address; the view model saves it and closes the page.
/// </summary>
public partial class DeliveryAddressAdd : ContentPage
{
    public DeliveryAddressAdd()
    {
        InitializeComponent();
        BindingContext = new DeliveryAddressAddViewModel();
        NavigationPage.SetHasNavigationBar(this, false);
    }
}
