/*
 * Shows a list of club facilities backed by a view model the page creates itself, loading items
 * the first time the page appears while the list is empty. Selecting an item opens its detail page
 * when a connection is available, otherwise an alert is shown, and the selection is cleared.
 */
using CLUBAPP.Cells;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.ViewModels;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.ListView;

namespace CLUBAPP.Views.HomeViews;

public partial class ClubFacilityList : ContentPage
{
    ClubFacilityViewModel vm;
    /// <summary>
    /// Caches the BindingContext cast on first use; it stays null if the context is not a
    /// ClubFacilityViewModel.
    /// </summary>
    ClubFacilityViewModel ViewModel => vm ?? (vm = BindingContext as ClubFacilityViewModel);

    public ClubFacilityList()
    {
        InitializeComponent();

        this.BindingContext = new ClubFacilityViewModel();

        ListViewFacility.ItemTapped += (sender, e) =>
        {
            // reset seleceted item
            ListViewFacility.SelectedItem = null;
        };

        ListViewFacility.ItemSelected += async (sender, e) =>
        {
            var selectedItem = ListViewFacility.SelectedItem as ClubFacility;
            // The resets elsewhere set SelectedItem to null, so a cleared selection is ignored
            // here.
            if (selectedItem == null) return;

            // internet connection check
            if (Settings.Current.IsConnected)
            {
                var detailPage = new ClubFacilityDetail(selectedItem.ID);

                // navigate to facility detail page
                await NavigationService.PushAsync(this.Navigation, detailPage, true);

                // reset seleceted item
                ListViewFacility.SelectedItem = null;
            }
            else await DisplayAlert("Alert", "Internet connection is not available!", "OK");
        };
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Loads only while empty, so returning from a detail page keeps the existing list.
        if (ViewModel.FacilityList.Count == 0) ViewModel.LoadEventsCommand.Execute(false);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    protected override bool OnBackButtonPressed()
    {
        Shell.Current.Navigation.PopAsync(); // This needed for the page to close from Android back button
        // Returning true marks the back press as handled.
        return true;
    }
}
