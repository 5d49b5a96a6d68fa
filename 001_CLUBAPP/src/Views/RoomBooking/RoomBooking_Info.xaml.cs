/*
 * Displays the details of one room booking. The constructor wraps the passed booking in a view
 * model. Tapping the room image opens it full screen in a modal, and the cancel button opens a
 * cancellation page for the same booking.
 */
using CLUBAPP.Converters;
using CLUBAPP.Extensions;
using CLUBAPP.Pages;
using CLUBAPP.ViewModels.RoomBooking;

namespace CLUBAPP.Views.RoomBooking;

public partial class RoomBooking_Info : ContentPage
{
    private RoomBookingInfoViewModel vm;
    /// <summary>
    /// Caches the BindingContext cast on first use. If the context is not this view model type, it
    /// returns null and tries the cast again on the next access.
    /// </summary>
    private RoomBookingInfoViewModel ViewModel => vm ?? (vm = BindingContext as RoomBookingInfoViewModel);

    public RoomBooking_Info(Models.RoomBookingHistory selectedRoomBooking)
    {
        InitializeComponent();
        BindingContext = new RoomBookingInfoViewModel(selectedRoomBooking);
    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true stops the platform's default back handling, so only this pop runs.
        Shell.Current.Navigation.PopAsync();
        return true;
    }
    async void ViewFullImage(System.Object sender, TappedEventArgs e)
    {
        try
        {
            // The booking is read from the first gesture recognizer's CommandParameter. A missing
            // recognizer or wrong type throws, and the catch below ignores it.
            var roomImage = ((sender as Image).GestureRecognizers.First() as TapGestureRecognizer).CommandParameter as Models.RoomBookingHistory;
            if (roomImage != null && roomImage.RoomImage != null)
            {
                ImageSource imageSource= roomImage.RoomImage;
                var roomDesc = roomImage.RoomTypeDesc;
                await Application.Current.MainPage.Navigation.PushModalAsyncSingle(new ImageScreenNew(imageSource, roomDesc), false);
            }
        }
        catch (Exception) { }
    }

    private async void ButBackToHome_Clicked(object sender, EventArgs e)
    {
        await Navigation.PopAsync();
    }

    private async void CancelBooking_ClickedAsync(object sender, EventArgs e)
    {
        // Uses the booking held by the view model that the constructor set.
        await CLUBAPP.Helpers.NavigationService.PushAsync(this.Navigation, new RoomBooking_Cancellation(ViewModel.SelectedRoomBooking), true);
    }
}
