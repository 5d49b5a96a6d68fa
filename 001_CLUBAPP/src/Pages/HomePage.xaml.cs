/*
 * Turns a flyout menu pick into navigation. Logout asks for confirmation, clears the stored
 * account, logs through the club service when online, and restarts at the login page. Any other
 * item creates a page from its target type and pushes it onto the detail stack, or shows a
 * no-internet page when offline.
 */
using CLUBAPP.Helpers;
using System;

namespace CLUBAPP.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class HomePage : FlyoutPage
    {
        public HomePage()
        {
            InitializeComponent();
            NavigationPage.SetHasNavigationBar(this, false);
            MasterPage.ListView.ItemSelected += ListView_ItemSelected;
        }

        private async void ListView_ItemSelected(object sender, SelectedItemChangedEventArgs e)
        {
            var item = e.SelectedItem as HomePageMenuItem;
            // Clearing the selection below fires this event again with a null item, and this
            // return stops that from doing anything.
            if (item == null) return;

            if (item.Title == "Logout")
            {
                bool answer = await DisplayAlert("Confirm", "Do you want to logout?", "YES", "NO");
                if (answer)
                {
                    // The id is read before the account is cleared so the log call can still send
                    // it.
                    var id = App.UserAccount.UserId;
                    App.AccountDb.DeleteUser();
                    App.UserAccount.DeleteCredentials();
                    if (Settings.Current.IsConnected)
                        await App.ClubService.CreateLog(id);
                    // Replacing MainPage drops this flyout, so back navigation cannot return to
                    // it.
                    Application.Current.MainPage = new NavigationPage(new LoginPage());
                }
            }
            else
            {
                if (!Settings.Current.IsConnected)
                {
                    await NavigationService.PushAsync(Navigation, new NoInternet(), true);
                    IsPresented = false;
                    MasterPage.ListView.SelectedItem = null;
                    return;
                }
                var page = item.TargetType;
                // The target type needs a parameterless constructor and must derive from Page, or
                // creating or casting it throws.
                await Detail.Navigation.PushAsync((Page)Activator.CreateInstance(page));
                IsPresented = false;
                // Clearing the selection lets the same item be picked again.
                MasterPage.ListView.SelectedItem = null;
            }
        }
    }
}
