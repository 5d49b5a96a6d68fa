/*
 * Shows the tee-time booking web page in a web view, signed in with the user's stored cookies, or
 * sends the user to the login page when none are stored. A loading indicator replaces the browser
 * while each page loads.
 */
using CLUBAPP.Pages;
using System;
using System.Linq;
using System.Net;

namespace CLUBAPP.Views.TabHomeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class WebViewTeeTime
    {
        public WebViewTeeTime()
        {
            InitializeComponent();
            // Cookies are set before Source so the first request to the booking page carries them.
            Browser.Cookies = GetUserCookie();
            Browser.Source = Helpers.GlobalSetting.HostId + "/T_WebBooking/Index";
        }

        CookieContainer GetUserCookie()
        {
            var container = new CookieContainer();
            try
            {
                var userCookie = App.AccountDb.GetUserCookie();
                if (userCookie != null && userCookie.Any())
                {
                    foreach (var cookie in userCookie)
                    {
                        // A cookie with an unparsable Uri throws, so the catch stops the loop and
                        // the cookies added so far are returned.
                        var cookieUri = new Uri(cookie.Uri);
                        container.Add(cookieUri, new Cookie(cookie.key, cookie.Value, cookie.Path, cookie.Domain));
                    }
                }
                else
                {
                    // With no stored cookies, an empty container is returned.
                    Application.Current.MainPage = new NavigationPage(new LoginPage());
                }
            }
            catch (Exception e)
            {
                var error = e.Message;
            }
            return container;
        }

        void Browser_Navigated(object sender, WebNavigatedEventArgs e)
        {
            webviewer.IsVisible = true;
            loader.IsVisible = false;
        }

        void Browser_Navigating(object sender, WebNavigatingEventArgs e)
        {
            webviewer.IsVisible = false;
            loader.IsVisible = true;
        }
    }
}
