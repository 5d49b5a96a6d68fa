/*
 * Builds the golf tee-time booking page around a TeeTimeBookingViewModel, then hands back-button
 * presses and club-type taps to it to decide navigation and the draw filter popup.
 */
using CLUBAPP.API.Library;
using CLUBAPP.API.Models;
using CLUBAPP.ViewModels;
using Microsoft.Maui.Controls.Xaml;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.Popup;

namespace CLUBAPP.Views.Golf;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TeeTimeNewBooking : ContentPage
{
	public TeeTimeNewBooking(int platformViewWidth,DateTime selectedDate, Boolean canEmergencyBook)
    {
		// Only the emergency path passes selectedDate; otherwise the date is not used.
		if (canEmergencyBook)
			teeTimeViewModel = new TeeTimeBookingViewModel(platformViewWidth, 4, selectedDate,true);
		else
			teeTimeViewModel = new TeeTimeBookingViewModel(platformViewWidth, 3);

        InitializeComponent();
        BindingContext = teeTimeViewModel;
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true cancels the default back navigation, and BackButtonHandled tells the view
        // model it did.
        if (teeTimeViewModel.CheckBookingTime())
        {
            teeTimeViewModel.BackButtonHandled = true;
            return true;
        }
        else
            return false;
    }
    async void OnClubTypeTapped(object sender, EventArgs e)
    {
        // LockDraw blocks the popup before any other check.
        if (teeTimeViewModel.LockDraw)
            return;

        if (teeTimeViewModel.CanShowDrawPopup())
        {
            drawFilterPopup.BindingContext = teeTimeViewModel;
            // Centers the selected filter option without animation before the popup opens.
            await drawFilterListView.ScrollTo(teeTimeViewModel.FilterOptionSelected, null, Microsoft.Maui.Controls.ScrollToPosition.Center, false);

            drawFilterPopup.IsOpen = true;
        }
    }
}
