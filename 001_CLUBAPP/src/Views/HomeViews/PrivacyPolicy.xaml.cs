/*
 * Loads the host's privacy policy into a web view, attaching the user's stored cookies so the
 * request carries their session, and shows a loader instead of the web view while each navigation
 * runs. With no stored cookies, the app root is switched to the login page.
 */
using CLUBAPP.DbModels;
using CLUBAPP.Models;
using CLUBAPP.Services;

namespace CLUBAPP.Views.HomeViews;

public partial class PrivacyPolicy : ContentPage
{
    public PrivacyPolicy()
    {
        InitializeComponent();
        // Cookies are assigned before Source so the first request already sends them.
        Browser.Cookies = GetUserCookie();
        Browser.Source = Helpers.GlobalSetting.HostId +"/TermConditions/PrivacyPolicy";
    }
    protected override bool OnBackButtonPressed()
    {

        Shell.Current.Navigation.PopAsync();
        // Returning true marks the back press as handled after popping this page.
        return true;
    }
    private System.Net.CookieContainer GetUserCookie()
    {
        System.Net.CookieContainer cookieContainer = new System.Net.CookieContainer();
        try
        {
            var cookies = App.AccountDb.GetUserCookie();
            if ((cookies != null) && (cookies.Any()))
            {
                foreach (var cookie in cookies)
                {
                    var uri = new Uri(cookie.Uri);
                    cookieContainer.Add(uri,new System.Net.Cookie(cookie.key, cookie.Value, cookie.Path, cookie.Domain));
                }
            }
            else
            {
                // The empty container is still returned to the constructor.
                Application.Current.MainPage = new NavigationPage(new Pages.LoginPage());
            }
        }
        catch(Exception ex) {
            // Any exception is swallowed, so whatever cookies were added before it are returned.
            _ = ex.Message;
        }
        return cookieContainer;
    }
    private void Browser_Navigated(object sender, WebNavigatedEventArgs e)
    {
        webviewer.IsVisible = true;
        loader.IsVisible = false;
    }

    private void Browser_Navigating(object sender, WebNavigatingEventArgs e)
    {
        loader.IsVisible = true;
        webviewer.IsVisible = false;
    }


}
