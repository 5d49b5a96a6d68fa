using CLUBAPP.API;
using CLUBAPP.Models;
using System;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Controls;
using System.Security.Cryptography;
using Syncfusion.Maui.Core.Carousel;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Storage;
using CLUBAPP.Controls;

namespace CLUBAPP.Views.HomeViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ApiNotifications : ContentPage
{
    public ApiNotifications()
    {
        InitializeComponent();
    }

    /// <summary>
    /// Both pickers share this handler. As async void, an escaping exception would crash the app,
    /// so all failures are handled here.
    /// </summary>
    public async void OnDateSelected(object sender, DateChangedEventArgs e)
    {

        // Only the calendar day is passed on.
        DateTime date = e.NewDate.Date;

        try
        {
            await (BindingContext as ViewModels.EventsViewModel).LoadData(date);
        }
        catch (Exception ex)
        {
            // Only this exact message sends the member to the login page; any other failure,
            // including a changed wording, falls through to the alert.
            if (ex.Message == "Entry not found in the OTP table.")
            {
                await Navigation.PushModalAsync(new Login());
            }
            else
            {
                await Shell.Current.DisplayAlert("Alert", ex.Message, "OK");
            }
        }
    }

    public async void OpenStartDate_Dialog(object sender, EventArgs e)
    {
        // Focusing the picker opens its date dialog.
        startDatePicker.Focus();
    }

    public async void OpenEndDate_Dialog(object sender, EventArgs e)
    {
        endDatePicker.Focus();
    }
}
