/*
 * Drives a member menu page: the constructor binds a MemberMenuViewModel built with the page's
 * Navigation, hides the navigation bar and wires the list's tap and selection events. Choosing an
 * item does one of three things: it confirms and performs a logout, opens a web page or the
 * notifications page when connected, or asks the view model to show that item's submenu. The
 * selection is cleared after handling so the same row can be chosen again. Each time the page
 * appears, it opens the notifications page if Settings.Current.AttemptedPush is set.
 */
using System;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Platform;

namespace CLUBAPP.Views.TabHomeViews;

using ViewModels;
using Models;
using CLUBAPP.Pages;
using CLUBAPP.Helpers;

public partial class MemberMenu : ContentPage
{
    MemberMenuViewModel viewModel;

    public MemberMenu()
    {
        InitializeComponent();

        BindingContext = viewModel = new MemberMenuViewModel(Navigation);
        NavigationPage.SetHasNavigationBar(this, false);

        ClubMenuListView.ItemTapped += OnItemTapped;

        ClubMenuListView.ItemSelected += async (s, e) =>
        {
            var selectedMenu = ClubMenuListView.SelectedItem as ListMenuModel;
            // Clearing SelectedItem at the end of this handler raises ItemSelected again with no
            // item, and this guard ends that second pass.
            if (selectedMenu == null)
            {
                return;
            }
            string MenuIdString = selectedMenu.MenuId;
            if (MenuIdString == "Logout")
            {
                bool answer = await DisplayAlert("Confirm", "Do you want to logout?", "YES", "NO");

                if (answer)
                {
                    // The card code is read before the user record and credentials are deleted, so
                    // the logout log can still name the account.
                    string CardCode = UserInfo.GetCardCode();
                    App.AccountDb.DeleteUser();
                    App.UserAccount.DeleteCredentials();
                    // The log is only sent when online, but the logout itself goes ahead offline.
                    if (Settings.Current.IsConnected)
                    {
                        await App.ClubService.CreateLog(CardCode);
                    }
                    // Replacing MainPage discards the current navigation stack, so the user cannot
                    // navigate back into member pages.
                    Application.Current.MainPage = new NavigationPage(new LoginPage());
                }
            }
            else if (selectedMenu.MenuType == "PageMenu")
            {
                if (Settings.Current.IsConnected)
                {
                    string MenuName = string.Empty;

                    if (!string.IsNullOrEmpty(MenuIdString))
                    {
                        try
                        {
                            // A menu id with no matching enum value throws here, and the exception
                            // is swallowed. MenuName then stays empty, which sends the id to the
                            // switch below.
                            MenuName = MenuIdString.GetEnumByType<Enums.MenuId>().Name;
                        }
                        catch
                        {
                        }

                        if (!string.IsNullOrEmpty(MenuName))
                        {
                            // The page address is the host prefix with the enum name appended
                            // directly, with no separator added.
                            string PageUrl = GlobalSetting.HostId + MenuName;
                            await NavigationService.PushAsync(Navigation, new NewWebVeiwPage(PageUrl, Enums.EnumTitle.GetEnumTitle(MenuIdString)), true);
                        }
                        else
                        {
                            switch (MenuIdString)
                            {
                                // ChangePassword is matched but does nothing, so it does not fall
                                // to the "Host Url not set" alert.
                                case "ChangePassword":
                                    break;
                                case "Notification":
                                    await NavigationService.PushAsync(Navigation, new Views.HomeViews.ApiNotifications(), true);
                                    break;
                                default:
                                    await DisplayAlert("Alert", "Host Url not set!", "Ok");
                                    break;
                            }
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
            else if (selectedMenu.SubMenu != null && selectedMenu.SubMenu.Count > 0)
            {
                viewModel.ShowSubMenu(selectedMenu.MenuId);
            }

            ClubMenuListView.SelectedItem = null;

        };
    }

    private void OnItemTapped(object sender, ItemTappedEventArgs e)
    {
        ClubMenuListView.SelectedItem = null;
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        if (Settings.Current.AttemptedPush)
        {
            await NavigationService.PushAsync(Navigation, new Views.HomeViews.ApiNotifications(), true);
        }
    }

}
