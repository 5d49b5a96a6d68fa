/*
 * Shows the club's food menus as PDF documents. ExecuteLoadOffersAsync fills FoodMenuList from
 * App.ClubService.GetClubFoodMenuListPdf. ViewMenuDetailsCommand takes a menu file link and uses
 * DoesFileExists to check that the link answers an HTTP GET with a success status. It then pushes
 * a PdfDocumentViewer page onto the main page's navigation stack. Loading and viewing share
 * IsBusy, so one is ignored while the other runs, and both stop with an alert when there is no
 * internet access.
 */
using System.Windows.Input;
using CLUBAPP.Models;
using CLUBAPP.Helpers;
using CLUBAPP.Views.HomeViews;
using MvvmHelpers;
using System.Net;
using System.Net.Http.Headers;

namespace CLUBAPP.ViewModels;

internal class ClubFoodMenuPdfViewModel : BaseViewModel
{
    private ICommand forceRefreshCommand;
    private ICommand loadEventsCommand;
    public ObservableRangeCollection<ClubFoodMenuAppDoc> FoodMenuList { get; } = new ObservableRangeCollection<ClubFoodMenuAppDoc>();
    public ClubFoodMenuPdfViewModel()
    {
        Title = "Food Menu";
    }
    public ICommand ForceRefreshCommand
    {
        get
        {
            return forceRefreshCommand ?? (forceRefreshCommand = new Command(async () => await ExecuteForceRefreshCommandAsync()));
        }
    }
    async Task ExecuteForceRefreshCommandAsync()
    {
        await ExecuteLoadOffersAsync(true);
    }
    public ICommand LoadEventsCommand
    {
        get
        {
            // The command's bool parameter is passed on as the force argument.
            return loadEventsCommand ?? (loadEventsCommand = new Command<bool>(async (f) => await ExecuteLoadOffersAsync(f)));
        }
    }
    private Command? viewMenuDetailsCommand;
    public Command ViewMenuDetailsCommand
    {
        get => viewMenuDetailsCommand ?? (viewMenuDetailsCommand = new Command(ViewMenufileAsync));
    }
    /// <summary>
    /// Returns false when a load is running or when offline, with an alert when offline. If the
    /// service call throws, the error is dropped, the list keeps its old items, and the method
    /// returns true.
    /// </summary>
    private async Task<bool> ExecuteLoadOffersAsync(bool force = false)
    {
        if (IsBusy)
        {
            return false;
        }
        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
            return false;
        }
        try
        {
            IsBusy = true;
            FoodMenuList.ReplaceRange(await App.ClubService.GetClubFoodMenuListPdf());
        }
        catch (Exception)
        {
        }
        finally
        {
            IsBusy = false;
        }
        return true;
    }
    /// <summary>
    /// The command parameter is cast to string as the menu file link. A null or empty link returns
    /// without a message. Because this is async void, callers cannot await it or see its errors.
    /// </summary>
    public async void ViewMenufileAsync(object obj)
    {
        if (IsBusy)
        {
            return;
        }
        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
            return;
        }
        string filelink = (string)obj;
        if (string.IsNullOrEmpty(filelink))
        {
            return;
        }
        try
        {
            IsBusy = true;
            string mcode = UserInfo.GetMcode();
            if (filelink != null && !string.IsNullOrEmpty(filelink))
            {
                // The viewer opens only when the link answers with a success status; any other
                // outcome shows the "not found" alert.
                if (await DoesFileExists(filelink, 15000))
                {
                    await Application.Current.MainPage.Navigation.PushAsync(new PdfDocumentViewer("Food Menu", filelink));
                }
                else
                    await Shell.Current.DisplayAlert("Alert", "Menu details not found!", "OK");
            }
            else
                await Shell.Current.DisplayAlert("File not found!", "Server was not reachable, or file not found!", "OK");
        }
        catch (Exception)
        {
        }
        finally
        {
            // IsBusy is cleared even when the check or the page push throws, because those
            // exceptions are caught and dropped above.
            IsBusy = false;
        }
    }
    /// <summary>
    /// Creates a new HttpClient on each call and returns true only for a 2xx response. A request
    /// failure returns false. The Uri constructor runs before the try block, so a malformed url
    /// throws to the caller.
    /// </summary>
    public async Task<bool> DoesFileExists(string url, int timeOutMs = 1000)
    {
        bool res = false;
        Uri uri = new Uri(url);
        try
        {
            var client = new HttpClient
            { DefaultRequestHeaders = { Authorization = new AuthenticationHeaderValue("Basic", "user") } };
            //Adding User Agent to avoid forbidden error from certain servers
            client.DefaultRequestHeaders.TryAddWithoutValidation("User-Agent", "Mozilla/5.0 (Windows NT 6.2; WOW64; rv:19.0) Gecko/20100101 Firefox/19.0");
            // With default options GetAsync finishes reading the whole response body, so the whole
            // PDF is downloaded during the check.
            HttpResponseMessage response = await client.GetAsync(uri);
            if (response.IsSuccessStatusCode)
                res = true;
        }
        catch (Exception)
        {
        }
        return res;
    }
    /// <summary>
    /// True only when NetworkAccess reports Internet; any other state is treated as offline.
    /// </summary>
    public bool isConnection()
    {
        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
        {
            return false;
        }
        else
            return true;
    }
}
