/*
 * Code-behind for a bookings page that creates its own TableBookingViewModel as binding context
 * and forwards page events and button taps to that view model's commands. Each time the page
 * appears it asks the view model to load previous bookings, and tapping a booking's image opens
 * that booking's photo in a modal page.
 */
using CLUBAPP.Extensions;
using CLUBAPP.Models;
using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.HomeViews;

public partial class TableBookingLoc_History : ContentPage
{
    private TableBookingViewModel? vm;
    /// <summary>
    /// Caches the first cast of BindingContext, so replacing BindingContext later would not change
    /// which view model this returns.
    /// </summary>
    private TableBookingViewModel ViewModel => vm ??= BindingContext as TableBookingViewModel;

    public TableBookingLoc_History()
    {
        InitializeComponent();
        BindingContext = new TableBookingViewModel();
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true stops the default back handling, so the page is popped only once.
        Shell.Current.Navigation.PopAsync();
        return true;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Runs on every appearance, reloading the list after returning from another page.
        ViewModel.LoadPreviousBookingsCommand.Execute(false);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    private void UpcomingBooking_Clicked(object sender, EventArgs e)
    {
        // Taps whose parameter is not a booking do nothing.
        if (((ImageButton)sender).CommandParameter is TableBookingDetailLocApp booking)
        {
            ViewModel.CancelBookingCommand.Execute(booking);
        }
    }

    async void ViewFullImage(System.Object sender, Microsoft.Maui.Controls.TappedEventArgs e)
    {
        try
        {
            var image = sender as Image;
            // Only the image's first gesture recognizer is checked for the booking.
            var gesture = image?.GestureRecognizers.FirstOrDefault() as TapGestureRecognizer;
            if (gesture?.CommandParameter is TableBookingDetailLocApp item && item.RestImage != null)
            {
                var photoSource = item.RestPhoto;
                var photoName = item.RestName;
                await NavigationExtensions.PushModalAsyncSingle(Application.Current.MainPage.Navigation, new CLUBAPP.Pages.ImageScreenNew(photoSource, photoName), false);
            }
        }
        catch {}
    }

    private async void CompletedBooking_Clicked(object sender, System.EventArgs e)
    {
        
    }
}
