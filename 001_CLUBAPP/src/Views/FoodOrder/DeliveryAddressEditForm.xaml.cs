using CLUBAPP.Models.FoodOrder;
using CLUBAPP.ViewModels.FoodOrder;

namespace CLUBAPP.Views.FoodOrder;

/// <summary>
/// Form that edits a saved delivery address; the view model saves it and closes the page.
/// </summary>
public partial class DeliveryAddressEditForm : ContentPage
{
    public DeliveryAddressEditForm(DeliveryAddressModel address)
    {
        InitializeComponent();
        BindingContext = new DeliveryAddressEditViewModel(address);
        NavigationPage.SetHasNavigationBar(this, false);
    }
}
