using System;
using Microsoft.Maui.Controls;
using CLUBAPP.Models.OldTableBooking;
using CLUBAPP.ViewModels.OldTableBooking;

namespace CLUBAPP.Views.OldTableBooking
{
	/// <summary>
	/// The member's table bookings of the old flow; tapping one asks for a reason and cancels it.
	/// </summary>
	public partial class TableBookingHistory : ContentPage
	{
		private TableBookingHistoryViewModel vm;
		private TableBookingHistoryViewModel ViewModel => vm ??= BindingContext as TableBookingHistoryViewModel;

		public TableBookingHistory()
		{
			InitializeComponent();
			BindingContext = new TableBookingHistoryViewModel();
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			ViewModel.LoadEventsCommand.Execute(false);
		}

		private void Booking_Tapped(object sender, ItemTappedEventArgs e)
		{
			// The tapped booking becomes the one the cancel command acts on.
			if (e.Item is TableBookingDetail booking)
			{
				ViewModel.BookingDet = booking;
				ViewModel.Reason = string.Empty;
				ViewModel.ListDisplay = false;
				ViewModel.ReasonDisplay = true;
			}
		}

		private async void CancelBooking_Clicked(object sender, EventArgs e)
		{
			await ViewModel.ExecuteCancelBookingAsync();
			// CancellationFlag is true only after this attempt cancelled the booking; the list then
			// shows its new status.
			if (ViewModel.CancellationFlag)
				ViewModel.LoadEventsCommand.Execute(true);
		}

		private void CancelBack_Clicked(object sender, EventArgs e)
		{
			ViewModel.ReasonDisplay = false;
			ViewModel.ListDisplay = true;
		}
	}
}
