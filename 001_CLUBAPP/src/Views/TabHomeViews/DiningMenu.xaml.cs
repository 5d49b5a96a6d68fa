/*
 * Shows the club dining menu from DiningMenuViewModel and routes each selected entry. "PageMenu"
 * entries need a connection and open either a web page built from the host address and a MenuId
 * enum name, or the native food menu page. Other entries ask the view model to show their
 * submenus. The menu loads on appearing only while the list is empty, and a separate handler opens
 * phone or mail links from a submenu list.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

using CLUBAPP.Models;
using CLUBAPP.Helpers;
using CLUBAPP.Pages;
using Microsoft.Maui.ApplicationModel;
using CLUBAPP.Enums;
using CLUBAPP.Views.HomeViews;
using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.TabHomeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class DiningMenu : ContentPage
    {
        DiningMenuViewModel viewModel;
        public DiningMenu()
        {
            InitializeComponent();

            BindingContext = viewModel = new DiningMenuViewModel(Navigation);
            NavigationPage.SetHasNavigationBar(this, false);

            // Clearing the selection on tap lets the same row be picked again, and it raises
            // ItemSelected with null, which the guard below stops early.
            ClubMenuListView.ItemTapped += (sender, e) =>
            {
                ClubMenuListView.SelectedItem = null;
            };

            ClubMenuListView.ItemSelected += async (sender, e) =>
            {
                // SelectedItem is null after the resets in the tap handler and at the end of this
                // handler, so those re-entries return here.
                if (!(ClubMenuListView.SelectedItem is ListMenuModel menuItem))
                {
                    return;
                }
                if (menuItem.MenuType == "PageMenu")
                {
                    if (Settings.Current.IsConnected)
                    {
                        string? pageList = string.Empty;
                        string? pageName = menuItem.MenuId;

                        if (!string.IsNullOrEmpty(pageName))
                        {
                            try
                            {
                                // A failed enum lookup is swallowed, leaving pageList empty, so
                                // "FoodMenu" falls through to the native page and any other id
                                // shows the host alert.
                                pageList = pageName.GetEnumByType<MenuId>().Name;
                            }
                            catch
                            {
                            }
                            if (!string.IsNullOrEmpty(pageList))
                            {
                                // The address is a plain concatenation of HostId and the enum
                                // name, with no separator added.
                                string? url = $"{GlobalSetting.HostId}{pageList}";
                                await NavigationService.PushAsync(Navigation, new NewWebVeiwPage(url, EnumTitle.GetEnumTitle(pageName)));
                            }
                            else if (pageName == "FoodMenu")
                            {
                                await NavigationService.PushAsync(Navigation, new ClubFoodMenu());
                            }
                            else
                            {
                                await DisplayAlert("Alert", "Host Url not set!", "Ok");
                            }
                        }
                        else
                        {
                            await DisplayAlert("Alert", "Menu page is not defined!", "Ok");
                        }
                    }
                    else
                    {
                        await DisplayAlert("Alert", "Please check your internet connection!", "OK");
                    }
                }
                else
                {
                    // Entries that are not "PageMenu" and have a null or empty SubMenu do nothing
                    // except clear the selection.
                    if (menuItem.SubMenu != null)
                    {
                        if (menuItem.SubMenu.Count > 0)
                        {
                            viewModel.ShowSubMenu(menuItem.MenuId);
                        }
                    }
                }
                ClubMenuListView.SelectedItem = null;
            };
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();
            // Loading only while the list is empty keeps a return to this page from fetching the
            // menu again.
            if (viewModel.MenuList.Count == 0)
            {
                viewModel.LoadClubMenuCommand.Execute(false);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }

        /// <summary>
        /// Takes the selected ListSubMenu from the sending ListView and, if it has a value, opens a
        /// "tel:" URI for "PhoneMenu" entries and a "mailto:" URI otherwise.
        /// </summary>
        private void CallContactNo(object sender, EventArgs e)
        {
            if (!(sender is ListView listView))
            {
                return;
            }
            if (!(listView.SelectedItem is ListSubMenu subMenu))
            {
                return;
            }
            if (!string.IsNullOrEmpty(subMenu.SubMenuValue))
            {
                // The empty catch also covers a value that cannot form a valid Uri, so such an
                // entry just does nothing.
                try
                {
                    if (subMenu.MenuType == "PhoneMenu")
                    {
                        var i = Launcher.OpenAsync(new Uri("tel:" + subMenu.SubMenuValue));
                    }
                    else
                    {
                        var i = Launcher.OpenAsync(new Uri("mailto:" + subMenu.SubMenuValue));
                    }
                }
                catch { }
            }
            // Resetting the selection lets the same contact be chosen again.
            listView.SelectedItem = null;
        }
    }
}
