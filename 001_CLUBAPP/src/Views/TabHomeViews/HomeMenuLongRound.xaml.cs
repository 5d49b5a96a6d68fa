/*
 * Runs the club app's home page for a signed-in member. It routes taps on menu tiles, lists and
 * contact links to other pages, web views, PDF viewers or external apps. The constructor fills the
 * shared view model from the stored user info and starts a 10-second timer that reloads
 * notifications, announcements and slides; OnAppearing restarts that timer and OnDisappearing
 * stops it. Each time the page appears it also checks the app version, rechecks the account on the
 * server and, once per page instance, registers push-notification topics. Logout and a server-side
 * invalidation both clear the stored account and replace the main page with the login page.
 */
using CLUBAPP.Dependency;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.ViewModels;
using CLUBAPP.Views.FoodOrder.MultiPosOrders;
using CLUBAPP.Views.HomeViews;
using CLUBAPP.Views.OldTableBooking;
using Plugin.Firebase.CloudMessaging;
using Syncfusion.Maui.Core;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Popup;
using System.Net.Mail;
using Syncfusion.Maui.Rotator;
using ItemTappedEventArgs = Syncfusion.Maui.ListView.ItemTappedEventArgs;

namespace CLUBAPP.Views.TabHomeViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class HomeMenuLongRound : ContentPage
{
    /// <summary>
    /// Supplied by the constructor and used only by IsLatestVersion to compare the installed and
    /// store versions.
    /// </summary>
    ILatestVersion _latestversion;

    /// <summary>
    /// Created once in StartCheckingNewMessages, started in OnAppearing and stopped in
    /// OnDisappearing, so polling runs only while the page is visible.
    /// </summary>
    IDispatcherTimer timer;

    HomeMenuLongViewModel vm;

    /// <summary>
    /// Set to true in the finally block after the first registration attempt, whether it succeeded
    /// or not, so later OnAppearing calls skip UpdateUserNotificationTagsAsync for this page
    /// instance.
    /// </summary>
    private bool _updatingnotificationtags;

    /// <summary>
    /// Guards IsLatestVersion so two quick appearances do not show two update prompts; it is reset
    /// in the finally block.
    /// </summary>
    private bool checkingversion;
    /// <summary>
    /// Guards CheckUserStatus against overlapping server calls from repeated OnAppearing events.
    /// </summary>
    private bool IsCheckingStatus;

    /// <summary>
    /// Caches the cast of BindingContext on first use. If BindingContext is not yet a
    /// HomeMenuLongViewModel, the result is null and the cast is retried on the next access, so the
    /// constructor sets BindingContext first.
    /// </summary>
    HomeMenuLongViewModel ViewModel => vm ??= BindingContext as HomeMenuLongViewModel;

    public HomeMenuLongRound(ILatestVersion latestVersion)
    {
        InitializeComponent();
        // The page binds to a shared view model instance rather than a new one, so values set here
        // are seen by every page that uses MainViewModel.
        BindingContext = HomeMenuLongBaseModel.MainViewModel;
        NavigationPage.SetHasNavigationBar(this, false);

        _latestversion = latestVersion;

        ViewModel.UserCardCode = UserInfo.GetCardCode();
        ViewModel.Mcode = UserInfo.GetMcode();
        ViewModel.UserName = UserInfo.GetUserName();
        // Recharge starts with the member's own card; ButCardRecharge_Clicked encrypts whatever
        // SelectedCardCode holds when the button is pressed.
        ViewModel.SelectedCardCode = ViewModel.UserCardCode;
        // The view model outlives a sign-out: emptied, its lists and balance load again for this member.
        ViewModel.Contacts.Clear();

        // The trimmed relation code is compared with one fixed value; every other value, including
        // an empty string, marks the account as not the owner.
        if (UserInfo.GetMemRelation().Trim() == "4367")
        {
            ViewModel.IsOwnerAccount = true;
        }
        else
        {
            ViewModel.IsOwnerAccount = false;
        }

        ProfileImage.ImageSource = UserInfo.GetProfileImage();
        // The same three loads are repeated by the timer tick, so the page shows data at once
        // instead of waiting for the first 10-second interval.
        ViewModel.LoadLatestNotificationsCommand.Execute(false);
        ViewModel.LoadAnnouncementsCommand.Execute(false);
        ViewModel.LoadSlidesCommand.Execute(false);

        // Starting the timer here means it also runs before the first OnAppearing; OnAppearing's
        // Start call then has no further effect until the page has disappeared once.
        StartCheckingNewMessages();
    }

    protected override async void OnAppearing()
    {
        base.OnAppearing();
        // The null-conditional covers the case where StartCheckingNewMessages swallowed an
        // exception before assigning the timer.
        timer?.Start();
        IsLatestVersion();
        // Events load only while Contacts is empty, which the constructor guarantees for the first
        // appearance.
        if (ViewModel.Contacts.Count == 0)
        {
            ViewModel.LoadEventsCommand.Execute(false);
        }
        ViewModel.NewMessageCount = Settings.Current.TotUnReadMessages;
        // The status check is awaited before topic registration, so an invalidated account is sent
        // to the login page before any subscription work starts.
        await CheckUserStatus();
        await UpdateUserNotificationTagsAsync();
    }

    async Task UpdateUserNotificationTagsAsync()
    {
        // Once the flag is set, later calls return at once, so the whole method effectively runs
        // once per page instance.
        if (_updatingnotificationtags)
        {
            return;
        }

        try
        {
            // If on Android, we need to make sure notifications are enabled
            if (DeviceInfo.Current.Platform == DevicePlatform.Android && !Settings.Current.PushNotificationsEnabled)
            {
                if (!NotificationsHelper.AreDeviceNotificationsEnabled())
                {
                    bool gotosettings = await Application.Current.MainPage.DisplayAlert("Enable Notifications", "Your notifications system are currently turned off", "Go to Settings", "Cancel");
                    if (gotosettings)
                    {
                        AppInfo.ShowSettingsUI();
                    }
                }
                else
                {
                    Settings.Current.PushNotificationsEnabled = true;
                }
            }

            // Topics are registered only while the stored flag is false and the device has full
            // internet access. Logout_Clicked resets the flag, so the next sign-in registers
            // again.
            if (!Settings.Current.PushNotifcationTagsUpdated && isConnection())
            {
                string MCode = UserInfo.GetMcode();
                string UserId = UserInfo.GetCardCode();
                // Subscription failures are swallowed here so the registration with the club
                // server below still runs.
                try
                {
                    // Each code is subscribed in two forms. Example: MCode "AB 12" yields topics
                    // "ab12" and "ab 12"; a code without spaces produces the same topic twice.
                    // Logout_Clicked unsubscribes the same six topics.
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
                // On platforms other than Android and iOS the record is sent with its fields left
                // unset.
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

                // The server call runs on a thread-pool thread and is awaited, so the flag below
                // is set only after it completes.
                await Task.Run(async () => await App.ClubService.RegisterNotificationDetails(ar));

                // Reached only when no exception was thrown, so a failed registration is attempted
                // again the next time the tag flag is checked.
                Settings.Current.PushNotifcationTagsUpdated = true;
            }
        }
        catch
        {
            // ignore
        }
        finally
        {
            _updatingnotificationtags = true;
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
        // Stop is wrapped because timer stays null if StartCheckingNewMessages failed before
        // assigning it.
        try
        {
            timer.Stop();
        }
        catch { }
    }

    void StartCheckingNewMessages()
    {
        try
        {
            timer = Dispatcher.CreateTimer();
            timer.Interval = TimeSpan.FromSeconds(10);
            // Each tick dispatches the three reload commands to the page's dispatcher, the same
            // calls the constructor makes.
            timer.Tick += (s, e) =>
            {
                Dispatcher.Dispatch(() =>
                {
                    ViewModel.LoadLatestNotificationsCommand.Execute(false);
                    ViewModel.LoadAnnouncementsCommand.Execute(false);
                    ViewModel.LoadSlidesCommand.Execute(false);
                });
            };
            timer.Start();
        }
        catch { }
    }

    public async void IsLatestVersion()
    {
        try
        {
            // Without full internet access the check is skipped and the guard flag is left
            // untouched.
            if (!isConnection())
            {
                return;
            }

            // A check already in progress makes this call return at once; returning here skips the
            // try's finally only in the sense that the flag is already owned by the running check.
            if (checkingversion)
            {
                return;
            }

            checkingversion = true;
            // The installed and latest version strings are fetched only when IsUsingLatestVersion
            // reports an older install. If either string is empty, the method returns without
            // prompting.
            if (!(await _latestversion.IsUsingLatestVersion()))
            {
                var latestVer = await _latestversion.GetLatestVersionNumber();
                var instalVer = _latestversion.InstalledVersionNumber;
                if ((string.IsNullOrEmpty(latestVer)) || (string.IsNullOrEmpty(instalVer)))
                {
                    return;
                }

                var upgrade = await this.DisplayAlert("New Version", "There is a new version " + latestVer + " of this app available, current version is " + instalVer + ". Would you like to update now?", "Yes", "No");
                if (upgrade)
                {
                    // On iOS a fixed store link is opened directly; other platforms use the
                    // service's OpenAppInStore.
                    if (DeviceInfo.Platform == DevicePlatform.iOS)
                    {
                        if (!string.IsNullOrEmpty("https://itunes.apple.com/us/app/member-app/id0000000000#?platform=iphone"))
                        {
                            await Launcher.OpenAsync(new Uri("https://itunes.apple.com/us/app/member-app/id0000000000#?platform=iphone"));
                        }
                        else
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
            // Any exception from the version service is shown to the user as an alert rather than
            // thrown, since this async void method has no caller to receive it.
            await this.DisplayAlert("New Version Check Error:", ex.Message, "Ok");
        }
        finally
        {
            // Always reset, including after the early empty-version return, so the next appearance
            // can check again.
            checkingversion = false;
        }
    }

  

    void ImageButton_Clicked(object sender, EventArgs e)
    {
        // Opens the shell's side menu.
        Shell.Current.FlyoutIsPresented = true;
    }

    async void OpenAnnouncementsPage(object sender, TappedEventArgs e)
    {
        await NavigationService.PushAsync(Navigation, new ClubAnnouncements());
    }

    async void FoodMenu_Clicked(object sender, EventArgs e)
    {
        await NavigationService.PushAsync(Navigation, new FoodOrderMainMenu_Loc());
    }

    /// <summary>
    /// Every menu tile shares this handler. The tapped StackLayout's second child must be a Label,
    /// and that label's ClassId selects the destination; its Text is read but not used for routing.
    /// </summary>
    async void MenuItem_Clicked(object sender, TappedEventArgs e)
    {
        string url = "";
        // This is a direct cast, so a sender of another type throws before the null check; the
        // check only catches a null sender.
        var child = (StackLayout)sender;
        if (child != null)
        {
            var titleView = (Label)child.Children[1];
            if (titleView == null) return;
            var title = titleView.Text;
            var menutype = titleView.ClassId;
            switch (menutype)
            {
                case "CourseBooking":
                    // Spaces in the member code become "$" in the booking path. Example: "AB 12"
                    // becomes "AB$12".
                    url = "http://booking.example/#/CourseBooking/" + ViewModel.Mcode.Replace(" ", "$");
                    await NavigationService.PushAsync(Navigation, new Pages.NewWebVeiwPage(url, "Course Booking"));
                    break;
                case "RoomBookingCharges":
                    {
                        // The PDF cases build a document path on the configured host and open it
                        // in the in-app PDF viewer with a fixed title.
                        url = GlobalSetting.HostId + "/Docs/Room_Rent.pdf";
                        await NavigationService.PushAsync(Navigation, new PdfDocumentViewer("Room Booking Charges", url));
                        break;
                    }
                case "FacilityCharges":
                    {
                        url = GlobalSetting.HostId + "/Docs/Facilities_Charge.pdf";
                        await NavigationService.PushAsync(Navigation, new PdfDocumentViewer("Facility Charges", url));
                        break;
                    }
                case "BanquetBookingCharges":
                    {
                        url = GlobalSetting.HostId + "/Docs/Event_Booking_Charges.pdf";
                        await NavigationService.PushAsync(Navigation, new PdfDocumentViewer("Banquet Booking Charges", url));
                        break;
                    }
                case "Announcements":
                    await NavigationService.PushAsync(Navigation, new ClubAnnouncements());
                    break;
                case "ClubDocument":
                    await NavigationService.PushAsync(Navigation, new Pages.ClubDocuments());
                    break;
                case "BanquetBookingRequest":
                    await NavigationService.PushAsync(Navigation, new BanquetBookingRequest());
                    break;
                case "SportFacilities":
                    await NavigationService.PushAsync(Navigation, new SportsFacilityList());
                    break;
                case "ScClubWl":
                                   await NavigationService.PushAsync(Navigation, new Pages.SCWaitingListDocs());
                    break;
                case "GuestEntry":
                    // These cases set MenuName before showing the coming-soon popup, so the popup
                    // can name the feature that was tapped.
                    ViewModel.MenuName = "Guest Entry";
                    ComingSoonPopup.Show();
                    break;
                case "TicketBooking":
                    url = GlobalSetting.HostId + "/PartySeatBooking/BookingSeat";
                    await NavigationService.PushAsync(Navigation, new Pages.NewWebVeiwPage(url, "Ticket Booking"));
                    break;
                case "SportsBooking":
                    // Runs a view-model command instead of navigating; any page change is left to
                    // that command.
                    ViewModel.LoadSportsTypeCommand.Execute(false);
                    break;
                case "SportsBookingHistory":
                    await NavigationService.PushAsync(Navigation, new Views.SportsBooking.SportsBookingHistory());
                    break;
                case "TeeTimeBooking":
                    await NavigationService.PushAsync(Navigation, new Views.Golf.TeeTimeNewBooking());
                    break;
                case "TeeBookingHistory":
                    await NavigationService.PushAsync(Navigation, new Views.Golf.TeeTimeBookingHistory());
                    break;
                case "gallery":
                    url = GlobalSetting.HostId + "/Mobile/Gallery/Index";
                    await NavigationService.PushAsync(Navigation, new Pages.NewWebVeiwPage(url, "Image Gallery"));
                    break;
                case "BanquetBooking":
                    ViewModel.MenuName = "Banquet Booking";
                    ComingSoonPopup.Show();
                    break;
                case "PaymentHistory":
                    url = GlobalSetting.HostId + "/Mobile/TransHistory/Index";
                    await NavigationService.PushAsync(Navigation, new Pages.NewWebVeiwPage(url, "Payment History"));
                    break;
                case "Committee":
                    await NavigationService.PushAsync(Navigation, new ClubManagements());
                    break;
                case "Services":
                    await NavigationService.PushAsync(Navigation, new ClubFacilityList());
                    break;
                case "Noticeboard":
                    await NavigationService.PushAsync(Navigation, new Pages.ClubDocuments());
                    break;
                case "MonthBillView":
                    await NavigationService.PushAsync(Navigation, new MonthBillView());
                    break;
                case "ClubNewsLetters":
                    await NavigationService.PushAsync(Navigation, new ClubNewsLetters());
                    break;
                case "ProfileView":
                    await NavigationService.PushAsync(Navigation, new ProfileView());
                    break;
                case "mytransactions":
                    await NavigationService.PushAsync(Navigation, new MemberAllTrans());
                    break;
                case "SmartCard":
                    ViewModel.MenuName = "Smart Card";
                    ComingSoonPopup.Show();
                    break;
                case "SmartCardLedger":
                    await NavigationService.PushAsync(Navigation, new SmartCardLedgerNew());
                    break;
                case "MemberLedger":
                    url = GlobalSetting.HostId + "/Mobile/MemLedger/Index";
                    await NavigationService.PushAsync(Navigation, new Pages.NewWebVeiwPage(url, "Ledger"));
                    break;
                case "RoomBooking":
                    await NavigationService.PushAsync(Navigation, new RoomBooking.RoomBooking_Nw());
                    break;
                case "EventBooking":
                    url = GlobalSetting.HostId + "/Mobile/Tbl_EventMaster/Create";
                    await NavigationService.PushAsync(Navigation, new Pages.NewWebVeiwPage(url, "Event Booking"));
                    break;
                case "ClubEvents":
                    await NavigationService.PushAsync(Navigation, new EventView());
                    break;
                case "Offers":
                    await NavigationService.PushAsync(Navigation, new ClubOfferList());
                    break;
                case "Notification":
                    await NavigationService.PushAsync(Navigation, new ApiNotifications());
                    break;
                case "Contacts":
                    url = GlobalSetting.HostId + "/Mobile/ClubStaffContact/ViewContacts";
                    await NavigationService.PushAsync(Navigation, new Pages.NewWebVeiwPage(url, "Club Contacts"));

                    break;
                case "AffiliatedClub":
                    await NavigationService.PushAsync(Navigation, new AffiliatedClubList());
                    break;
                case "FeedBack":
                    await NavigationService.PushAsync(Navigation, new Pages.SendFeedBack());
                    break;
                case "Directory":
                    await NavigationService.PushAsync(Navigation, new MemberDirectoryNew());
                    break;
                case "PastCommittee":
                    {
                        url = GlobalSetting.HostId + "/DOCS/bbsr_pastcommittee_list.pdf";
                        Page the_page = new PdfDocumentViewer("Past President", url);
                        await NavigationService.PushAsync(Navigation, the_page);
                        break;
                    }
                case "FoodOrder":
                    await NavigationService.PushAsync(Navigation, new FoodOrderMainMenu_Loc());
                    break;
                case "TableBooking":
                    await NavigationService.PushAsync(Navigation, new TableRestaurants());
                    break;
                case "FoodMenu":
                    // Like SportsBooking, this delegates to a view-model command instead of
                    // pushing a page here.
                    ViewModel.LoadFoodMenuCommand.Execute(false);
                    break;
                default:
                    // Any ClassId not listed above, including an empty one, shows the
                    // not-available alert.
                    await this.DisplayAlert("Alert", "Facility not avalilable now!", "Ok");
                    break;
            }
        }
    }

    async void ButCardRecharge_Clicked(object sender, EventArgs e)
    {
        // Zero and negative amounts are rejected before the connection check, so no network is
        // needed to report a missing amount.
        if (ViewModel.RechargeAmount<=0)
        {
            await this.DisplayAlert("Alert", "Please provide amount!", "OK");
            return;
        }

        if (!isConnection())
        {
            await this.DisplayAlert("Alert", "Please check your internet connection!", "OK");
            return;
        }
        string RAmt = ViewModel.RechargeAmount.ToString();

        CryptoClass csp = new CryptoClass();
        string cardNoEn = ViewModel.SelectedCardCode;
        string mcodeEn = UserInfo.GetMcode();
        // The card code, member code and amount are each encrypted with the same key and IV before
        // being placed in the query string.
        cardNoEn = csp.encrypt(cardNoEn, "<ENCRYPTION_KEY>", "<ENCRYPTION_IV>");
        mcodeEn = csp.encrypt(mcodeEn, "<ENCRYPTION_KEY>", "<ENCRYPTION_IV>");
        RAmt = csp.encrypt(RAmt, "<ENCRYPTION_KEY>", "<ENCRYPTION_IV>");

        // Each encrypted value is escaped with Uri.EscapeDataString so characters in the cipher
        // text survive as a query value. zx carries the card, zc the member code and xa the
        // amount.
        var url = GlobalSetting.HostId + "/Mobile/SmartRecharge/IndexAmt?zx=" + Uri.EscapeDataString(cardNoEn) + "&zc=" + Uri.EscapeDataString(mcodeEn) + "&xa=" + Uri.EscapeDataString(RAmt);
        await NavigationService.PushAsync(Navigation, new Pages.NewWebVeiwPage(url, "Smart Card Recharge"));
    }




    protected async Task CheckUserStatus()
    {
        if (IsCheckingStatus) return;

        if (isConnection())
        {
            try
            {
                IsCheckingStatus = true;
                string userid = UserInfo.GetMcode();
                KeyDescDetails resp = new KeyDescDetails();
                // The server reply decides the account state: a null reply, an empty DataKey or
                // "0" leaves the user signed in; any other DataKey forces sign-out.
                resp = await App.ClubService.CheckUserStatus(userid);

                if (resp != null)
                {
                    if (!string.IsNullOrEmpty(resp.DataKey))
                    {
                        if (resp.DataKey != "0")
                        {
                            await this.DisplayAlert("Alert", "User account invalidated, please login again!", "Ok");
                            // The user id is captured before the account record and credentials
                            // are deleted, so it can still be passed to CreateLog afterwards.
                            string logid = App.UserAccount.UserId;
                            App.AccountDb.DeleteUser();
                            App.UserAccount.DeleteCredentials();
                            if (isConnection())
                            {
                                await App.ClubService.CreateLog(logid);
                            }
                            // Replacing MainPage with a new NavigationPage drops the whole current
                            // navigation stack, including this page.
                            Application.Current.MainPage = new NavigationPage(new Pages.LoginPage());
                        }
                    }
                }
            }
            catch
            {
                // ignore
            }
            finally
            {
                // Always cleared, even after an exception, so the next appearance can check again.
                IsCheckingStatus = false;
            }
        }
    }


    /// <summary>
    /// Returns true only for NetworkAccess.Internet; constrained, local-only or no access all count
    /// as offline.
    /// </summary>
    public bool isConnection()
    {
        // Connection to internet is available
        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            return false;

        return true;
    }
    #region Contact Us event handlers
    /// <summary>
    /// Dials the number shown in the tapped label's text through a tel: URI; an empty label does
    /// nothing.
    /// </summary>
    void GestPhone_Clicked(object sender, EventArgs e)
    {
        Label selLabel = (Label)sender;
        var phNo = selLabel.Text;
        if (!string.IsNullOrEmpty(phNo))
        {
            try
            {
                Launcher.OpenAsync(new Uri("tel:" + phNo));
            }
            catch
            {
                //ignore
            }
        }
    }

    /// <summary>
    /// The address comes from the image's ClassId, unlike GestEmail_Clicked which reads a label's
    /// text. An empty ClassId shows an alert instead.
    /// </summary>
    async void ImgGestEmail_Clicked(object sender, EventArgs e)
    {
        Image selLabel = (Image)sender;
        var toMailId = selLabel.ClassId;
        if (!string.IsNullOrEmpty(toMailId))
        {
            try
            {
                await Launcher.OpenAsync(new Uri("mailto:" + toMailId));
            }
            catch
            {
                //ignore
            }
        }
        else
        {
            await this.DisplayAlert("Alert", "Email id is not provided!", "Ok");
        }
    }

    /// <summary>
    /// Opens the mail app for the address shown in the label; an empty label does nothing and shows
    /// no alert.
    /// </summary>
    void GestEmail_Clicked(object sender, EventArgs e)
    {
        Label selLabel = (Label)sender;
        var toMailId = selLabel.Text;
        if (!string.IsNullOrEmpty(toMailId))
        {
            try
            {
                Launcher.OpenAsync(new Uri("mailto:" + toMailId));
            }
            catch
            {
                //ignore
            }
        }
    }
    #endregion

    async void GestShowAllNotifications_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new Views.HomeViews.ApiNotifications());
    }

    async void GestShowAllNotice_Clicked(object sender, EventArgs e)
    {
        await Navigation.PushAsync(new Pages.ClubDocuments());
    }

    /// <summary>
    /// Taps on a non-document item are ignored. A document needs a connection, and a non-empty
    /// DocumentLink opens in the PDF viewer titled with its DocumentType.
    /// </summary>
    async void NoticeBoardListView_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        var doc = e.DataItem as ClubDocs;
        if (doc == null)
        {
            return;
        }
        if (!isConnection())
        {
            await this.DisplayAlert("Alert", "Please check Internet connection!", "Ok");
            return;
        }
        try
        {
            if (doc.DocumentLink != null && !string.IsNullOrEmpty(doc.DocumentLink))
            {
                var filePath = doc.DocumentLink;
                await Navigation.PushAsync(new PdfDocumentViewer(doc.DocumentType, filePath));
            }
            else
            {
                await this.DisplayAlert("Alert", "Invalid document!", "Ok");
            }
        }
        catch (Exception ex)
        {
            // When opening the PDF viewer throws, the same link is wrapped in an online
            // document-viewer URL and shown in a web view instead.
            string readDataUrl = "https://docs.google.com/gview?url=" + doc.DocumentLink + "&embedded=true";
            await Navigation.PushAsync(new Pages.NewWebVeiwPage(readDataUrl, doc.DocumentType));
        }
    }

    async void NotificationListView_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        await Navigation.PushAsync(new ApiNotifications());
    }

    async void CommitteeListView_ItemTapped(object sender, ItemTappedEventArgs e)
    {
        await Navigation.PushAsync(new ClubManagements());
    }

    async void TableBooking_Clicked(object sender, EventArgs e)
    {
        await NavigationService.PushAsync(Navigation, new TableBookingLoc());
    }

    async void OpenNotifications_Clicked(object sender, EventArgs e)
    {
        await NavigationService.PushAsync(Navigation, new ApiNotifications());
    }

    async void OpenUserAccount_Clicked(object sender, EventArgs e)
    {
        await NavigationService.PushAsync(Navigation, new UserQRCodeInfo());
    }

    async void SmartCardRecharge_Clicked(object sender, EventArgs e)
    {
        await NavigationService.PushAsync(Navigation, new SmartCardLedgerNew());
    }

    // Click handler: Logout and unsubscribe from push notification topics
    async void Logout_Clicked(object sender, EventArgs e)
    {
        try
        {
            // The first stored user supplies the codes needed to unsubscribe. With no stored user
            // or no connection, unsubscribing is skipped and the local sign-out still runs.
            var user = App.AccountDb.GetUser().FirstOrDefault();
            string memberCode = string.Empty;
            string cardCode = string.Empty;
            if (CLUBAPP.Helpers.Settings.Current.IsConnected && user != null)
            {
                memberCode = user.MCode;
                cardCode = user.CardCode;

                try
                {
                    // These six topics mirror the subscriptions made in
                    // UpdateUserNotificationTagsAsync, including both the space-stripped and plain
                    // lowercase forms of each code.
                    await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync("member");
                    await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync("all");
                    await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(memberCode.Replace(" ", "").ToLower());
                    await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(cardCode.Replace(" ", "").ToLower());
                    await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(memberCode.ToLower());
                    await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(cardCode.ToLower());
                }
                catch { }
                // Cleared so the next sign-in registers its topics again; it is not cleared when
                // offline or when no user is stored.
                CLUBAPP.Helpers.Settings.Current.PushNotifcationTagsUpdated = false;
            }

            // Read before the deletion calls so the sign-out log can still name the user.
            string userId = App.UserAccount.UserId;
            App.AccountDb.DeleteUser();
            App.UserAccount.DeleteCredentials();

            if (CLUBAPP.Helpers.Settings.Current.IsConnected)
            {
                await App.ClubService.CreateLog(userId);
            }

            // Any exception in this handler is swallowed, so a failure before this line leaves the
            // user on the home page.
            App.Current.MainPage = new NavigationPage(new CLUBAPP.Pages.LoginPage());
        }
        catch { }
    }
    // Click handler: Open WhatsApp if installed, otherwise fallback to store
    async void OpenWhatsapp_Clicked(object sender, EventArgs e)
    {
        // The launcher comes from DependencyService, so a platform implementation of
        // ILanunchExternalApp must be registered for this handler to work.
        var launcher = DependencyService.Get<CLUBAPP.Dependency.ILanunchExternalApp>();

        try
        {
            // iOS is addressed by URL scheme and other platforms by package name. A false result
            // or any exception falls back to the store page.
            var launched = await launcher.LaunchApp(Microsoft.Maui.Devices.DeviceInfo.Current.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS ? "whatsapp://" : "com.whatsapp");

            if (launched == false) // App is not installed
            {
                await OpenWhatsAppStorePageAsync();
            }

        }
        catch (Exception)
        {
            await OpenWhatsAppStorePageAsync();
        }
    }

    // Helper: Open the WhatsApp store page for the current platform
    Task OpenWhatsAppStorePageAsync()
    {
        // TryOpenAsync reports failure through its bool result, which is returned as part of the
        // task and not checked by the caller.
        return Microsoft.Maui.ApplicationModel.Launcher.TryOpenAsync(Microsoft.Maui.Devices.DeviceInfo.Current.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS ?
            new Uri("https://apps.apple.com/us/app/whatsapp-messenger/id310633997")
            : new Uri("https://play.google.com/store/apps/details?id=com.whatsapp"));
    }
    // Tap handler: Show image in full screen modal
    async void ViewFullImage(object sender, TappedEventArgs e)
    {
        try
        {
            // The sender is cast directly, so a tap from anything other than an Image throws and
            // is swallowed by the catch.
            var image = (Microsoft.Maui.Controls.Image)sender;
            var tapGestureRecognizer = (TapGestureRecognizer)image.GestureRecognizers[0];

            if (image != null)
            {
                var imageSource = image.Source;
                var imagePath = "Full Image";

                // The image's current source is passed to the full-screen page with a fixed title,
                // and the page is pushed modally on the main page's navigation rather than this
                // page's.
                await Extensions.NavigationExtensions.PushModalAsyncSingle(
                    App.Current.MainPage.Navigation,
                    new CLUBAPP.Pages.ImageScreenNew(imageSource, imagePath),
                    false
                );
            }
        }
        catch { }
    }
}
