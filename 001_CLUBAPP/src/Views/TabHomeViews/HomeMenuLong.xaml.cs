/*
 * Drives the member home screen. On creation it binds a view model from a static member, copies in
 * the user's identity, loads notifications and announcements, and starts a one-minute timer that
 * keeps reloading notifications, announcements and slides. Each time the page appears it restarts
 * that timer, checks the store for a newer build, loads events if needed, asks the server whether
 * the account is still valid and then sets up push topics and token registration. Tap handlers
 * turn menu codes into native pages, web pages under GlobalSetting.HostId, view model commands or
 * a coming-soon popup. Logout reverses the push subscriptions, clears stored credentials and ends
 * the process, while boolean flags keep the async checks from overlapping and limit push setup to
 * one attempt per page instance.
 */
using System.Diagnostics;
using CLUBAPP.DbModels;
using CLUBAPP.Dependency;
using CLUBAPP.Extensions;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Pages;
using CLUBAPP.ViewModels;
using CLUBAPP.Views.HomeViews;
using MvvmHelpers;
using Newtonsoft.Json;
using Microsoft.Maui;
using Plugin.Firebase.CloudMessaging;
using Syncfusion.Maui.ListView;

namespace CLUBAPP.Views.TabHomeViews;

public partial class HomeMenuLong : ContentPage
{
    /// <summary>
    /// Created and started by StartCheckingNewMessages; OnAppearing and OnDisappearing start and
    /// stop it, so the periodic reload pauses while another page covers this one.
    /// </summary>
    IDispatcherTimer timer;

    /// <summary>
    /// Injected through the constructor; IsLatestVersion uses it to compare installed and store
    /// versions and to open the store page.
    /// </summary>
    ILatestVersion _latestversion = null;

    HomeMenuLongViewModel vm;

    /// <summary>
    /// Resolves the binding context on first use and caches it in vm; if BindingContext were
    /// replaced later, this property would keep returning the first view model.
    /// </summary>
    HomeMenuLongViewModel ViewModel => vm ??= BindingContext as HomeMenuLongViewModel;

    /// <summary>
    /// Set in the finally of UpdateUserNotificationTagsAsync whether or not that run succeeded, so
    /// later appearances of the same page instance skip the push setup entirely.
    /// </summary>
    bool _updatingnotificationtags = false;
    /// <summary>
    /// Guard for IsLatestVersion, which is async void and can be started again by another
    /// OnAppearing while the first check is still waiting on the store or on its dialog.
    /// </summary>
    bool checkingversion = false;
    /// <summary>
    /// Guard for CheckUserStatus so repeated appearances don't send overlapping status requests or
    /// show the invalid-account alert twice.
    /// </summary>
    bool IsCheckingStatus = false;

    public HomeMenuLong(ILatestVersion latestVersion)
	{
		InitializeComponent();
        // The view model is not created here, so its collections and counts can outlive this page
        // instance.
        BindingContext = HomeMenuLongBaseModel.MainViewModel;
        NavigationPage.SetHasNavigationBar(this, false);
        _latestversion = latestVersion;
        // Identity fields are copied from UserInfo only here, not on each appearance.
        ViewModel.UserCardCode = UserInfo.GetCardCode();
        ViewModel.Mcode = UserInfo.GetMcode();
        ViewModel.UserName = UserInfo.GetUserName();

        // Initial load; the timer started below repeats these two loads, plus the slides, every
        // minute.
        ViewModel.LoadLatestNotificationsCommand.Execute(false);
        ViewModel.LoadAnnouncementsCommand.Execute(false);

        StartCheckingNewMessages();
	}

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        timer?.Start();
        // Not awaited: the version check runs on its own while the rest of OnAppearing continues,
        // and its flag prevents a second concurrent check.
        IsLatestVersion();

        // Events load only while the Committee collection is empty, so once it has items later
        // appearances skip this call.
        if (ViewModel.Committee.Count == 0)
        {
            ViewModel.LoadEventsCommand.Execute(false);
        }

        // Refreshes the unread badge from the persisted total each time the page appears.
        ViewModel.NewMessageCount = Settings.Current.TotUnReadMessages;

        // Awaited so the account check finishes before the push setup starts.
        await CheckUserStatus();

        await UpdateUserNotificationTagsAsync();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // timer stays null if creation failed in StartCheckingNewMessages; the empty catch absorbs
        // that case.
        try
        {
            timer.Stop();
        }
        catch (Exception)
        {
        }
    }

    /// <summary>
    /// Runs the push setup at most once per page instance. On Android it first reconciles the
    /// stored PushNotificationsEnabled setting with the device's notification permission. Then, if
    /// tags were never registered and the device has internet, it subscribes to topics, fetches the
    /// messaging token and sends it to the club service. Only a registration that completes without
    /// throwing sets PushNotifcationTagsUpdated, so a failed attempt is retried by a later page
    /// instance; every exception is swallowed.
    /// </summary>
    private async Task UpdateUserNotificationTagsAsync()
    {
        if (_updatingnotificationtags)
        {
            return;
        }
        try
        {
            // When the stored flag is off, the device permission decides: if notifications are
            // disabled the user is offered the app's system settings, and if they are enabled the
            // stored flag is simply switched on without a prompt.
            if (DeviceInfo.Current.Platform == DevicePlatform.Android)
            {
                if (!Settings.Current.PushNotificationsEnabled)
                {
                    if (!NotificationsHelper.AreDeviceNotificationsEnabled())
                    {
                        if (await Application.Current.MainPage.DisplayAlert(
                            "Enable Notifications",
                            "Your notifications system are currently turned off",
                            "Go to Settings", "Cancel"))
                        {
                            AppInfo.ShowSettingsUI();
                        }
                    }
                    else
                    {
                        Settings.Current.PushNotificationsEnabled = true;
                    }
                }
            }

            if (!Settings.Current.PushNotifcationTagsUpdated)
            {
                if (isConnection())
                {
                    string MCode = UserInfo.GetMcode();
                    string UserId = UserInfo.GetCardCode();

                    // Each code is subscribed in two spellings, lowercased with spaces removed and
                    // lowercased as is; a code "AB 12" gives topics "ab12" and "ab 12".
                    // Logout_Clicked unsubscribes the same six topics. A failure here is swallowed
                    // and registration below still proceeds.
                    try
                    {
                        await NotificationsHelper.SubscribeTopicAsync(MCode.Replace(" ", "").ToLower());
                        await NotificationsHelper.SubscribeTopicAsync(UserId.Replace(" ", "").ToLower());
                        await NotificationsHelper.SubscribeTopicAsync(MCode.ToLower());
                        await NotificationsHelper.SubscribeTopicAsync(UserId.ToLower());
                        await NotificationsHelper.SubscribeTopicAsync("member");
                        await NotificationsHelper.SubscribeTopicAsync("all");
                    }
                    catch
                    {
                    }

                    // On platforms other than Android and iOS this object is sent with its fields
                    // left unset.
                    AudienceRegister ar = new AudienceRegister();

                    if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                    {
                        ar.RegId = await CrossFirebaseCloudMessaging.Current.GetTokenAsync();
                        ar.AudienceCode = UserId;
                        ar.DevicePlatform = "Android";
                        ar.PrimaryTag = "member";
                    }
                    else if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                    {
                        ar.RegId = await CrossFirebaseCloudMessaging.Current.GetTokenAsync();
                        ar.AudienceCode = UserId;
                        ar.DevicePlatform = "iOS";
                        ar.PrimaryTag = "member";
                    }

                    // The service call runs through Task.Run but is awaited, so the flag below is
                    // set only after registration finishes without throwing.
                    await Task.Run(async () =>
                    {
                        await App.ClubService.RegisterNotificationDetails(ar);
                    });

                    // Reset to false by Logout_Clicked so the next signed-in user registers again.
                    Settings.Current.PushNotifcationTagsUpdated = true;
                }
            }
        }
        catch
        {
        }
        finally
        {
            _updatingnotificationtags = true;
        }
    }

    /// <summary>
    /// Builds the polling timer. If creation throws, the error is shown as an alert and timer stays
    /// null, which the null check in OnAppearing and the catch in OnDisappearing tolerate.
    /// </summary>
    void StartCheckingNewMessages()
    {
        try
        {
            timer = Dispatcher.CreateTimer();
            // 60000 ms gives one minute between reloads.
            timer.Interval = TimeSpan.FromMilliseconds(60000);
            timer.Tick += (s, e) =>
            {
                // Dispatch runs the three commands on the UI thread, where the bound collections
                // are updated.
                Dispatcher.Dispatch(() =>
                {
                    ViewModel.LoadLatestNotificationsCommand.Execute(false);
                    ViewModel.LoadAnnouncementsCommand.Execute(false);
                    ViewModel.LoadSlidesCommand.Execute(false);
                });
            };
            timer.Start();
        }
        catch (Exception ex)
        {
            DisplayAlert("Timer Error:", ex.Message, "Ok");
        }
    }

    /// <summary>
    /// Asks the injected service whether the installed build is current. If it is not, and both
    /// version strings are available, the user is offered an update and taken to the store: on iOS
    /// through a fixed store address, elsewhere through the service's own store opener. Any
    /// exception becomes an alert, and the finally clears the guard on every path out of the try.
    /// </summary>
    public async void IsLatestVersion()
    {
        try
        {
            if (!isConnection())
            {
                return;
            }

            if (checkingversion)
            {
                return;
            }

            checkingversion = true;

            var upToDate = await _latestversion.IsUsingLatestVersion();
            if (!upToDate)
            {
                string latestVersionNumber = await _latestversion.GetLatestVersionNumber();
                string installedVersionNumber = _latestversion.InstalledVersionNumber;

                // Without both numbers the prompt text would be incomplete, so the user is not
                // asked at all.
                if (string.IsNullOrEmpty(latestVersionNumber) || string.IsNullOrEmpty(installedVersionNumber))
                {
                    return;
                }

                var update = await DisplayAlert("New Version", "There is a new version " + latestVersionNumber + " of this app available, current version is " + installedVersionNumber + ". Would you like to update now?", "Yes", "No");

                if (update)
                {
                    if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                    {
                        // Right now just update using a URL
                        if (!string.IsNullOrEmpty("https://itunes.apple.com/us/app/club-app/id0000000000#?platform=iphone"))
                        {
                            await Launcher.OpenAsync(new Uri("https://itunes.apple.com/us/app/club-app/id0000000000#?platform=iphone"));
                        }
                        else // If you haven't configured your iOS store URL we'll just attempt using the device to open the iOS App Store
                        {
                            await _latestversion.OpenAppInStore();
                        }
                    }
                    else
                    {
                        await _latestversion.OpenAppInStore();
                    }
                }
            }
        }
        catch (Exception ex)
        {
            await DisplayAlert("New Version Check Error:", ex.Message, "Ok");
        }
        finally
        {
            checkingversion = false;
        }
    }

    /// <summary>
    /// Opens the Shell flyout menu.
    /// </summary>
    void ImageButton_Clicked(object sender, EventArgs e)
    {
        Shell.Current.FlyoutIsPresented = true;
    }

    async void OpenAnnouncementsPage(object sender, TappedEventArgs e)
    {
        await NavigationService.PushAsync(Navigation, new ClubAnnouncements(), true);
    }

    async void FoodMenu_Clicked(object sender, EventArgs e)
    {
        await NavigationService.PushAsync(Navigation, new FoodOrder.MultiPosOrders.FoodOrderMainMenu_Loc(), true);
    }

    /// <summary>
    /// Does not open a recharge page; it sets the feature name on the view model and shows the
    /// coming-soon popup.
    /// </summary>
    async void SmartCardRecharge_Clicked(object sender, EventArgs e)
    {
        ViewModel.MenuName = "Smart Card";
        ComingSoonPopup.Show();
    }

    /// <summary>
    /// Menu tiles are StackLayouts whose label's ClassId holds the menu code that picks the action.
    /// Codes lead to a native page pushed through NavigationService, a web page at a path under
    /// GlobalSetting.HostId, a view model command, or the coming-soon popup with MenuName set; an
    /// unknown code shows a not-available alert. Example: a label with ClassId "Gallery" opens
    /// HostId + "/Mobile/Gallery/Index" titled "Image Gallery".
    /// </summary>
    private async void MenuItem_Clicked(object sender, TappedEventArgs e)
    {
        var layout = (StackLayout)sender;
        string url = string.Empty;
        if (layout != null)
        {
            // Precondition: the tile has at least two children and the second is a Label,
            // otherwise the index or the cast throws before the null check.
            Label label = (Label)layout.Children[1];

            if (label == null)
            {
                return;
            }

            string text = label.Text;
            string menuCode = label.ClassId;

            // Codes are matched case-sensitively; "mytransactions" is all lowercase while the
            // other codes are PascalCase.
            switch (menuCode)
            {
                case "EventBooking":
                    {
                        ViewModel.MenuName = "Event Ticket Booking";
                        ComingSoonPopup.Show();
                        break;
                    }
                case "Gallery":
                    {
                        url = GlobalSetting.HostId + "/Mobile/Gallery/Index";
                        await NavigationService.PushAsync(Navigation, new NewWebVeiwPage(url, "Image Gallery"));
                        break;
                    }
                case "SportsBooking":
                    {
                        ViewModel.LoadSportsTypeCommand.Execute(false);
                        break;
                    }
                case "SportsBookingHistory":
                    {
                        await NavigationService.PushAsync(Navigation, new SportsBooking.SportsBookingHistory(), true);
                        break;
                    }
                case "mytransactions":
                    {
                        await NavigationService.PushAsync(Navigation, new MemberAllTrans(), true);
                        break;
                    }
                case "BanquetBooking":
                    {
                        url = GlobalSetting.HostId + "/PartyHallBooking/Index"; 
                        await NavigationService.PushAsync(Navigation, new NewWebVeiwPage(url, "Banquet Hall Booking Request"));
                        break;
                    }
                case "CurrentUsage":
                    {
                        await NavigationService.PushAsync(Navigation, new MemberCurrentUsage(), true);
                        break;
                    }
                case "MonthBills":
                    {
                        await NavigationService.PushAsync(Navigation, new MonthBillView(), true);
                        break;
                    }
                case "ClubNewsLetters":
                    {
                        await NavigationService.PushAsync(Navigation, new ClubNewsLetters(), true);
                        break;
                    }
                case "ClubFacilities":
                    {
                        await NavigationService.PushAsync(Navigation, new ClubFacilityList(), true);
                        break;
                    }
                case "ProfileView":
                    {
                        await NavigationService.PushAsync(Navigation, new ProfileView(), true);
                        break;
                    }
                case "SmartCard":
                    {
                        await NavigationService.PushAsync(Navigation, new SmartCardRecharge(), true);
                        break;
                    }
                case "SmartCardLedger":
                    {
                        await NavigationService.PushAsync(Navigation, new SmartCardLedgerNew(), true);
                        break;
                    }
                case "MemberLedger":
                    {
                        await NavigationService.PushAsync(Navigation, new MemberLedgerOthr(), true);
                        break;
                    }
                case "RoomBooking":
                    {
                        ViewModel.MenuName = "Room Booking";
                        ComingSoonPopup.Show();
                        break;
                    }
                case "ClubEvents":
                    {
                        await NavigationService.PushAsync(Navigation, new EventView(), true);
                        break;
                    }
                case "Offers":
                    {
                        await NavigationService.PushAsync(Navigation, new ClubOfferList(), true);
                        break;
                    }
                case "Notification":
                    {
                        await NavigationService.PushAsync(Navigation, new ApiNotifications(), true);
                        break;
                    }
                case "Contacts":
                    {
                        url = GlobalSetting.HostId + "/Mobile/ClubStaffContact/ViewContacts"; 
                        await NavigationService.PushAsync(Navigation, new NewWebVeiwPage(url, "Club Contacts"), true);
                        break;
                    }
                case "AffiliatedClub":
                    {
                        await NavigationService.PushAsync(Navigation, new AffiliatedClubList(), true);
                        break;
                    }
                case "FeedBack":
                    {
                        await NavigationService.PushAsync(Navigation, new SendFeedBack(), true);
                        break;
                    }
                case "Directory":
                    {
                        await NavigationService.PushAsync(Navigation, new MemberDirectoryNew(), true);
                        break;
                    }
                // Opens a fixed PDF path under the host in the in-app PDF viewer.
                case "PastCommittee":
                    {
                        string DocumentLink = GlobalSetting.HostId + "/DOCS/bbsr_pastcommittee_list.pdf";
                        Page nextPage = new PdfDocumentViewer("Past President", DocumentLink);
                        await NavigationService.PushAsync(Navigation, nextPage, true);
                        break;
                    }
                case "FoodOrder":
                    {
                        await NavigationService.PushAsync(Navigation, new FoodOrder.MultiPosOrders.FoodOrderMainMenu_Loc(), true);
                        break;
                    }
                case "TableBooking":
                    {
                        await NavigationService.PushAsync(Navigation, new TableBookingLoc(), true);
                        break;
                    }
                case "FoodMenu":
                    {
                        ViewModel.LoadFoodMenuCommand.Execute(false);
                        break;
                    }
                default:
                    {
                        await DisplayAlert("Alert", "Facility not avalilable now!", "Ok");
                        break;
                    }
            }
        }
    }

    /// <summary>
    /// Validates the amount and connectivity, then encrypts the selected card code, member code and
    /// amount with CryptoClass and passes them as query values to the host's recharge web page.
    /// Example: an amount of 500 becomes the string "500" before it is encrypted.
    /// </summary>
    private async void ButCardRecharge_Clicked(object sender, EventArgs e)
    {
        // Zero and negative amounts stop here with an alert.
        if (ViewModel.RechargeAmount <= 0)
        {
            await DisplayAlert("Alert", "Please provide amount!", "OK");
            return;
        }

        if (!isConnection())
        {
            await DisplayAlert("Alert", "Please check your internet connection!", "OK");
            return;
        }

        string RechargeAmount = ViewModel.RechargeAmount.ToString();

        CryptoClass crypto = new CryptoClass();

        string CardCode = ViewModel.SelectedCardCode;
        string Mcode = UserInfo.GetMcode();

        CardCode = crypto.encrypt(CardCode, "<ENCRYPTION_KEY>", "<ENCRYPTION_IV>");
        Mcode = crypto.encrypt(Mcode, "<ENCRYPTION_KEY>", "<ENCRYPTION_IV>");
        RechargeAmount = crypto.encrypt(RechargeAmount, "<ENCRYPTION_KEY>", "<ENCRYPTION_IV>");

        // Uri.EscapeDataString keeps any reserved characters in the encrypted text from breaking
        // the query string.
        string url = GlobalSetting.HostId + "/Mobile/SmartRecharge/IndexAmt?zx=" + Uri.EscapeDataString(CardCode) +
                     "&zc=" + Uri.EscapeDataString(Mcode) + "&xa=" + Uri.EscapeDataString(RechargeAmount);

        await NavigationService.PushAsync(Navigation, new NewWebVeiwPage(url, "Smart Card Recharge"));
    }

    /// <summary>
    /// Asks the server whether the member code is still valid. A null result, an empty DataKey or a
    /// DataKey of "0" leaves the user signed in; any other DataKey, such as "1", shows an alert,
    /// deletes the stored user and credentials, logs the event when online and makes a new login
    /// page the root. Without internet nothing is checked, and all errors are swallowed.
    /// </summary>
    protected async Task CheckUserStatus()
    {
        if (IsCheckingStatus)
        {
            return;
        }

        if (isConnection())
        {
            try
            {
                IsCheckingStatus = true;

                string userid = UserInfo.GetMcode();

                KeyDescDetails result = await App.ClubService?.CheckUserStatus(userid);

                if (result != null && !string.IsNullOrEmpty(result.DataKey) && result.DataKey != "0")
                {
                    await DisplayAlert("Alert", "User account invalidated, please login again!", "Ok");

                    App.AccountDb.DeleteUser();
                    App.UserAccount.DeleteCredentials();

                    // Connectivity is checked again after the alert, which waits for the user,
                    // before the log request is sent.
                    if (isConnection())
                    {
                        await App.ClubService.CreateLog(userid);
                    }

                    Application.Current.MainPage = new NavigationPage(new LoginPage());
                }
            }
            catch
            {
            }
            finally
            {
                IsCheckingStatus = false;
            }
        }
    }

    /// <summary>
    /// Only NetworkAccess.Internet counts; constrained, local-only or no access all return false.
    /// </summary>
    public bool isConnection()
    {
        var accessType = Connectivity.NetworkAccess;

        if (accessType != NetworkAccess.Internet)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Dials the number shown in the tapped label; OpenAsync is not awaited, so the catch only
    /// covers text that can't form a Uri.
    /// </summary>
    private void GestPhone_Clicked(object sender, TappedEventArgs e)
    {
        Label lbl = (Label)sender;

        if (!string.IsNullOrEmpty(lbl.Text))
            try
            {
                Launcher.OpenAsync(new Uri("tel:" + lbl.Text));
            }
            catch { }
    }

    /// <summary>
    /// Unlike GestEmail_Clicked, the address comes from the image's ClassId, and an empty one gets
    /// an alert instead of being ignored.
    /// </summary>
    private async void ImgGestEmail_Clicked(object sender, TappedEventArgs e)
    {
        string email = ((Image)sender).ClassId;
        if (!string.IsNullOrEmpty(email))
        {
            try
            {
                await Launcher.OpenAsync(new Uri("mailto:" + email));
            }
            catch
            {
            }
        }
        else
        {
            await DisplayAlert("Alert", "Email id is not provided!", "Ok");
        }
    }

    /// <summary>
    /// Opens a mail composer for the label's text; an empty label is ignored.
    /// </summary>
    private void GestEmail_Clicked(object sender, TappedEventArgs e)
    {
        Label lbl = (Label)sender;

        if (!string.IsNullOrEmpty(lbl.Text))
            try
            {
                Launcher.OpenAsync(new Uri("mailto:" + lbl.Text));
            }
            catch
            {
            }
    }

    /// <summary>
    /// Pushes directly on Navigation rather than through NavigationService.
    /// </summary>
    private async void GestShowAllNotifications_Clicked(object sender, TappedEventArgs e)
    {
        await Navigation.PushAsync(new ApiNotifications());
    }

    private async void GestShowAllNotice_Clicked(object sender, TappedEventArgs e)
    {
        await Navigation.PushAsync(new ClubDocuments());
    }

    /// <summary>
    /// Handles taps in the Syncfusion list; the overload further down does the same for the MAUI
    /// ListView. A tapped ClubDocs with a link opens in the PDF viewer; if pushing that page
    /// throws, the link is wrapped in an online document viewer address and shown in a web view
    /// instead.
    /// </summary>
    private async void NoticeBoardListView_ItemTapped(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
    {
        ClubDocs doc = e.DataItem as ClubDocs;

        if (doc == null)
        {
            return;
        }

        if (!isConnection())
        {
            await DisplayAlert("Alert", "Please check Internet connection!", "Ok");
            return;
        }

        try
        {
            if (doc.DocumentLink != null && !string.IsNullOrEmpty(doc.DocumentLink))
            {
                await Navigation.PushAsync(new PdfDocumentViewer(doc.DocumentType, doc.DocumentLink));
            }
            else
            {
                await DisplayAlert("Alert", "Invalid document!", "Ok");
            }
        }
        catch (Exception ex)
        {
            // The document link becomes the url parameter of an embedded online viewer page.
            string url = $"https://docs.google.com/gview?url=" + doc.DocumentLink + "&embedded=true";
            await Navigation.PushAsync(new NewWebVeiwPage(url, doc.DocumentType));
        }
    }

    /// <summary>
    /// Tapping any notification item opens the documents list, not the item itself.
    /// </summary>
    private async void NotificationListView_ItemTapped(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
    {
        await Navigation.PushAsync(new ClubDocuments());
    }

    private async void CommitteeListView_ItemTapped(object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
    {
        await Navigation.PushAsync(new ClubManagements());
    }

    private async void TableBooking_Clicked(object sender, EventArgs e)
    {
        await NavigationService.PushAsync(Navigation, new TableBookingLoc(), true);
    }   

    private async void OpenNotifications_Clicked(object sender, EventArgs e)
    {
        await NavigationService.PushAsync(Navigation, new ApiNotifications(), true);
    }

    private async void OpenUserAccount_Clicked(object sender, EventArgs e)
    {
        await NavigationService.PushAsync(Navigation, new UserQRCodeInfo(), true);        
    }

    /// <summary>
    /// Reads the stored user first because its member and card codes are needed to unsubscribe the
    /// six topics added by UpdateUserNotificationTagsAsync. It then deletes the local user and
    /// credentials, clears the tag flag so the next login registers again, logs the logout when
    /// connected and ends the process.
    /// </summary>
    private async void Logout_Clicked(object sender, EventArgs e)
    {
        try
        {
            User user = App.AccountDb.GetUser().FirstOrDefault();

            string mcode = string.Empty, cardcode = string.Empty;
            if (user != null)
            {
                mcode = user.MCode;
                cardcode = user.CardCode;

                try
                {
                    await CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync("member");
                    await CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync("all");
                    await CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(mcode.Replace(" ", "").ToLower());
                    await CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(cardcode.Replace(" ", "").ToLower());

                    await CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(mcode.ToLower());
                    await CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(cardcode.ToLower());
                }
                catch
                {
                }
            }

            // The user id is read before the credentials are deleted on the following lines.
            string userid = App.UserAccount.UserId;
            App.AccountDb.DeleteUser();
            App.UserAccount.DeleteCredentials();
            Settings.Current.PushNotifcationTagsUpdated = false;

            if (Settings.Current.IsConnected)
            {
                await App.ClubService.CreateLog(userid);
            }

            Process.GetCurrentProcess().Kill();

            Application.Current.MainPage = new NavigationPage(new LoginPage());
        }
        catch
        {
        }
    }

    /// <summary>
    /// Launches the messaging app through a platform service: iOS gets a URL scheme, Android a
    /// package name. A false result and an exception both lead to the app's store page.
    /// </summary>
    private async void OpenWhatsapp_Clicked(object sender, EventArgs e)
    {
        var iLaunchAppService = DependencyService.Get<ILanunchExternalApp>();

        try
        {
            var status = await iLaunchAppService.LaunchApp(DeviceInfo.Current.Platform == DevicePlatform.iOS ? "whatsapp://" : "com.whatsapp");

            if (!status)
                await OpenWhatsAppStorePageAsync();
        }
        catch (Exception)
        {
            await OpenWhatsAppStorePageAsync();
        }
    }

    /// <summary>
    /// Picks the App Store address on iOS and the Play Store address on every other platform.
    /// </summary>
    Task OpenWhatsAppStorePageAsync() => Launcher.TryOpenAsync(DeviceInfo.Current.Platform == DevicePlatform.iOS
            ? new Uri(@"https://apps.apple.com/us/app/whatsapp-messenger/id310633997")
            : new Uri(@"https://play.google.com/store/apps/details?id=com.whatsapp"));

    /// <summary>
    /// Same flow as the Syncfusion overload above, reading the tapped ClubDocs from e.Item.
    /// </summary>
    private async void NoticeBoardListView_ItemTapped(object sender, Microsoft.Maui.Controls.ItemTappedEventArgs e)
    {
        ClubDocs doc = e.Item as ClubDocs;

        if (doc == null)
        {
            return;
        }

        if (!isConnection())
        {
            await DisplayAlert("Alert", "Please check Internet connection!", "Ok");
            return;
        }

        try
        {
            if (doc.DocumentLink != null && !string.IsNullOrEmpty(doc.DocumentLink))
            {
                await Navigation.PushAsync(new PdfDocumentViewer(doc.DocumentType, doc.DocumentLink));
            }
            else
            {
                await DisplayAlert("Alert", "Invalid document!", "Ok");
            }
        }
        catch (Exception ex)
        {
            string url = $"https://docs.google.com/gview?url=" + doc.DocumentLink + "&embedded=true";
            await Navigation.PushAsync(new NewWebVeiwPage(url, doc.DocumentType));
        }
    }

    /// <summary>
    /// Opens the tapped image's source full-screen as a modal page titled "Full Image"; any
    /// failure, such as a sender without gesture recognizers, is swallowed.
    /// </summary>
    private async void ViewFullImage(object sender, TappedEventArgs e)
    {
        try
        {
            var image = (Image)sender;

            var tapGestureRecognizer = (TapGestureRecognizer)image.GestureRecognizers[0];
            
            if (image != null)
            {
                var imageSource = image.Source;
                string pageTitle = "Full Image";

                await Microsoft.Maui.Controls.Application.Current.MainPage.Navigation.PushModalAsyncSingle(new ImageScreenNew(imageSource, pageTitle), animated: false); 
            }
        }
        catch
        {

        }
    }


}
