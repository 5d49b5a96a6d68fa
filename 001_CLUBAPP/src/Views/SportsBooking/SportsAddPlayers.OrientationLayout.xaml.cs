/*
 * Resizes the page's search entry whenever the device display's orientation changes: the
 * constructor keeps the page-size service and subscribes to the static display-info event, and
 * that handler passes the new orientation to the sizing method unless the service says to skip it.
 */
using CLUBAPP.Models;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using CLUBAPP.Interfaces;
using CLUBAPP.Interfaces.SportsBooking;
using CLUBAPP.Helper.Extensions;
using Newtonsoft.Json;
using GALRETIA;
using CLUBAPP.Models.SportsBooking;
using CLUBAPP.Models.Profile;
using CommunityToolkit.Maui.Views;
using CLUBAPP.Helper.LocalData;

namespace CLUBAPP.Views.SportsBooking;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SportsAddPlayers : ContentPage
{
    public SportsAddPlayers(IPageSizeService pageSizeService)
    {
        InitializeComponent();
        _pageSizeService = pageSizeService;
        // Subscribe to the event to detect device rotation
        DeviceDisplay.MainDisplayInfoChanged += BookingPage_MainDisplayInfoChanged;
    }
    private void BookingPage_MainDisplayInfoChanged(object sender, DisplayInfoChangedEventArgs e)
    {
        // Returns early only when the flag is true; a null service or a false flag lets the resize
        // run.
        if (_pageSizeService?.IsChangeOrientationEligible == true)
            return;

        // Update the layout based on the new orientation
        UpdateLayoutBasedOnOrientation(e.DisplayInfo.Orientation);
    }
    private void UpdateLayoutBasedOnOrientation(DisplayOrientation orientation)
    {
        // Any orientation other than Portrait, including Unknown, takes the landscape sizes below.
        if (orientation == DisplayOrientation.Portrait)
        {
            // Portrait Mode Styles
            SearchEntry.WidthRequest = 490;
            SearchEntry.HeightRequest = 60;
        }
        else
        {
            // Landscape Mode Styles
            SearchEntry.WidthRequest = 390;
            SearchEntry.HeightRequest = 50;
        }
    }
}
