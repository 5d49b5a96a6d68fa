/*
 * Shows the user's room booking history, builds its own view model and asks it to reload previous
 * bookings each time the page appears. Tapping a booking's button opens an action sheet: upcoming
 * bookings offer details or cancellation, completed ones only details. Each choice pushes a page
 * built from the tapped booking. Tapping a room image opens it full screen.
 */
using CLUBAPP.Extensions;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Pages;
using CLUBAPP.ViewModels;
using System;
using System.Net;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Networking;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.TabView;

namespace CLUBAPP.Views.RoomBooking
{
    public partial class RoombookingHistory : ContentPage
    {
        private RoomBookingModelViewNw vm;
        /// <summary>
        /// Read once from BindingContext and cached, so a later BindingContext change is not seen;
        /// a context of another type gives null.
        /// </summary>
        private RoomBookingModelViewNw ViewModel => vm ??= BindingContext as RoomBookingModelViewNw;

        public RoombookingHistory()
        {
            InitializeComponent();
            BindingContext = new RoomBookingModelViewNw();
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Runs on every appearance, so the list reloads when returning from the details or
            // cancellation page.
            ViewModel.LoadPreviousBookingsCommand.Execute(false);
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        protected override bool OnBackButtonPressed()
        {
            // Returning true stops the default back handling from also popping a page.
            Shell.Current.Navigation.PopAsync();
            return true;
        }

        async void UpcomingBooking_Clicked(object sender, EventArgs e)
        {
            // Access the command parameter directly
            var data = ((ImageButton)sender).CommandParameter as RoomBookingHistory;
            if (data == null)
                return;

            string viewdetails = "View Details";
            string cancelbooking = "Cancel Booking";
            // The choice comes back as the button's label, so the labels must match the
            // comparisons below; "Close" or dismissing matches neither and does nothing.
            var answer = await DisplayActionSheet("", "Close", null, viewdetails, cancelbooking);

            if (answer == viewdetails)
            {
                await NavigationService.PushAsync(Navigation, new RoomBooking_Info(data), true);
            }
            else if (answer == cancelbooking)
            {
                await NavigationService.PushAsync(Navigation, new RoomBooking_Cancellation(data), true);
            }
        }

        async void CompletedBooking_Clicked(object sender, EventArgs e)
        {
            var data = ((ImageButton)sender).CommandParameter as RoomBookingHistory;
            if (data == null)
                return;

            string viewdetails = "View Details";
            var answer = await DisplayActionSheet("", "Close", null, viewdetails);

            if (answer == viewdetails)
            {
                await NavigationService.PushAsync(Navigation, new RoomBooking_Info(data), true);
            }
        }

        private async void ViewFullImage(object sender, TappedEventArgs e)
        {
            try
            {
                // The booking comes from the first gesture recognizer; any exception here is
                // caught and ignored.
                var gesture = ((Image)sender).GestureRecognizers[0] as TapGestureRecognizer;
                var rbhItem = gesture?.CommandParameter as RoomBookingHistory;

                if (rbhItem != null && rbhItem.RoomImage != null)
                {
                    ImageSource imgsrc = rbhItem.RoomImage;
                    string imgsrcdesc = rbhItem.RoomTypeDesc;
                    await Application.Current.MainPage.Navigation.PushModalAsyncSingle(
                        new ImageScreenNew(imgsrc, imgsrcdesc), false);
                }
            }
            catch { }
        }

        public bool isConnection()
        {
            // Limited or local-only access returns false.
            return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }
    }
}
