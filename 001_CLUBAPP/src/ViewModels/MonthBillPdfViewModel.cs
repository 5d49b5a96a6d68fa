/*
 * Downloads a monthly bill PDF from a URL and exposes it as a bindable stream, alongside
 * payment-related properties for the view. The constructor stores the URL, builds an HttpClient,
 * then starts the download without awaiting it, so PdfDocumentStream is filled in later and
 * announced through property-change notification. The download checks connectivity, fetches the
 * URL on a thread pool task, and copies the body into a MemoryStream. Every failure path ends in a
 * null stream and, from SetStreamAsync, an error alert rather than an exception.
 */
using System.IO;
using System.Net.Http.Headers;
using System.Net.Http;
using MvvmHelpers;
using System.Net;
using CLUBAPP.Helpers;


namespace CLUBAPP.ViewModels
{
	public class MonthBillPdfViewModel : BaseViewModel
	{
        private Stream pdfDocumentStream;
        private double payAmount;
        private string mcode;
        private bool enablePayment;
        /// <summary>
        /// One client per view model instance; its cookie container lets cookies set by a first
        /// response travel with a manually followed redirect request.
        /// </summary>
        private readonly HttpClient _httpClient;

        public MonthBillPdfViewModel(string fileurl)
        {
            try
            {
                // Url must be set and the busy flag cleared before SetStreamAsync runs, because
                // that method reads both immediately.
                this.Mcode = UserInfo.GetMcode();
                this.Url = fileurl;
                this.IsNotBusy = true;

                // Configure HttpClient for better reliability
                var handler = new HttpClientHandler()
                {
                    AutomaticDecompression = DecompressionMethods.GZip | DecompressionMethods.Deflate,
                    AllowAutoRedirect = true,
                    MaxAutomaticRedirections = 5,
                    UseCookies = true,
                    CookieContainer = new CookieContainer()
                };

                // Requests exceeding 30 seconds surface as TaskCanceledException, which the
                // download lambda turns into a null result.
                _httpClient = new HttpClient(handler)
                {
                    Timeout = TimeSpan.FromSeconds(30)
                };

                // Add default headers like browsers do
                _httpClient.DefaultRequestHeaders.Add("User-Agent", "Mozilla/5.0 (Windows NT 6.2; WOW64; rv:19.0) Gecko/20100101 Firefox/19.0");
                _httpClient.DefaultRequestHeaders.Add("Connection", "keep-alive");
                _httpClient.DefaultRequestHeaders.Add("Accept-Encoding", "gzip, deflate");
                _httpClient.DefaultRequestHeaders.Add("Accept", "*/*");

                // Not awaited: the constructor returns before the PDF arrives, and exceptions stay
                // inside SetStreamAsync's own catch.
                this.SetStreamAsync();
            }
            catch (Exception ex)
            {
                // Handle initialization errors gracefully
            }
        }
        public double PayAmount
        {
            get => payAmount;
            set
            {
                payAmount = value;
                OnPropertyChanged(nameof(PayAmount));
                // Payment is enabled only for a strictly positive amount: 150.5 enables it, while
                // 0 or -10 disables it.
                EnablePayment = PayAmount > 0;
            }
        }
        public bool EnablePayment
        {
            get => enablePayment;
            set
            {
                enablePayment = value;
                OnPropertyChanged(nameof(EnablePayment));
            }
        }

        public string Mcode
        {
            get => mcode;
            set { mcode = value; OnPropertyChanged(nameof(Mcode)); }
        }
        public string Url { get; set; }
        public Stream PdfDocumentStream
        {
            get { return pdfDocumentStream; }
            set
            {
                // Skips notification when the same reference is assigned, so a failed download
                // leaving the stream null raises no change event.
                if (value != pdfDocumentStream)
                {
                    pdfDocumentStream = value;
                    OnPropertyChanged(nameof(PdfDocumentStream));
                }
            }
        }
        async void SetStreamAsync()
        {
            try
            {
                // Prevents a second load while DownloadPdfStreamAsync holds IsBusy true.
                if (IsBusy) return;

                if (!isConnection())
                {
                    await Shell.Current.DisplayAlert("Alert", "Please check Internet connection", "OK");
                    return;
                }

                // Null comes back for a blank URL, a non-success status, an unusable redirect, a
                // timeout, or any other exception.
                PdfDocumentStream = await DownloadPdfStreamAsync(Url);

                if (PdfDocumentStream == null)
                {
                    await Shell.Current.DisplayAlert("Error", "Failed to load PDF. Please try again.", "OK");
                }
            }
            catch (Exception ex)
            {
            }
        }

        private async Task<Stream> DownloadPdfStreamAsync(string url)
        {
            if (string.IsNullOrWhiteSpace(url))
                return null;

            try
            {
                IsBusy = true;

                // All exceptions inside the task are mapped to null, so the outer catch only sees
                // failures from scheduling or awaiting the task itself.
                return await Task.Run(async () =>
                {
                    try
                    {
                        // First, try the original URL
                        using (var response = await _httpClient.GetAsync(url))
                        {
                            // Check if we got redirected
                            if (response.StatusCode == HttpStatusCode.Found)
                            {
                                // Get the redirect location
                                if (response.Headers.Location != null)
                                {
                                    // Only a 302 is followed here, once, using the absolute
                                    // Location; a non-success response from that second request
                                    // falls through to null.
                                    var redirectUrl = response.Headers.Location.AbsoluteUri;

                                    // Follow the redirect manually
                                    using (var redirectedResponse = await _httpClient.GetAsync(redirectUrl))
                                    {
                                        if (redirectedResponse.IsSuccessStatusCode)
                                        {
                                            return await CopyToMemoryStreamAsync(redirectedResponse.Content);
                                        }
                                    }
                                }
                                return null;
                            }

                            // If not redirected but successful, proceed normally
                            if (response.IsSuccessStatusCode)
                            {
                                return await CopyToMemoryStreamAsync(response.Content);
                            }

                            // Reading the error body may itself fail, which is swallowed so the
                            // method still returns null.
                            try
                            {
                                var errorContent = await response.Content.ReadAsStringAsync();
                            }
                            catch { }

                            return null;
                        }
                    }
                    catch (TaskCanceledException)
                    {
                        // Timeout or cancellation
                        return null;
                    }
                    catch (HttpRequestException)
                    {
                        // Network/HTTP error
                        return null;
                    }
                    catch (Exception)
                    {
                        // Other errors
                        return null;
                    }
                });
            }
            catch (Exception)
            {
                // Async execution error
                return null;
            }
            finally
            {
                // Runs after both success and failure, but a blank URL returns before the try and
                // never touches IsBusy.
                IsBusy = false;
            }
        }

        /// <summary>
        /// Buffers the whole body so the returned stream remains readable after the response is
        /// disposed; the caller owns the MemoryStream.
        /// </summary>
        private async Task<MemoryStream> CopyToMemoryStreamAsync(HttpContent content)
        {
            try
            {
                using (var contentStream = await content.ReadAsStreamAsync())
                {
                    var memoryStream = new MemoryStream();
                    await contentStream.CopyToAsync(memoryStream);
                    // After copying, say, 40,000 bytes the position sits at 40,000; rewinding lets
                    // the viewer read from byte 0.
                    memoryStream.Position = 0;
                    return memoryStream;
                }
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Only full Internet access counts; limited, constrained or no access all return false.
        /// </summary>
        public bool isConnection()
        {
           return Connectivity.NetworkAccess == NetworkAccess.Internet;
        }
    }
}
