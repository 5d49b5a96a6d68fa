/*
 * Drives the member home screen. The constructor binds the page to a shared view model and copies
 * the signed-in user's card code, member code and name into it. It marks owner accounts, loads
 * notifications, announcements and slides, and starts a ten-second timer that reloads those three
 * lists. Each appearance checks the app version, loads events if none are cached, refreshes the
 * unread count, restarts polling, confirms the account is still valid and, once per page instance,
 * subscribes push topics and registers the device token. Tap handlers route to native pages, PDF
 * viewers or web views, and boolean guards stop overlapping version checks, status checks and
 * registrations.
 */
using CLUBAPP.Dependency;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Pages;
using CLUBAPP.ViewModels;
using CLUBAPP.Views.FoodOrder.MultiPosOrders;
using CLUBAPP.Views.Golf;
using CLUBAPP.Views.HomeViews;
using CLUBAPP.Views.SportsBooking;
using Microsoft.Maui.Controls;
using Plugin.Firebase.CloudMessaging;
using System;
using System.Threading.Tasks;
using Syncfusion.Maui.ListView;
using Microsoft.Maui.Dispatching;
using Application = Microsoft.Maui.Controls.Application;
using Microsoft.Maui.Networking;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Devices;

namespace CLUBAPP.Views.TabHomeViews
{
    public partial class HomeMenuBigFont : ContentPage
    {
        /// <summary>
        /// Injected service that reports the installed and store versions and can open the store
        /// listing; used only by IsLatestVersion.
        /// </summary>
        ILatestVersion _latestversion;
        /// <summary>
        /// Created and started by StartCheckingNewMessages from the constructor, so polling begins
        /// before the page first appears; OnAppearing restarts it and OnDisappearing stops it,
        /// pausing polling while the page is hidden.
        /// </summary>
        IDispatcherTimer timer;
        HomeMenuBigFontViewModel vm;
        /// <summary>
        /// Casts BindingContext on first use and caches the result; if the cast yields null nothing
        /// is cached and the cast is retried on the next access, so the constructor must set
        /// BindingContext before any ViewModel read.
        /// </summary>
        HomeMenuBigFontViewModel ViewModel => vm ?? (vm = this.BindingContext as HomeMenuBigFontViewModel);
        /// <summary>
        /// Set in the finally block after the first attempt, whether it succeeded or threw, so
        /// notification registration is tried at most once per page instance; the persisted
        /// Settings flag is what skips it on later pages and launches.
        /// </summary>
        bool _updatingnotificationtags;
        /// <summary>
        /// Reset in IsLatestVersion's finally block, so an early return or an exception never
        /// leaves the version check locked.
        /// </summary>
        bool checkingversion;
        /// <summary>
        /// Cleared in CheckUserStatus's finally block; it is only set once a connection is
        /// confirmed.
        /// </summary>
        bool IsCheckingStatus;
        public HomeMenuBigFont(ILatestVersion latestVersion)
        {
            InitializeComponent();

			// The view model is a static shared instance, so lists such as Contacts survive when a
			// new page is built; this assignment has to come before the ViewModel reads below.
			this.BindingContext = HomeMenuBigFontBaseModel.MainViewModel;
			NavigationPage.SetHasNavigationBar (this, false);
			_latestversion = latestVersion;
			ViewModel.UserCardCode = UserInfo.GetCardCode ();
			ViewModel.Mcode = UserInfo.GetMcode ();
			ViewModel.UserName = UserInfo.GetUserName();
			// The member relation code is trimmed and then compared with one fixed code, so
			// surrounding spaces still match; any other value makes the account a non-owner.
			if (UserInfo.GetMemRelation().Trim() == "4367") {
				ViewModel.IsOwnerAccount = true;
			} else {
				ViewModel.IsOwnerAccount = false;
			}
			// All three loads run at once with the argument false; what that argument means is
			// decided inside the view model commands.
			ViewModel.LoadLatestNotificationsCommand.Execute (false);
			ViewModel.LoadAnnouncementsCommand.Execute (false);
            ViewModel.LoadSlidesCommand.Execute(false);
            StartCheckingNewMessages();
        }
        /// <summary>
        /// async void lifecycle handler: the version check is started without awaiting, so it runs
        /// alongside the status check, and notification registration waits until the status check
        /// has finished.
        /// </summary>
        protected override async void OnAppearing ()
        {
            base.OnAppearing ();
			// Not awaited; the method returns to this handler at its first await, and its errors
			// are shown as an alert inside it.
			IsLatestVersion ();	
			// Events load only when Contacts is empty; because the view model is shared, later
			// appearances reuse the list once it is filled.
			if (ViewModel.Contacts.Count == 0) {
				ViewModel.LoadEventsCommand.Execute (false);
			}
			// The unread message count comes from persisted settings, not from a server call.
			ViewModel.NewMessageCount = Settings.Current.TotUnReadMessages;
            // The null-conditional covers a timer that failed to be created, because
            // StartCheckingNewMessages swallows that exception.
            timer?.Start();
            await CheckUserStatus();
            await UpdateUserNotificationTagsAsync();
        }
        /// <summary>
        /// On Android, if push is not yet marked enabled, the method either offers to open the
        /// app's settings or records that push is enabled. It then subscribes the push topics and
        /// registers the device token, but only while the persisted PushNotifcationTagsUpdated flag
        /// is false and the device is online. Every exception is swallowed.
        /// </summary>
        private async Task UpdateUserNotificationTagsAsync()
        {
            if (_updatingnotificationtags)
            {
                return;
            }
            try
            {
                // Android only, and only while the persisted push flag is false. If OS-level
                // notifications are off, the user is prompted; otherwise the flag is set, so this
                // branch never runs again.
                if (DeviceInfo.Current.Platform == DevicePlatform.Android && !Settings.Current.PushNotificationsEnabled)
                {
                    if (!NotificationsHelper.AreDeviceNotificationsEnabled())
                    {
                        // DisplayAlert returns true when "Go to Settings" is chosen; Cancel leaves
                        // the flag false, so the prompt comes back on the next attempt.
                        if (await Application.Current.MainPage.DisplayAlert("Enable Notifications", "Your notifications system are currently turned off", "Go to Settings", "Cancel"))
                        {
                            AppInfo.ShowSettingsUI();
                        }
                    }
                    else
                    {
                        Settings.Current.PushNotificationsEnabled = true;
                    }
                }
                // Stays false until a registration round completes, so a failure anywhere below
                // leaves it false and a later page instance retries.
                if (Settings.Current.PushNotifcationTagsUpdated == false)
                {
                    if (isConnection())
                    {
                        var MCode = UserInfo.GetMcode();
                        var UserId = UserInfo.GetCardCode();
                        // Topics are the member code and card code, each lowercased, once with
                        // spaces removed and once with spaces kept, plus "member" and "all"; for a
                        // member code "AB 12" this subscribes "ab12" and "ab 12". An exception
                        // stops the remaining subscriptions but is swallowed, and device
                        // registration still follows.
                        try
                        {
                            //Stating with picked tags 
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
                        // Registration data is filled in only on Android and iOS; on any other
                        // platform the default values are sent unchanged.
                        var ar = new AudienceRegister();
                        if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                        {
                            ar.RegId = await CrossFirebaseCloudMessaging.Current.GetTokenAsync(); ;
                            ar.AudienceCode = UserId;
                            ar.DevicePlatform = "Android";
                            ar.PrimaryTag = "member";
                        }
                        else if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                        {
                            ar.RegId = await CrossFirebaseCloudMessaging.Current.GetTokenAsync(); ;
                            ar.AudienceCode = UserId;
                            ar.DevicePlatform = "iOS";
                            ar.PrimaryTag = "member";
                        }
                        // The service call runs on a thread-pool thread and is awaited, so the
                        // flag below is set only if registration returns without throwing.
                        await Task.Run(async () =>
                        {
                            await App.ClubService.RegisterNotificationDetails(ar);
                        });
                        // Persisted, so later launches skip topic subscription and device
                        // registration entirely.
                        Settings.Current.PushNotifcationTagsUpdated = true;
                    }
                }
            }
            catch
            {
            }
            finally
            {
                // Runs even when the method returns early at the guard, which keeps the flag true
                // from then on.
                _updatingnotificationtags = true;
            }
        }
        protected override void OnDisappearing()
        {
            base.OnDisappearing();
            try
            {
                // The try/catch also covers a null timer, which is what remains if creation failed
                // in StartCheckingNewMessages.
                timer.Stop();
            }
            catch { }

        }
        void StartCheckingNewMessages()
        {
            try
            {
                // The timer belongs to the page's dispatcher, and each tick queues the three
                // reloads back onto that dispatcher through Dispatch.
                timer = Dispatcher.CreateTimer();
                // 10000 ms, so the lists reload every 10 seconds while the timer runs.
                timer.Interval = TimeSpan.FromMilliseconds(10000);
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
        /// <summary>
        /// async void: the connectivity check runs first, then the re-entry guard, so being offline
        /// never sets the flag. Any exception, including one from the store-opening calls, ends in
        /// an error alert.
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
                // Any result other than true counts as outdated and leads to fetching the store
                // version.
                var isLatest = await _latestversion.IsUsingLatestVersion();

                if (isLatest != true)
                {
                    var latestVersion = await _latestversion.GetLatestVersionNumber();
                    var currentVersion = _latestversion.InstalledVersionNumber;
                    // Without both version strings no prompt is shown; the return still passes
                    // through finally and clears the guard.
                    if (string.IsNullOrEmpty(latestVersion) || string.IsNullOrEmpty(currentVersion))
                    {
                        return;
                    }
                    if (await DisplayAlert("New Version", "There is a new version " + latestVersion + " of this app available, current version is " + currentVersion + ". Would you like to update now?", "Yes", "No"))
                    {
                        // On iOS the store page is opened through Launcher with a fixed address;
                        // other platforms hand off to the service's OpenAppInStore.
                        if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                        {
                            if (!string.IsNullOrEmpty("https://itunes.apple.com/us/app/member-club/idYOUR_APP_ID#?platform=iphone"))
                            {
                                await Launcher.OpenAsync(new Uri("https://itunes.apple.com/us/app/member-club/idYOUR_APP_ID#?platform=iphone"));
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
                await DisplayAlert("New Version Check Error:", ex.Message, "Ok");
            }
            finally
            {
                checkingversion = false;
            }
        }

        void ImageButton_Clicked(object sender, System.EventArgs e)
        {
            // Opens the Shell flyout menu; it depends on the app being hosted in a Shell.
            Shell.Current.FlyoutIsPresented = true;
        }
        async void OpenAnnouncementsPage(System.Object sender, TappedEventArgs e)
        {
            await NavigationService.PushAsync(this.Navigation, new ClubAnnouncements(), true);
        }

        async void FoodMenu_Clicked(System.Object sender, System.EventArgs e)
        {
            await NavigationService.PushAsync(this.Navigation, new FoodOrderMainMenu_Loc(), true);
        }

        /// <summary>
        /// The tapped StackLayout must have a Label as its second child, and that label's ClassId
        /// picks the destination. Each case either pushes a page, opens a PDF or web view, shows
        /// the coming-soon popup or runs a view model command, and then returns. An unmatched
        /// ClassId ends in the "not available" alert.
        /// </summary>
        async void MenuItem_Clicked(System.Object sender, TappedEventArgs e)
        {
            var url = "";
            var layout = (StackLayout)sender;
            if (layout == null)
            {
                return;
            }
            // Index 1 requires the layout to have at least two children, and the cast requires
            // that child to be a Label.
            var lableHeader = (Label)layout.Children[1];
            if (lableHeader == null)
            {
                return;
            }
            var des = lableHeader.Text;
            var classid = lableHeader.ClassId;
            switch (classid)
            {
                case "CourseBooking":
                    // Spaces in the member code become "$" in the path segment; "AB 12" becomes
                    // "AB$12".
                    url = "http://golf.club.example/#/CourseBooking/" + this.ViewModel.Mcode.Replace(" ", "$");
                    await NavigationService.PushAsync(this.Navigation, new NewWebVeiwPage(url, "Course Booking"), true);
                    return;
                case "RoomBookingCharges":
                    // The PDF documents and the web pages below are addressed relative to
                    // GlobalSetting.HostId.
                    url = GlobalSetting.HostId + "/Docs/Room_Rent.pdf";
                    await NavigationService.PushAsync(this.Navigation, new PdfDocumentViewer("Room Booking Charges", url), true);
                    return;
                case "FacilityCharges":
                    url = GlobalSetting.HostId + "/Docs/Facilities_Charge.pdf";
                    await NavigationService.PushAsync(this.Navigation, new PdfDocumentViewer("Facility Charges", url), true);
                    return;
                case "BanquetBookingCharges":
                    url = GlobalSetting.HostId + "/Docs/Event_Booking_Charges.pdf";
                    await NavigationService.PushAsync(this.Navigation, new PdfDocumentViewer("Banquet Booking Charges", url), true);
                    return;
                case "Announcements":
                    await NavigationService.PushAsync(this.Navigation, new ClubAnnouncements(), true);
                    return;
                case "ClubDocument":
                    await NavigationService.PushAsync(this.Navigation, new ClubDocuments(), true);
                    return;
                case "BanquetBookingRequest":
                    await NavigationService.PushAsync(this.Navigation, new BanquetBookingRequest(), true);
                    return;
                case "SportFacilities":
                    await NavigationService.PushAsync(this.Navigation, new SportsFacilityList(), true);
                    return;
                case "ScClubWl":
                    await NavigationService.PushAsync(this.Navigation, new SCWaitingListDocs(), true);
                    return;
                case "GuestEntry":
                    // MenuName is set before the popup is shown, so the popup can display which
                    // menu is unavailable; Banquet Booking and Smart Card work the same way.
                    ViewModel.MenuName = "Guest Entry";
                    ComingSoonPopup.Show();
                    return;
                case "TicketBooking":
                    url = GlobalSetting.HostId + "/PartySeatBooking/BookingSeat";
                    await NavigationService.PushAsync(this.Navigation, new NewWebVeiwPage(url, "Ticket Booking"), true);
                    return;
                case "SportsBooking":
                    // Nothing is pushed here; choosing a sport is left to the view model command.
                    ViewModel.LoadSportsTypeCommand.Execute(false);
                    return;
                case "SportsBookingHistory":
                    await NavigationService.PushAsync(this.Navigation, new SportsBookingHistory(), true);
                    return;
                case "TeeTimeBooking":
                    await NavigationService.PushAsync(this.Navigation, new TeeTimeNewBooking(), true);
                    return;
                case "TeeBookingHistory":
                    await NavigationService.PushAsync(this.Navigation, new TeeTimeBookingHistory(), true);
                    return;
                case "gallery":
                    url = GlobalSetting.HostId + "/Mobile/Gallery/Index";
                    await NavigationService.PushAsync(this.Navigation, new NewWebVeiwPage(url, "Image Gallery"), true);
                    return;
                case "BanquetBooking":
                    ViewModel.MenuName = "Banquet Booking";
                    ComingSoonPopup.Show();
                    return;
                case "PaymentHistory":
                    url = GlobalSetting.HostId + "/Mobile/TransHistory/Index";
                    await NavigationService.PushAsync(this.Navigation, new NewWebVeiwPage(url, "Payment History"), true);
                    return;
                case "Committee":
                    await NavigationService.PushAsync(this.Navigation, new ClubManagements(), true);
                    return;
                case "Services":
                    await NavigationService.PushAsync(this.Navigation, new ClubFacilityList(), true);
                    return;
                // Noticeboard and ClubDocument both open the same documents page.
                case "Noticeboard":
                    await NavigationService.PushAsync(this.Navigation, new ClubDocuments(), true);
                    return;
                case "MonthBillView":
                    await NavigationService.PushAsync(this.Navigation, new MonthBillView(), true);
                    return;
                case "ClubNewsLetters":
                    await NavigationService.PushAsync(this.Navigation, new ClubNewsLetters(), true);
                    return;
                case "ProfileView":
                    await NavigationService.PushAsync(this.Navigation, new ProfileView(), true);
                    return;
                case "mytransactions":
                    await NavigationService.PushAsync(this.Navigation, new MemberAllTrans(), true);
                    return;
                case "SmartCard":
                    ViewModel.MenuName = "Smart Card";
                    ComingSoonPopup.Show();
                    return;
                case "SmartCardLedger":
                    await NavigationService.PushAsync(this.Navigation, new SmartCardLedgerNew(), true);
                    return;
                case "MemberLedger":
                    await NavigationService.PushAsync(this.Navigation, new MemberLedgerOthr(), true);
                    return;
                case "RoomBooking":
                    await NavigationService.PushAsync(this.Navigation, new HomeViews.RoomBooking(), true);
                    return;
                case "EventBooking":
                    url = GlobalSetting.HostId + "/Event/VIEW";
                    await NavigationService.PushAsync(this.Navigation, new NewWebVeiwPage(url, "Events Booking"), true);
                    return;
                case "ClubEvents":
                    await NavigationService.PushAsync(this.Navigation, new EventView(), true);
                    return;
                case "Offers":
                    await NavigationService.PushAsync(this.Navigation, new ClubOfferList(), true);
                    return;
                case "Notification":
                    await NavigationService.PushAsync(this.Navigation, new ApiNotifications(), true);
                    return;
                case "Contacts":
                    url = GlobalSetting.HostId + "/Mobile/ClubStaffContact/ViewContacts";
                    await NavigationService.PushAsync(this.Navigation, new NewWebVeiwPage(url, "Club Contacts"), true);
                    return;
                case "AffiliatedClub":
                    await NavigationService.PushAsync(this.Navigation, new AffiliatedClubList(), true);
                    return;
                case "FeedBack":
                    await NavigationService.PushAsync(this.Navigation, new SendFeedBack(), true);
                    return;
                case "Directory":
                    await NavigationService.PushAsync(this.Navigation, new MemberDirectoryNew(), true);
                    return;
                case "PastCommittee":
                    var urlDoc = GlobalSetting.HostId + "/DOCS/club_pastcommittee_list.pdf";
                    var page = new PdfDocumentViewer("Past President", urlDoc);
                    await NavigationService.PushAsync(this.Navigation, page, true);
                    return;
                case "FoodOrder":
                    await NavigationService.PushAsync(this.Navigation, new FoodOrderMainMenu_Loc(), true);
                    return;
                case "TableBooking":
                    await NavigationService.PushAsync(this.Navigation, new TableBookingLoc(), true);
                    return;
                case "FoodMenu":
                    await NavigationService.PushAsync(this.Navigation, new ClubFoodMenu(), true);
                    return;
            }
            // Also reached when ClassId is null, because no case matches null.
            await DisplayAlert("Alert", "Facility not avalilable now!", "Ok");
        }
        /// <summary>
        /// Rejects a non-positive amount and a missing connection. It then encrypts the selected
        /// card code, the member code and the amount with CryptoClass and opens the recharge web
        /// page with them as the zx, zc and xa query values.
        /// </summary>
        async void ButCardRecharge_Clicked(System.Object sender, System.EventArgs e)
        {
            if (this.ViewModel.RechargeAmount <= 0)
            {
                await this.DisplayAlert("Alert", "Please provide amount!", "OK");
                return;
            }
            if (!this.isConnection())
            {
                await this.DisplayAlert("Alert", "Please check your internet connection!", "OK");
                return;
            }
            var strNewAmt = this.ViewModel.RechargeAmount.ToString();
            CryptoClass crypto = new CryptoClass();
            // The card comes from the view model's selection, not from the signed-in user's own
            // card code.
            var strCode = this.ViewModel.SelectedCardCode;
            var strMemCode = UserInfo.GetMcode();
            strCode = crypto.encrypt(strCode, "YOUR_ENCRYPTION_KEY", "YOUR_ENCRYPTION_IV");
            strMemCode = crypto.encrypt(strMemCode, "YOUR_ENCRYPTION_KEY", "YOUR_ENCRYPTION_IV");
            strNewAmt = crypto.encrypt(strNewAmt, "YOUR_ENCRYPTION_KEY", "YOUR_ENCRYPTION_IV");
            // Each encrypted value is escaped so that characters with meaning in a URL survive as
            // query values.
            var url = GlobalSetting.HostId + "/Mobile/SmartRecharge/IndexAmt?zx=" + Uri.EscapeDataString(strCode) + "&zc=" + Uri.EscapeDataString(strMemCode) + "&xa=" + Uri.EscapeDataString(strNewAmt);
            await NavigationService.PushAsync(this.Navigation, new NewWebVeiwPage(url, "Smart Card Recharge"), true);
        }
        /// <summary>
        /// Any status whose DataKey is not empty and not "0" invalidates the session. The user is
        /// alerted, the local account and stored credentials are deleted, a log entry is created
        /// when online, and the app returns to the login page. A null status, an empty DataKey or
        /// "0" count as valid, and errors are swallowed.
        /// </summary>
        protected async Task CheckUserStatus()
        {
            if (IsCheckingStatus)
            {
                return;
            }
            try
            {
                if (isConnection())
                {
                    IsCheckingStatus = true;
                    var userid = UserInfo.GetMcode();
                    var status = await App.ClubService.CheckUserStatus(userid);
                    if (status != null && !string.IsNullOrEmpty(status.DataKey) && status.DataKey != "0")
                    {
                        await DisplayAlert("Alert", "User account invalidated, please login again!", "Ok");
                        App.AccountDb.DeleteUser();
                        App.UserAccount.DeleteCredentials();
                        if (isConnection())
                        {
                            await App.ClubService.CreateLog(userid);
                        }
                        // Replacing MainPage discards this page and its navigation stack; the new
                        // login page sits in its own NavigationPage.
                        Application.Current.MainPage = new NavigationPage(new LoginPage());
                    }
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
        /// <summary>
        /// Returns true only for NetworkAccess.Internet; constrained, local-only and unknown access
        /// all count as offline.
        /// </summary>
        public bool isConnection()
        {
            var accessType = Connectivity.NetworkAccess;
            if (accessType == NetworkAccess.Internet)
            {
                return true;
            }
            return false;
        }
        /// <summary>
        /// The label's text is used as the phone number for a tel: launch, which is not awaited.
        /// The try covers only synchronous failures such as text that cannot form a Uri.
        /// </summary>
        void GestPhone_Clicked(System.Object sender, EventArgs e)
        {
            var phone = (Label)sender;
            if (!string.IsNullOrEmpty(phone.Text))
            {
                try
                {
                    Launcher.OpenAsync(new Uri("tel:" + phone.Text));
                }
                catch { }
            }
        }
        async void ImgGestEmail_Clicked(System.Object sender, EventArgs e)
        {
            // The address is read from the image's ClassId rather than from visible text, and an
            // empty value gets an alert instead of a launch.
            var email = ((Image)sender).ClassId;
            if (!string.IsNullOrEmpty(email))
            {
                try
                {
                    await Launcher.OpenAsync(new Uri("mailto:" + email));
                }
                catch { }
            }
            else
            {
                await DisplayAlert("Alert", "Email id is not provided!", "Ok");
            }
        }
        /// <summary>
        /// Label-based version of the email handler: the text is the address, an empty value is
        /// silently ignored, and the launch is not awaited.
        /// </summary>
        void GestEmail_Clicked(System.Object sender, EventArgs e)
        {
            var email = (Label)sender;
            if (!string.IsNullOrEmpty(email.Text))
            {
                try
                {
                    Launcher.OpenAsync(new Uri("mailto:" + email.Text));
                }
                catch { }
            }
        }
        /// <summary>
        /// This handler and the next push straight onto Navigation instead of going through
        /// NavigationService.
        /// </summary>
        async void GestShowAllNotifications_Clicked(System.Object sender, EventArgs e)
        {
            await this.Navigation.PushAsync(new ApiNotifications(), true);
        }
        async void GestShowAllNotice_Clicked(System.Object sender, EventArgs e)
        {
            await this.Navigation.PushAsync(new ClubDocuments(), true);
        }
        /// <summary>
        /// Only ClubDocs items with a non-empty link are opened, as a PDF titled with the document
        /// type. If pushing the viewer throws, the link is instead shown through an online document
        /// viewer in a web page.
        /// </summary>
        async void NoticeBoardListView_ItemTapped(System.Object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
        {
            if (!(e.DataItem is ClubDocs doc))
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
                    await this.Navigation.PushAsync(new PdfDocumentViewer(doc.DocumentType, doc.DocumentLink), true);
                }
                else
                {
                    await DisplayAlert("Alert", "Invalid document!", "Ok");
                }
            }
            catch (Exception ex)
            {
                // The link is appended to the query unescaped.
                var pageUrl = "https://docs.google.com/gview?url=" + doc.DocumentLink + "&embedded=true";
                await this.Navigation.PushAsync(new NewWebVeiwPage(pageUrl, doc.DocumentType), true);
            }
        }
        /// <summary>
        /// Every item opens the documents page, whichever notification was tapped.
        /// </summary>
        async void NotificationListView_ItemTapped(System.Object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
        {
            await this.Navigation.PushAsync(new ClubDocuments(), true);
        }
        async void CommitteeListView_ItemTapped(System.Object sender, Syncfusion.Maui.ListView.ItemTappedEventArgs e)
        {
            await this.Navigation.PushAsync(new ClubManagements(), true);
        }
        async void TableBooking_Clicked(System.Object sender, System.EventArgs e)
        {
            await NavigationService.PushAsync(this.Navigation, new TableBookingLoc(), true);
        }
        async void OpenNotifications_Clicked(System.Object sender, System.EventArgs e)
        {
            await NavigationService.PushAsync(this.Navigation, new ApiNotifications(), true);
        }
        async void OpenUserAccount_Clicked(System.Object sender, System.EventArgs e)
        {
            await NavigationService.PushAsync(this.Navigation, new UserQRCodeInfo(), true);
        }
        /// <summary>
        /// Opens the smart card ledger page; the amount-based recharge flow is
        /// ButCardRecharge_Clicked.
        /// </summary>
        async void SmartCardRecharge_Clicked(System.Object sender, System.EventArgs e)
        {
            await NavigationService.PushAsync(this.Navigation, new SmartCardLedgerNew(), true);
        }

    }
}
