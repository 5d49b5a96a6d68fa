/*
 * Code-behind for a page with two event lists, upcoming and past, backed by an EventsViewModel it
 * creates itself. Choosing a row in either list checks the connection, asks the view model for
 * that event's details by ID and, if details come back, pushes an EventDetailsPage. Events are
 * loaded when the page appears and the view model's list is still empty.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.ViewModels;
using CommunityToolkit.Mvvm.Input;
using System;
using System.Net.NetworkInformation;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices.Sensors;
using Microsoft.Maui.Graphics;
using Microsoft.Maui;
using Syncfusion.Maui.TabView;
using Button = Microsoft.Maui.Controls.Button;
using Application = Microsoft.Maui.Controls.Application;
using Color = Microsoft.Maui.Graphics.Color;
using Image = Microsoft.Maui.Controls.Image;
using ItemTappedEventArgs = Microsoft.Maui.Controls.ItemTappedEventArgs;
using TabSelectionChangedEventArgs = Syncfusion.Maui.TabView.TabSelectionChangedEventArgs;


namespace CLUBAPP.Views.HomeViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class EventView : ContentPage
{

    private EventsViewModel vm;
    /// <summary>
    /// Caches the BindingContext cast on first read. It stays null if the context is not an
    /// EventsViewModel. The selection handlers read the field directly, so they depend on this
    /// property having been read first.
    /// </summary>
    private EventsViewModel ViewModel => vm ??= BindingContext as EventsViewModel;

    public EventView()
	{
		InitializeComponent();
        BindingContext = new EventsViewModel();

        ListViewUpcomingEvents.ItemTapped += (sender, e) =>
        {
            // Clearing the selection raises ItemSelected again with no item, which the null check
            // below ignores. It also lets the same row be chosen again.
            ListViewUpcomingEvents.SelectedItem = null;            
        };

        ListViewUpcomingEvents.ItemSelected += async (sender, e) =>
        {
            var obj = ListViewUpcomingEvents.SelectedItem as ClubEventList;
            if (obj == null)
                return;
            if (!Settings.Current.IsConnected)
            {
                await DisplayAlert("Alert", "Internet connection is not available!", "OK");
                return;
            }

            // A null result means no navigation, and the row stays selected.
            var m = await vm.GetEventDetailAsync(obj.ID);

            if (m != null)
            {

                var mDetails = new EventDetailsPage(m);

                await NavigationService.PushAsync(this.Navigation, mDetails, true);

                ListViewUpcomingEvents.SelectedItem = null;

            }
        };

        // The past-events list uses the same tap and select steps as the upcoming list.
        ListViewPastEvents.ItemTapped += (sender, e) =>
        {
            ListViewPastEvents.SelectedItem = null;
        };

        ListViewPastEvents.ItemSelected += async (sender, e) =>
        {
            var obj = ListViewPastEvents.SelectedItem as ClubEventList;
            if (obj == null)
                return;
            if (!Settings.Current.IsConnected)
            {
                await DisplayAlert("Alert", "Internet connection is not available!", "OK");
                return;
            }

            var m = await vm.GetEventDetailAsync(obj.ID);

            if (m != null)
            {

                var mDetails = new EventDetailsPage(m);

                await NavigationService.PushAsync(this.Navigation, mDetails, true);
                ListViewPastEvents.SelectedItem = null;

            }
        };

    }

    protected override bool OnBackButtonPressed()
    {
        // Returning true consumes the back press, so only this Shell pop runs.
        Shell.Current.Navigation.PopAsync();

        return true;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // The load runs only while the list is empty, so coming back from a detail page keeps the
        // events already loaded.
        if (ViewModel.AllEvents.Count == 0)
        {
            ViewModel.LoadEventsCommand.Execute(false);
        }       
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    private void ListView_ItemTapped(object sender, ItemTappedEventArgs e)
    {

    }

    private void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
    {

    }

    private void Handle_TabSelectionChanged(object sender, TabSelectionChangedEventArgs e)
    {
        var selectedIndex = e.NewIndex;
    }
}
