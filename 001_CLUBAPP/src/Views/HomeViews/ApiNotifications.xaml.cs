using CLUBAPP.Models;
using System;
using Microsoft.Maui.Dispatching;
using Microsoft.Maui.Controls;
using System.Security.Cryptography;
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

    ViewModels.ApiNotificationsViewModel ViewModel => BindingContext as ViewModels.ApiNotificationsViewModel;

    protected override void OnAppearing()
    {
        base.OnAppearing();
        if (ViewModel.Notifications.Count == 0)
        {
            ViewModel.LoadNotificationCommand.Execute(false);
        }
    }

    /// <summary>
    /// Both pickers share this handler: the loaded notifications are filtered to the new range.
    /// </summary>
    public void OnDateSelected(object sender, DateChangedEventArgs e)
    {
        ViewModel.FilterNotificationCommand.Execute(false);
    }

    /// <summary>
    /// Accept, Cancel or View on a food-order notification: the action gets the notification's
    /// AutoId and the button's name.
    /// </summary>
    void Action_Clicked(object sender, EventArgs e)
    {
        var button = (Button)sender;
        if (button.BindingContext is AppNotificationModel notification)
        {
            ViewModel.ActionCommand.Execute(new KeyDescDetails { DataKey = notification.AutoId.ToString(), DataDet = button.Text });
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
