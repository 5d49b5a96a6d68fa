/*
 * Lists restaurants and, when internet access is available, opens a booking page for the selected
 * restaurant or a booking history page; otherwise it shows an alert. The list loads when the page
 * appears, but only while it is still empty.
 */
using System;
using Microsoft.Maui.Controls;
using CLUBAPP.Enums;
using CLUBAPP.Models;
using CLUBAPP.Models.OldTableBooking;
using CLUBAPP.ViewModels.OldTableBooking;
using NLog;

namespace CLUBAPP.Views.OldTableBooking
{
	public partial class TableRestaurants : ContentPage
	{
		private TableRestaurantsViewModel vm;
		/// <summary>
		/// Caches the BindingContext cast to the view model, which the constructor sets.
		/// </summary>
		private TableRestaurantsViewModel ViewModel => vm ??= BindingContext as TableRestaurantsViewModel;
		public TableRestaurants()
		{
			InitializeComponent();

			BindingContext = new TableRestaurantsViewModel();

			ListViewRestaurants.ItemTapped += (sender, e) =>
			{
				// Clearing the selection lets a retapped row be selected again; the null selection
				// this causes is ignored below.
				ListViewRestaurants.SelectedItem = null;
			};

			ListViewRestaurants.ItemSelected += async (sender, e) =>
			{
				var item = ListViewRestaurants.SelectedItem as RestaurantsApp;
				if (item == null)
					return;

				if (isConnection())
				{
					int mItemId = item.RestId;
					// Rows whose id is zero or negative open nothing.
					if (mItemId > 0)
					{
						int mRestId = item.RestId;
						string mRestName = item.RestName;
						int mDayAdvBook = item.DaysAdvBooking;
						var ret = new TableBooking(mRestId, mRestName, mDayAdvBook);
						await Navigation.PushAsync(ret);
						ListViewRestaurants.SelectedItem = null;
					}
				}
				else
				{
					await DisplayAlert("Alert", "Internet connection is not available!", "OK");
				}
			};
		}

		protected override void OnAppearing()
		{
			base.OnAppearing();
			if (ViewModel.RestaurantList.Count == 0)
			{
				ViewModel.LoadEventsCommand.Execute(false); 
			}
		}

		private async void ViewBookingList(object sender, EventArgs e)
		{
			// Any failure in navigation or the alert is swallowed by the empty catch.
			try
			{
				bool net = isConnection();
				if (net)
				{
					var ret = new TableBookingHistory();
					await Navigation.PushAsync(ret);
				}
				else
				{
					await DisplayAlert("Alert", "Internet connection is not available!", "OK");
				}

			}
			catch
			{

			}
		}

		protected override void OnDisappearing()
		{
			base.OnDisappearing();
		}

		public bool isConnection()
		{
			var current = Connectivity.Current.NetworkAccess;

			// Any access level other than full internet counts as offline.
			if (current != NetworkAccess.Internet)
			{
				return false;
			}
			return true;
		}
	}
}
