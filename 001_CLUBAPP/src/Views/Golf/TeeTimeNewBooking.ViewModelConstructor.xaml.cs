/*
 * Builds the tee time booking page from its compiled XAML, binds it to the view model passed in by
 * the caller, and sets the page's TextColor resource to black.
 */
using CLUBAPP.Views.Core;
using CLUBAPP.ViewModels.Golf;
using Syncfusion.Maui.Calendar;
using Microsoft.Extensions.DependencyInjection; // Для GetService
using Microsoft.Maui.Controls.Xaml;
using Globals = CLUBAPP.API.Globals;
using Settings = CLUBAPP.API.Settings;

namespace CLUBAPP.Views.Golf;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TeeTimeNewBooking : ContentPage
{
    public TeeTimeNewBooking(TeeTimeNewBookingViewModel viewModel)
    {
        InitializeComponent();
        BindingContext = viewModel;
        
        // This runs after InitializeComponent, so it replaces any TextColor the XAML defined for
        // this page.
        Resources["TextColor"] = Colors.Black;
    }
}
