/*
 * Shows a chosen room booking for cancellation: the constructor wraps it in a cancellation view
 * model used as BindingContext, appearing loads the cancel verification, and the button runs the
 * cancel command.
 */
namespace CLUBAPP.Views.RoomBooking;

using CLUBAPP.Extensions;
using CLUBAPP.ViewModels.RoomBooking;
using CLUBAPP.Models;
using CLUBAPP.Pages;

public partial class RoomBooking_Cancellation : ContentPage
{
    RoomBookingCancellationViewModel vm;
    /// <summary>
    /// Cached on first use, so it depends on the constructor having already set BindingContext to
    /// this view model type.
    /// </summary>
    private RoomBookingCancellationViewModel ViewModel => vm ??= BindingContext as RoomBookingCancellationViewModel;

    public RoomBooking_Cancellation(RoomBookingHistory selectedRoomBooking)
    {
        InitializeComponent();

        BindingContext = new RoomBookingCancellationViewModel(selectedRoomBooking);
    }

    protected override bool OnBackButtonPressed()
    {
        // Pops this page itself and returns true so the default back handling does not run as
        // well.
        Shell.Current.Navigation.PopAsync();
        return true;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        ViewModel.LoadCancelVerificationCommand.Execute(false);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    private void ButCancelBooking_Clicked(object sender, EventArgs e)
    {
        // Execute the cancel booking command from the ViewModel
        ViewModel.CancelBookingCommand.Execute(false);
    }

    private async void ViewFullImage(object sender, TappedEventArgs e)
    {
        try
        {
            Image im = (Image)sender;
            // The booking is read from the first gesture recognizer's parameter; any cast or
            // indexing exception ends in the empty catch.
            RoomBookingHistory b = ((TapGestureRecognizer)im.GestureRecognizers[0]).CommandParameter as RoomBookingHistory;
            if (b != null && b.RoomImage != null)
            {
                ImageSource isrc = b.RoomImage;
                string roomType = b.RoomTypeDesc;

                await Application.Current.MainPage.Navigation.PushModalAsyncSingle(new ImageScreenNew(isrc, roomType), false);
            }
        }
        catch { }
    }
}
