/*
 * Code-behind of the golf tab menu. Selecting a row opens the one page it knows, shows an alert,
 * or passes the row's MenuId to the view model for its sub-entries, and then clears the selection.
 * The menu loads only on the first appearance, while the list is still empty.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.TabHomeViews
{
    /// <summary>
    /// The golf tab of AppShellMenu: TeeTimeViewModel's menu. "Tee Time Booking" opens the booking
    /// page, a row with sub-entries opens and closes them, and a contact sub-entry dials it.
    /// </summary>
    public partial class TeeTime : ContentPage
    {
        readonly TeeTimeViewModel viewModel;

        public TeeTime()
        {
            InitializeComponent();
            BindingContext = viewModel = new TeeTimeViewModel(Navigation);

            TeeMenuListView.ItemSelected += async (sender, e) =>
            {
                // Clearing the selection below raises ItemSelected again with no item, and this
                // return ends that second call.
                if (!(TeeMenuListView.SelectedItem is ListMenuModel menuItem))
                    return;
                if (menuItem.MenuType == "PageMenu")
                {
                    // TeeTimeBooking is the only PageMenu id with a page; any other page entry
                    // shows the alert.
                    if (menuItem.MenuId == "TeeTimeBooking")
                        await NavigationService.PushAsync(Navigation, new Golf.TeeTimeNewBooking());
                    else
                        await DisplayAlert("Alert", "Host Url not set!", "Ok");
                }
                else if (menuItem.SubMenu != null && menuItem.SubMenu.Count > 0)
                {
                    viewModel.ShowSubMenu(menuItem.MenuId);
                }
                // Cleared so the same row can be chosen again.
                TeeMenuListView.SelectedItem = null;
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            if (viewModel.MenuList.Count == 0)
                viewModel.LoadTeeMenuCommand.Execute(false);
        }

        /// <summary>
        /// A sub-entry with an empty value is only deselected, and the launch is not awaited.
        /// </summary>
        void CallContactNo(object sender, SelectedItemChangedEventArgs e)
        {
            if (e.SelectedItem is ListSubMenu subMenu && !string.IsNullOrEmpty(subMenu.SubMenuValue))
                Launcher.OpenAsync(new Uri("tel:" + subMenu.SubMenuValue));
            ((ListView)sender).SelectedItem = null;
        }
    }
}
