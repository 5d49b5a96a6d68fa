/*
 * Lists club facilities from a SportsFacilityViewModel and loads them the first time the page
 * appears. Selecting a facility opens its detail page when the device is connected, and shows an
 * alert otherwise.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.HomeViews;

public partial class SportsFacilityList : ContentPage
{
    
    SportsFacilityViewModel vm;
    /// <summary>
    /// Caches the BindingContext cast on first use. This is null if the context is not a
    /// SportsFacilityViewModel.
    /// </summary>
    SportsFacilityViewModel ViewModel => vm ?? (vm = BindingContext as SportsFacilityViewModel);

    public SportsFacilityList()
    {
        InitializeComponent();
        BindingContext = new SportsFacilityViewModel();

        this.ListViewFacility.ItemTapped += (sender, e) =>
        {
            ListViewFacility.SelectedItem = null;
        };
        
        this.ListViewFacility.ItemSelected += async (sender, e) =>
        {   
            // Clearing SelectedItem to null raises ItemSelected again, and this guard ignores that
            // event.
            if( !(ListViewFacility.SelectedItem is ClubFacility item) )
                return;

            if(Settings.Current.IsConnected)
            {
                ClubFacilityDetail Detailpage = new ClubFacilityDetail(item.ID, true);
                await NavigationService.PushAsync(this.Navigation, Detailpage, true);
                // Clearing the selection after navigating lets the same facility be selected again
                // later.
                ListViewFacility.SelectedItem = null;
            }
            else
                await DisplayAlert("Alert", "Internet connection is not available!", "OK");
        };
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Loads only when the list is empty, so returning from a detail page does not reload it.
        if (ViewModel.FacilityList.Count == 0)
        {
            ViewModel.LoadEventsCommand.Execute(false);
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    protected override bool OnBackButtonPressed()
    {
        Shell.Current.Navigation.PopAsync();
        // Returning true marks the back press as handled after popping through Shell.
        return true;
    }
}
