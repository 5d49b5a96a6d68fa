/*
 * Drives the monthly bills page. It loads the list of bill months from the club service. On
 * request it resolves a bill PDF link, checks that link over HTTP, and then pushes a PDF page for
 * it. The constructor builds one HttpClient whose default Basic authorization carries the
 * encrypted user credentials, and DoesFileExistsAsync uses that client to check a link before any
 * navigation. Each public entry point first checks IsBusy and holds it for its whole run, so
 * loading and the three bill-opening paths exclude one another. Each one also stops with an alert
 * when isConnection reports no internet.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using Microsoft.Maui.Storage;
using MvvmHelpers;
using System.Net.Http.Headers;
using System.Text;
using System.Windows.Input;


namespace CLUBAPP.ViewModels;

public class MonthBillViewModel : MvvmHelpers.BaseViewModel
{
    /// <summary>
    /// Created once in the constructor and reused by every DoesFileExistsAsync call, so cookies and
    /// pooled connections carry across checks.
    /// </summary>
    private readonly HttpClient client;
    /// <summary>
    /// Client-wide limit. DoesFileExistsAsync can end a request sooner with its own token, so the
    /// shorter of the two applies.
    /// </summary>
    private const int TimeoutSeconds = 30;

    /// <summary>
    /// Holds the months in the reverse of the order the service returns them.
    /// </summary>
    public ObservableRangeCollection<BillViewMonth> MonthList { get; } = new();

    private readonly CryptoClass _crypt = new();

    /// <summary>
    /// Reads App.UserAccount, so it must be populated before construction. Any failure here is
    /// rethrown to the caller and no view model is created.
    /// </summary>
    public MonthBillViewModel()
    {
        Title = "Payments Due";
        try
        {
            // need to pass username:mpin as basic authentication
            string memId = App.UserAccount.UserId;
            string mpin = App.UserAccount.Password;
            // The token is "UserId:Password", encrypted by CryptoClass and then Base64-encoded
            // from its UTF-8 bytes. The server receives the Base64 of the encrypted text, not of
            // the raw pair.
            string userPassword = $"{memId}:{mpin}";
            string tokenEnc = _crypt.encrypt(userPassword, "<shared-secret>", "<init-vector>");
            string json64 = Convert.ToBase64String(Encoding.UTF8.GetBytes(tokenEnc));

            // Follows up to 5 redirects, keeps cookies in a private container, bypasses any system
            // proxy and transparently decompresses gzip and deflate bodies.
            var handler = new HttpClientHandler()
            {
                AutomaticDecompression = System.Net.DecompressionMethods.GZip | System.Net.DecompressionMethods.Deflate,
                AllowAutoRedirect = true,
                MaxAutomaticRedirections = 5,
                UseCookies = true,
                CookieContainer = new System.Net.CookieContainer(),
                UseProxy = false
            };

            // MaxResponseContentBufferSize caps any buffered response body at 25,600,000 bytes.
            client = new HttpClient(handler)
            {
                Timeout = TimeSpan.FromSeconds(TimeoutSeconds),
                MaxResponseContentBufferSize = 25600000
            };

            // Set default headers
            client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", json64);
            client.DefaultRequestHeaders.Add("User-Agent", "CLUBAPP/1.0");
            client.DefaultRequestHeaders.Add("Accept", "application/json");
            client.DefaultRequestHeaders.Add("Connection", "keep-alive");

            // Enable compression support
            client.DefaultRequestHeaders.Add("Accept-Encoding", "gzip, deflate");
        }
        catch (Exception)
        {
            throw;
        }
    }

    private bool _NoData;
    /// <summary>
    /// Reset to false when a load starts, so the empty-state view stays hidden while loading. It
    /// becomes true only after a load that completes with no months.
    /// </summary>
    public bool NoData
    {
        get => _NoData;
        set => SetProperty(ref _NoData, value);
    }

    BillViewMonth selectedMonth;
    /// <summary>
    /// Raises the change notification on every set, even when the value is unchanged, unlike the
    /// SetProperty-based properties.
    /// </summary>
    public BillViewMonth SelectedMonth
    {
        get => selectedMonth;
        set
        {
            selectedMonth = value;
            OnPropertyChanged("SelectedMonth");
        }
    }

    ICommand forceRefreshCommand;
    /// <summary>
    /// Created on first access and cached, so the view always binds to the same instance.
    /// </summary>
    public ICommand ForceRefreshCommand =>
    forceRefreshCommand ?? (forceRefreshCommand = new Command(async () => await ExecuteForceRefreshCommandAsync()));

    async Task ExecuteForceRefreshCommandAsync()
    {
        await ExecuteLoadBillMonthsAsync(force: true);
    }

    ICommand loadEventsCommand;
    /// <summary>
    /// Created on first access and runs the same load as ForceRefreshCommand.
    /// </summary>
    public ICommand LoadEventsCommand =>
        loadEventsCommand ?? (loadEventsCommand = new Command<bool>(async f => await ExecuteLoadBillMonthsAsync()));

    /// <summary>
    /// Returns false without loading when another operation holds IsBusy or there is no internet.
    /// Otherwise it returns true even if the service call throws; in that case the previous list is
    /// kept and NoData stays false.
    /// </summary>
    async Task<bool> ExecuteLoadBillMonthsAsync(bool force = false)
    {
        if (IsBusy)
            return false;
        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
            return false;
        }

        try
        {
            NoData = false;
            IsBusy = true;

            var blist = await App.ClubService.GetBillMonths();
            // Reverses the service result, so months returned as A, B, C are shown as C, B, A.
            // ReplaceRange raises one reset instead of one event per item.
            MonthList.ReplaceRange(Enumerable.Reverse(blist).ToList());

            if (MonthList != null && MonthList.Count > 0)
            {
                NoData = false;
            }
            else
            {
                NoData = true;
            }
        }
        catch (Exception)
        {
        }
        finally
        {
            // Released in finally so a failed call does not leave every other command blocked by
            // IsBusy.
            IsBusy = false;
        }
        return true;
    }

    private Command? viewSubscriptionBillCommand;
    /// <summary>
    /// The bound parameter is the BillViewMonth whose subscription bill is opened.
    /// </summary>
    public Command ViewSubscriptionBillCommand =>
       viewSubscriptionBillCommand ?? (viewSubscriptionBillCommand = new Command<BillViewMonth>(async billdet => await ViewSubscriptionBillAsync(billdet)));

    private Command? viewUsageBillCommand;
    /// <summary>
    /// Non-generic command, so the bound parameter reaches ViewUsageBill as object and is
    /// type-checked there.
    /// </summary>
    public Command ViewUsageBillCommand => viewUsageBillCommand ?? (viewUsageBillCommand = new Command(ViewUsageBill));

    /// <summary>
    /// Opens the subscription ("SUB") bill for a month. It requests the file link, checks it with a
    /// 15,000 ms limit, and only on success pushes the PDF page with an outstanding amount of 0. A
    /// null or non-BillViewMonth argument only takes and releases IsBusy.
    /// </summary>
    async Task ViewSubscriptionBillAsync(object obj)
    {
        if (IsBusy)
            return;
        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
            return;
        }

        try
        {
            IsBusy = true;
            if (obj is BillViewMonth monthcat)
            {
                if (monthcat == null)
                    return;

                // MonthName is sent to the service as the month key and is also shown in the
                // not-found message.
                var monthyear = monthcat.MonthName;
                string mcode = UserInfo.GetMcode();
                var billurl = await App.ClubService.GetMultiBillFileLink(mcode, monthyear, "SUB");
                // A null reply or an empty DataDet link gets the same alert as an unreachable
                // server, since both leave nothing to check.
                if (billurl != null && !string.IsNullOrEmpty(billurl.DataDet))
                {
                    var isvalid = await DoesFileExistsAsync(billurl.DataDet, 15000);
                    if (isvalid)
                    {
                        // Navigation runs through the dispatcher. A failure inside it is reported
                        // by its own alert and does not reach the outer catch.
                        await Application.Current.Dispatcher.DispatchAsync(async () =>
                        {
                            try
                            {
                                await ((App)(Microsoft.Maui.Controls.Application.Current)).MainPage.Navigation.PushAsync(new Views.HomeViews.MonthBillPdfView(billurl.DataDet, monthyear, 0));
                            }
                            catch (System.Exception ex)
                            {
                                var msg = ex.Message;
                                await Shell.Current.DisplayAlert("Error", $"Failed to open PDF", "OK");
                            }
                        });
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("File not found!", "Bill for " + monthyear + " not found!", "OK");
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("File not found!", "Server was not reachable, or file not found!", "OK");
                }
            }
        }
        catch (Exception ex)
        {
            var msg = ex.Message;
            // Only a generic message is shown; the exception text is not surfaced to the user.
            await Shell.Current.DisplayAlert("Error", $"An error occurred", "OK");
        }
        finally
        {
            IsBusy = false;
        }
    }


    /// <summary>
    /// Same flow as the subscription path but with the "DET" bill type, and it navigates without
    /// the dispatcher. As an async void handler it catches everything itself and exits silently on
    /// any exception.
    /// </summary>
    private async void ViewUsageBill(object obj)
    {
        if (IsBusy)
            return;

        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
            return;
        }

        try
        {
            IsBusy = true;
            if (obj is BillViewMonth monthcat)
            {
                if (monthcat == null)
                    return;

                var monthyear = monthcat.MonthName;
                string mcode = UserInfo.GetMcode();
                var billurl = await App.ClubService.GetMultiBillFileLink(mcode, monthyear, "DET");
                if (billurl != null && !string.IsNullOrEmpty(billurl.DataDet))
                {
                    var isvalid = await DoesFileExistsAsync(billurl.DataDet, 15000);
                    if (isvalid)
                    {
                        await ((App)(Microsoft.Maui.Controls.Application.Current)).MainPage.Navigation.PushAsync(new Views.HomeViews.MonthBillPdfView(billurl.DataDet, monthyear, 0));
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("File not found!", "Bill for " + monthyear + " not found!", "OK");
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("File not found!", "Server was not reachable, or file not found!", "OK");
                }
            }
        }
        catch (Exception ex)
        {
            return;
        }
        finally
        {
            IsBusy = false;
        }
    }


    /// <summary>
    /// Opens the link from GetBillFileLink for monthyear. Once the check succeeds, it fetches that
    /// month's dues so the PDF page receives the Outstanding amount instead of 0. Any exception,
    /// including one from a null dues reply, ends the call silently.
    /// </summary>
    public async void GetBillUrlAsync(string monthyear)
    {
        if (IsBusy)
            return;

        if (!isConnection())
        {
            await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
            return;
        }

        try
        {
            IsBusy = true;
            string mcode = UserInfo.GetMcode();
            var billurl = await App.ClubService.GetBillFileLink(mcode, monthyear);
            if (billurl != null && !string.IsNullOrEmpty(billurl.DataDet))
            {
                var isvalid = await DoesFileExistsAsync(billurl.DataDet, 15000);
                if (isvalid)
                {
                    // The dues query takes a full date, so day 25 is prefixed to the month text: a
                    // monthyear of M becomes "25-M".
                    var actualdate = "25-" + monthyear;
                    var duesObj = await App.ClubService.GetCurrentMonthBillDues(mcode, actualdate);
                    await ((App)(Microsoft.Maui.Controls.Application.Current)).MainPage.Navigation.PushAsync(new Views.HomeViews.MonthBillPdfView(billurl.DataDet, monthyear, duesObj.Outstanding));
                }
                else
                {
                    await Shell.Current.DisplayAlert("File not found!", "Bill for " + monthyear + " not found!", "OK");
                }
            }
            else
            {
                await Shell.Current.DisplayAlert("File not found!", "Server was not reachable, or file not found!", "OK");
            }
        }
        catch (Exception ex)
        {
            return;
        }
        finally
        {
            IsBusy = false;
        }
    }

    /// <summary>
    /// True only for NetworkAccess.Internet; constrained, local-only or no access all count as
    /// offline.
    /// </summary>
    public bool isConnection()
    {
        if (Microsoft.Maui.Networking.Connectivity.Current.NetworkAccess != NetworkAccess.Internet)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Sends a GET through the shared client and reads only the response headers, so the body is
    /// not downloaded. Returns true for any 2xx status. Returns false for a blank or non-absolute
    /// URL, any other status, a timeout after timeOutMs, or any exception, so it does not throw.
    /// </summary>
    public async Task<bool> DoesFileExistsAsync(string url, int timeOutMs = 5000)
    {
        if (string.IsNullOrWhiteSpace(url))
            return false;

        try
        {
            // Task.Run moves the work off the calling thread, and the outer catch covers anything
            // escaping it.
            return await Task.Run(async () =>
            {
                if (!Uri.TryCreate(url, UriKind.Absolute, out Uri uriResult))
                    return false;

                try
                {
                    using var request = new HttpRequestMessage(HttpMethod.Get, uriResult);
                    // Clears only this request's own headers. The client's DefaultRequestHeaders,
                    // including the Basic authorization, are not affected by this call.
                    request.Headers.Clear();
                    request.Headers.Add("Accept", "*/*");
                    request.Headers.Add("User-Agent", "CLUBAPP/1.0");
                    request.Headers.Add("Connection", "close");

                    // Cancels after timeOutMs milliseconds. The bill paths pass 15000, giving 15
                    // s, which is earlier than the client's 30 s limit.
                    using var cts = new CancellationTokenSource(timeOutMs);
                    using var response = await client.SendAsync(request, HttpCompletionOption.ResponseHeadersRead, cts.Token);

                    // Check if response is successful
                    if (response.IsSuccessStatusCode)
                    {
                        var contentLength = response.Content.Headers.ContentLength;
                        var contentType = response.Content.Headers.ContentType?.ToString();

                        return true;
                    }

                    // Handle specific HTTP error codes
                    if (response.StatusCode == System.Net.HttpStatusCode.NotFound)
                        return false;

                    if (response.StatusCode == System.Net.HttpStatusCode.NotAcceptable)
                        return false;

                    if (response.StatusCode == System.Net.HttpStatusCode.Unauthorized)
                        return false;
                    return false;
                }
                catch (HttpRequestException)
                {
                    // Network failures and both exceptions that cancellation can raise are
                    // reported as the file not existing.
                    return false;
                }
                catch (TaskCanceledException)
                {
                    return false;
                }
                catch (OperationCanceledException)
                {
                    return false;
                }
                catch (Exception)
                {
                    return false;
                }
            });
        }
        catch (Exception)
        {
            return false;
        }
    }

}
