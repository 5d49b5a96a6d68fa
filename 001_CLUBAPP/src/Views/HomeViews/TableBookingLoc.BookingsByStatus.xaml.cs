/*
 * Shows one location's table bookings filtered by status. Each status button passes a fixed status
 * string to getTableBookings, which fetches every booking for the location's name, keeps those
 * whose Status matches, and refills the collection bound to ItemView. API failures, empty replies
 * and exceptions open the errorNotificationLoc banner and are logged. The row buttons open
 * TablePopUpDetailsLoc for the booking bound to that row.
 */
using System.Collections.ObjectModel;
using System.Net.Http.Json;
using CLUBAPP.Models;
using Microsoft.Maui.Controls;
using System;
using CLUBAPP.Converters;
using CLUBAPP.Views._06TabBarForms;
using static CLUBAPP.Views.PopUps.TablePopUpDetailsLoc;
using CLUBAPP.PageModels.Global;
using CLUBAPP.Views.PopUps;

namespace CLUBAPP.Views.HomeViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TableBookingLoc : ContentPage
{
	/// <summary>
	/// Set once in the constructor; its LocationName is the key for every booking request.
	/// </summary>
	private Location location;

    /// <summary>
    /// One instance is reused across filter changes and cleared and refilled in place, so the list
    /// always shows only the latest filter.
    /// </summary>
    private ObservableCollection<TableBookingEventDetails> getTableBooking = new();

    public TableBookingLoc( Location locations)
	{
		InitializeComponent();
		location = locations;
		// Binding to the page itself lets XAML reach members such as GetTableBookingsCommand.
		BindingContext = this;
    }

    /// <summary>
    /// Runs as async void from the button handlers, so the catch block below is the only place its
    /// errors are handled.
    /// </summary>
    private async void getTableBookings(string filter)
    {
        var locationName = location.LocationName;
        try
        {
            if(string.IsNullOrEmpty(locationName))
                return;

            // The location name goes in the query as filter. The status filter is applied on the
            // client afterwards.
            var httpResult = await AppSettings.httpClient.GetAsync($"api/CrmMagnos/GetTableBookings?filter={locationName}");

            if (!httpResult.IsSuccessStatusCode)
            {
                errorNotificationLoc.Tone.ErrorBackground = Color.FromArgb("#C2CE45");
                errorNotificationLoc.Header = "Failure";
                errorNotificationLoc.Message = "API Call Failed";
                errorNotificationLoc.IsOpen = true;

                AppSettings.Logger.Error("Error retruning Table Bookings data");
                return;
            }

            var result = await httpResult.Content.ReadFromJsonAsync<IEnumerable<TableBookingEventDetails>>();

            if (result == null || !result.Any())
            {
                errorNotificationLoc.Tone.ErrorBackground = Color.FromArgb("#C2CE45");
                errorNotificationLoc.Header = "Failure";
                errorNotificationLoc.Message = "No data returned";
                errorNotificationLoc.IsOpen = true;

                AppSettings.Logger.Warn("No Table Bookings data retruened");
                return;
            }

            // Example: if the reply holds five bookings and two have Status "Pending", the Pending
            // button shows those two.
            if (filter == "Pending")
            {
                result = result.Where(x=> x.Status == "Pending").ToList();
            }
            else if (filter == "Approved")
            {
                result = result.Where(x => x.Status == "Approved").ToList();
            }
            else if (filter == "Arrived")
            {
                result = result.Where(x => x.Status == "Arrived").ToList();
            }
            else if (filter == "Done")
            {
                result = result.Where(x => x.Status == "Done").ToList();
            }
            else
			{
				AppSettings.Logger.Warn($"Error: 006 - No Table Bookings data retruened filter - {filter}");
				return;
			}

            getTableBooking.Clear();
			foreach (var table in result)
            {
                getTableBooking.Add(table);
            }

            // Reassigning the same collection each time makes ItemView show the refilled rows.
            ItemView.ItemsSource = getTableBooking;
        }
        catch (Exception ex)
        {
            errorNotificationLoc.Tone.ErrorBackground = Color.FromArgb("#C2CE45");
            errorNotificationLoc.Header = "Failure";
            errorNotificationLoc.Message = "Error Calling API/ Parsing data";
            errorNotificationLoc.IsOpen = true;

            AppSettings.Logger.Error(ex);
        }
        
    }

	private async void TableStatus_Clicked(object sender, EventArgs e)
	{
		// Both casts expect a Button inside an item template whose BindingContext is a
		// TableBookingEventDetails. Any other sender throws here.
		var button = (Button)sender;
		var data = (TableBookingEventDetails)button.BindingContext;

        await PopupNavigation.PushAsync(new TablePopUpDetailsLoc(data));
    }

	private async void BtnTableDetails_Clicked(object sender, EventArgs e)
	{
		var button = (Button)sender;
		var data = (TableBookingEventDetails)button.BindingContext;

		await PopupNavigation.PushAsync(new TablePopUpDetailsLoc(data));
    }

    public Command<string> GetTableBookingsCommand { get;}

    /// <summary>
    /// The four status handlers differ only in the status string they pass.
    /// </summary>
    private void btnPending_Clicked(object sender, EventArgs e)
    {
        getTableBookings("Pending");
    }

    private void btnApproved_Clicked(object sender, EventArgs e)
    {
        getTableBookings("Approved");
    }

    private void btnArrived_Clicked(object sender, EventArgs e)
    {
		getTableBookings("Arrived");
    }

    private void btnDone_Clicked(object sender, EventArgs e)
    {
        getTableBookings("Done");
    }
}
