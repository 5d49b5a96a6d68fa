/*
 * Shows the club staff contacts web page in a WebView, sending the stored login cookies with the
 * request. The constructor builds the address from the host setting, loads the cookies and then
 * sets the source. The navigation handlers swap the loader and the view, and leave the page when
 * the site reaches a status page.
 */
using System;
using System.Linq;
using System.Net;
using CLUBAPP.DbModels;
using CLUBAPP.Helpers;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace CLUBAPP.Pages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ClubContacts : ContentPage
{
    private Uri uri;
    CookieContainer cookieContainer = new CookieContainer();
    public ClubContacts()
	{
		InitializeComponent();
        this.Title = "Club Contacts";
        string URL = GlobalSetting.HostId + "/Mobile/ClubStaffContact/ViewContacts";
        uri = new Uri(URL, UriKind.RelativeOrAbsolute);
        // Cookies are set before Source so the first request carries them; if no cookies are
        // stored, the app switches to the login page.
        Browser.Cookies = GetUserCookie();
        Browser.Source = new UrlWebViewSource { Url = uri.ToString() };
    }
    protected override bool OnBackButtonPressed()
    {
        // Returning true marks the back press as handled, so only this pop runs.
        Shell.Current.Navigation.PopAsync();
        return true;
    }
    private CookieContainer GetUserCookie()
    {
        CookieContainer cookies = new CookieContainer();
        try
        {
            var items = App.AccountDb.GetUserCookie();
            if (items != null && items.Any())
            {
                foreach (UserCookie item in items)
                {
                    // A stored Uri that fails to parse ends the loop, and only the cookies added
                    // so far are returned.
                    var url = new Uri(item.Uri);
                    cookies.Add(url, new Cookie(item.key, item.Value, item.Path, item.Domain));
                }
            }
            else
            {
                Application.Current.MainPage = new NavigationPage(new LoginPage());
            }
        }
        catch (Exception ex)
        {
            var test = ex.Message;
        }
        return cookies;
    }
    private void Browser_Navigated(object sender, WebNavigatedEventArgs e)
    {
        webviewer.IsVisible = true;
        loader.IsVisible = false;
    }

    private void Browser_Navigating(object sender, WebNavigatingEventArgs e)
    {
        webviewer.IsVisible = false;
        loader.IsVisible = true;
        // ".../Mobile/RoomBookingStatus" gives "RoomBookingStatus"; a trailing slash gives "", so
        // nothing happens.
        var lastItemIndex = e.Url.LastIndexOf('/');
        var strVal = e.Url.Substring(lastItemIndex + 1);
        if (strVal == "")
        {
            return; // no URI segments
        }
        // The match ignores case; FOODORDERPAYMENTFAILED pops a modal page, while the other three
        // pop a pushed page.
        switch (strVal.ToUpper())
        {
            case "CARDRECHARGESTATUS":
                Application.Current.MainPage.Navigation.PopAsync();
                break;
            case "ROOMBOOKINGSTATUS":
                Application.Current.MainPage.Navigation.PopAsync();
                break;
            case "EVENTBOOKINGSTATUS":
                Application.Current.MainPage.Navigation.PopAsync();
                break;
            case "FOODORDERPAYMENTFAILED":
                Application.Current.MainPage.Navigation.PopModalAsync();
                break;
        }
    }
}
