/*
 * Lists food order sessions from the view model; selecting one while connected opens a
 * ClubFoodMenuItem page for that session, and otherwise shows an alert instead.
 */
using CLUBAPP.Cells;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.ViewModels;
using CLUBAPP.Models.FoodOrder;
using System;

namespace CLUBAPP.Views.HomeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ClubFoodMenuSessions : ContentPage
    {
        ClubFoodMenuSessionViewModel vm;
        /// <summary>
        /// Casts BindingContext on first use and caches it; a failed cast leaves the field null, so
        /// the cast is retried on the next access.
        /// </summary>
        ClubFoodMenuSessionViewModel ViewModel => vm ?? (vm = BindingContext as ClubFoodMenuSessionViewModel);

        public ClubFoodMenuSessions()
        {
            InitializeComponent();
            BindingContext = new ClubFoodMenuSessionViewModel();

            // Clearing the selection on tap lets the same row be chosen again; the resulting null
            // selection is ignored by the check below.
            ListViewSessions.ItemTapped
               += (sender, e) =>
               {
                   ((ListView)sender).SelectedItem = null;
               };
            ListViewSessions.ItemSelected += async (sender, e) =>
            {
                var menu = ListViewSessions.SelectedItem as FoodOrderSession;
                if (menu == null)
                    return;

                if (Settings.Current.IsConnected)
                {
                    ClubFoodMenuItem details = new ClubFoodMenuItem(menu);
                    await NavigationService.PushAsync(Navigation, details, true);
                    ListViewSessions.SelectedItem = null;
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
            // Sessions load only while the list is empty, so returning from a session page keeps
            // the loaded list.
            if (ViewModel.SessionList.Count == 0)
            {
                ViewModel.LoadEventsCommand.Execute(false);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
    }
}
