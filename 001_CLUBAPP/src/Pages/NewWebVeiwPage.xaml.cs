using CLUBAPP.DbModels;
using Microsoft.Maui.ApplicationModel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using Microsoft.Maui.Controls;
using System.Threading.Tasks;
using CLUBAPP.Views.HomeViews;
using CLUBAPP.Helpers;
#if ANDROID
using Android.Webkit;
#endif

namespace CLUBAPP.Pages;

public partial class NewWebVeiwPage : ContentPage
{
    private Uri uri;
    HttpClient httpClient = new() { Timeout = TimeSpan.FromSeconds(10) };
    public NewWebVeiwPage(string Url, string title)
    {
        
        InitializeComponent();
        
        this.Title = title;
        uri = new Uri(Url ?? "https://portal.members.example/login", UriKind.Absolute);
        Browser.Cookies = GetUserCookie();

        // Always test connectivity first using HTTP request
        TestConnectivityAndLoad();
    }
    private async Task TestConnectivityAndLoad()
    {
        try
        {
            // Show loader during connection test
            loader.IsVisible = true;
            webviewer.IsVisible = false;

            bool isConnected = await CheckHttpConnectivity(uri.ToString());
            if (!isConnected)
            {
                await ShowErrorPopup("❌ Connection Failed",
                    $"Unable to reach the server. Please check your internet connection and try again.",
                    "Retry", "Cancel");
                return;
            }

            // If connectivity is OK, proceed with WebView loading
            await LoadWebView();
        }
        catch (Exception ex)
        {
            await ShowErrorPopup("🔧 Connection Error",
                $"Failed to connect to server:\n{ex.Message}",
                "Retry", "Go Back");
        }
    }

    private async Task<bool> CheckHttpConnectivity(string url)
    {
        try
        {
            var request = new HttpRequestMessage(HttpMethod.Head, url);
            var response = await httpClient.SendAsync(request);
            return true; // Any response means we can reach the server
        }
        catch (TaskCanceledException)
        {
            // Timeout occurred
            return false;
        }
        catch (HttpRequestException)
        {
            // Network/SSL issues, but server might still be reachable
            // Let's assume it's reachable and let WebView handle the actual load
            return true;
        }
        catch (Exception)
        {
            // Any other error, assume no connectivity
            return false;
        }
    }

    // Extract WebView loading logic into separate method
    private async Task LoadWebView()
    {
        try
        {
#if ANDROID
            var platformView = Browser?.Handler?.PlatformView as Android.Webkit.WebView;
            if (platformView != null)
            {
                var cookieManager = CookieManager.Instance;
                cookieManager.SetAcceptCookie(true);
                cookieManager.SetAcceptThirdPartyCookies(platformView, true);

                foreach (Cookie cookie in GetUserCookie().GetCookies(uri))
                {
                    string cookieString = $"{cookie.Name}={cookie.Value}; domain={cookie.Domain}; path={cookie.Path};";
                    cookieManager.SetCookie(uri.ToString(), cookieString);
                }
                cookieManager.Flush();
            }
#endif
            // Set the source AFTER cookies are configured
            Browser.Source = new UrlWebViewSource { Url = uri.ToString() };

            // Hide loader and show webviewer after successful connection
            loader.IsVisible = false;
            webviewer.IsVisible = true;
        }
        catch (Exception ex)
        {
            await ShowErrorPopup("🔧 Connection Error",
                $"Failed to connect to server:\n{ex.Message}",
                "Retry", "Go Back");
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        httpClient ??= new() { Timeout = TimeSpan.FromSeconds(10) };
#if ANDROID
        var platformView = Browser?.Handler?.PlatformView as Android.Webkit.WebView;
        if (platformView != null)
        {
            var cookieManager = CookieManager.Instance;
            cookieManager.SetAcceptCookie(true);
            cookieManager.SetAcceptThirdPartyCookies(platformView, true);
            cookieManager.Flush();
        }

#endif
    }
    protected override bool OnBackButtonPressed()
    {
        Shell.Current.Navigation.PopAsync();
        return true;
    }

    private CookieContainer GetUserCookie()
    {
        CookieContainer cookieContainer = new CookieContainer();
        try
        {
            List<UserCookie> usercookie = App.AccountDb.GetUserCookie();

            if (usercookie != null && usercookie.Any())
            {
                // Add cookies to the container
                foreach (var cookie in usercookie)
                {
                    try
                    {
                        Uri cookieUri = new Uri(cookie.Uri);
                        cookieContainer.Add(cookieUri, new Cookie(cookie.key, cookie.Value, cookie.Path, cookie.Domain));
                    }
                    catch (Exception)
                    {
                        // Skip invalid cookies
                    }
                }
            }
            else
            {
                Shell.Current.GoToAsync("//login");
            }
        }
        catch (Exception ex)
        {
            // Silently handle cookie errors
        }

        return cookieContainer;
    }

    void Browser_Navigated(object sender, WebNavigatedEventArgs e)
    {
        if (e.Result == WebNavigationResult.Failure)
        {
            // Handle SSL errors with user-friendly message and retry option
            _ = ShowErrorPopup("🚫 Page Load Failed",
                $"The page '{e.Url}' could not be loaded.\n\nThis might be due to:\n• SSL/Certificate issues\n• Network connectivity problems\n• Server unavailable",
                "Retry", "Go Back");
            return;
        }
       
        webviewer.IsVisible = true;
        loader.IsVisible = false;
    }

    async void Browser_Navigating(object sender, WebNavigatingEventArgs e)
    {
        webviewer.IsVisible = false;
        loader.IsVisible = true;
        string result = e.Url?.Trim();

        if (!string.IsNullOrEmpty(result) && result.Length > 4)
        {
            string pdf = result.Trim().Substring(result.Length - 3, 3);

            if (!string.IsNullOrEmpty(pdf) && pdf.ToUpper() == "PDF")
            {
                e.Cancel = true;
                PdfDocumentViewer pdfDocumentViewer = new PdfDocumentViewer($"File View", result);
                await NavigationService.PushAsync(this.Navigation, pdfDocumentViewer);
                return;
            }
            var lastindex = e.Url.LastIndexOf('/');
            var bookingstatus = lastindex >= 0 ? e.Url.Substring(lastindex + 1) : "";

            if (!string.IsNullOrEmpty(bookingstatus))
            {
                switch (bookingstatus.ToUpper())
                {
                    case "CARDRECHARGESTATUS":
                    case "ROOMBOOKINGSTATUS":
                    case "EVENTBOOKINGSTATUS":
                        e.Cancel = true;
                        await Shell.Current.Navigation.PopAsync();
                        break;
                    case "FOODORDERPAYMENTFAILED":
                        e.Cancel = true;
                        await Shell.Current.Navigation.PopModalAsync();
                        break;
                    default:
                        break;
                }
            }
        }
    }
    private async Task ShowErrorPopup(string title, string message, string primaryButton = "OK", string secondaryButton = "Cancel")
    {
        bool retry = await DisplayAlert(title, message, primaryButton, secondaryButton);
        if (retry && primaryButton.Contains("Retry"))
        {
            // Show loader for retry
            loader.IsVisible = true;
            webviewer.IsVisible = false;
            // Retry by testing connectivity again
            TestConnectivityAndLoad();
        }
        else if (!retry || primaryButton.Contains("Back") || secondaryButton.Contains("Back"))
        {
            // Go back
            await Shell.Current.Navigation.PopAsync();
        }
    }
    protected override void OnDisappearing()
    {
        base.OnDisappearing();

        httpClient?.Dispose();
        httpClient = null;

    }


}
