/*
 * Shows a list of push notifications from a new PushViewModel, loading them the first time the
 * page appears with an empty list and reloading them after a button deletes one from the database.
 */
using CLUBAPP.Cells;
using CLUBAPP.ViewModels;
using Microsoft.Maui.Controls;

namespace CLUBAPP.Views.HomeViews;

public partial class NotificationList : ContentPage
{
	private PushViewModel vm;

	/// <summary>
	/// Caches the cast on first successful access; if BindingContext is not a PushViewModel it
	/// stays null.
	/// </summary>
	private PushViewModel ViewModel =>
		vm ??= BindingContext as PushViewModel;
    public NotificationList()
	{
		InitializeComponent();

		BindingContext = new PushViewModel();
		// Clearing the selection means no row stays highlighted.
		ListViewNotify.ItemSelected += delegate (object sender, SelectedItemChangedEventArgs e) {
			
			((ListView)sender).SelectedItem = null;
			return;
		};
		Helpers.Settings.Current.AttemptedPush = false;
		
	}

    protected override bool OnBackButtonPressed()
    {
        Shell.Current.Navigation.PopAsync();
        return true;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        if(ViewModel.Notifications.Count==0)
		{
			ViewModel.LoadNotificationCommand.Execute(false);

		}
    }

    async void Remove_Notifiations(System.Object sender, System.EventArgs e)
    {
        var id = (int)(sender as Syncfusion.Maui.Buttons.SfButton).CommandParameter;
        // Ids of zero or below are ignored.
        if (id > 0)
        {
            await App.Database.DeletePushAsync(id);
            ViewModel.LoadNotificationCommand.Execute(true);

        }

    }
}
