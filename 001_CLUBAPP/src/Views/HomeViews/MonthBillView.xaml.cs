/*
 * Shows a list of billing months; selecting one while connected asks the view model for that
 * month's bill URL, otherwise it shows an alert.
 */
using CLUBAPP.Cells;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.HomeViews;

public partial class MonthBillView : ContentPage
{
	MonthBillViewModel vm;
	/// <summary>
	/// Casts BindingContext on first use and caches it.
	/// </summary>
	MonthBillViewModel ViewModel => vm ?? (vm = BindingContext as MonthBillViewModel);
	public MonthBillView()
	{
		InitializeComponent();
		BindingContext = new MonthBillViewModel();

        ListViewMonthList.ItemTapped += (sender, e) =>
        {
            // Clearing the selection lets the same month be picked again, and the type check below
            // ignores the resulting null selection.
            ListViewMonthList.SelectedItem = null;
        };
        ListViewMonthList.ItemSelected += async (sender, e) =>
        {
            if (!(ListViewMonthList.SelectedItem is BillViewMonth item)) return;

            if (Settings.Current.IsConnected)
            {
                ViewModel.GetBillUrlAsync(item.MonthName);
            }
            else
            {
                await DisplayAlert("Alert", "Internet connection is not available!", "OK");
            }
        };
    }

    protected override bool OnBackButtonPressed()
    {
        Shell.Current.Navigation.PopAsync();
        // Returning true marks the back press as handled after popping.
        return true;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Loads only when the list is empty, so returning to the page keeps the list.
        if (ViewModel.MonthList.Count == 0)
            ViewModel.LoadEventsCommand.Execute(false);
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
