/*
 * Code-behind for the previous-order detail page, which binds the page to a
 * PrevOrderDetailViewModel taken from the app-wide "Locator" resource when one is registered.
 */
using CLUBAPP.Classes;
using CLUBAPP.Model;
using CLUBAPP.Repository;
using CLUBAPP.Services;
using CLUBAPP.Views.Home;
using CLUBAPP.Controls;
using Syncfusion.Maui.ListView;
using CLUBAPP.ViewModels.Booking;
using Syncfusion.Maui.Buttons;

namespace CLUBAPP.Views.FoodOrder;

public partial class PrevOrderDetailView : ContentPage
{
    PrevOrderDetailViewModel viewModel;
    
    public PrevOrderDetailView()
    {      
        InitializeComponent();
        // Falls back to a fresh view model when no Locator resource exists, so the page still gets
        // a binding context.
        viewModel = Application.Current!.Resources["Locator"] is Locator locator? (PrevOrderDetailViewModel)locator.GetViewModel("PrevOrderDetailViewModel") : new PrevOrderDetailViewModel();
        BindingContext = viewModel;
    }
    
    void SettingColor()
    {
        // The "as" cast yields null when the resource is not a Color.
        orderDetail.BackgroundColor = this.Resources[Constants.Gray100] as Color;
    }
}
