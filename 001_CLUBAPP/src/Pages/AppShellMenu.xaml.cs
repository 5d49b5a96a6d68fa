/*
 * Builds the app's Shell flyout menu and binds itself as its own binding context, so the XAML
 * commands reach its navigation, web-view, change-password and logout handlers. The constructor
 * registers a fixed table of route names against page types. It then starts two fire-and-forget
 * tasks: one decides whether the signed-in user is the member themself, checking a cached local
 * record before asking the club service, and one subscribes the device to push topics and
 * registers its token. Whenever the shell appears while online with no contacts loaded, it fetches
 * the club contacts and saves them locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;
using CLUBAPP.Dependency;
using CLUBAPP.Enums;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.ViewModels;
using CLUBAPP.Views.HomeViews;
using Plugin.Firebase.CloudMessaging;

namespace CLUBAPP.Pages
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class AppShellMenu : Shell
    {
        /// <summary>
        /// Starts empty, so the first OnAppearing with a connection triggers a fetch;
        /// ExecuteLoadClubContacts replaces it with whatever the service returns.
        /// </summary>
        public List<ClubContactDetails> ClubContacts = new List<ClubContactDetails>();
        TabbedHomeViewModel vm;
        /// <summary>
        /// Created on first access with this shell's Navigation and reused afterwards;
        /// getLoginUserDetails sets its IsMember flag.
        /// </summary>
        public TabbedHomeViewModel ViewModel => vm ?? (vm = new TabbedHomeViewModel(Navigation));
        string username;
        /// <summary>
        /// Read once and cached, so a later change to the stored name is not shown.
        /// </summary>
        public string UserName => username ?? (username = UserInfo.GetUserName());
        string usercode;
        public string UserCode => usercode ?? (usercode = App.UserAccount.UserId);
        /// <summary>
        /// Each get returns a new Command; its parameter is a route name that Navigate appends to
        /// the current location.
        /// </summary>
        public ICommand NavigateCommand => new Command<object>(Navigate);
        public ICommand ChangePasswordCommand => new Command(async () => await PushPage(new ChangePassword()));
        public ICommand LogoutCommand => new Command(Logout);
        public ICommand WebViewCommand => new Command<object>(NavigateToWebView);
        /// <summary>
        /// Stays true until a member relation has been resolved; once it is false
        /// getLoginUserDetails does nothing.
        /// </summary>
        bool chkuser = true;
        /// <summary>
        /// Route name to page type, filled by RegisterRoutes and handed to Shell routing.
        /// </summary>
        Dictionary<string, Type> routes = new Dictionary<string, Type>();
        public AppShellMenu() {

            InitializeComponent();
            // Routes must be registered before any GoToAsync that uses them, so this comes right
            // after the XAML is loaded.
            RegisterRoutes();
            BindingContext = this;
            // Both calls are async void, so the constructor returns before they finish, and their
            // errors are caught inside them.
            getLoginUserDetails();
            UpdateUserNotificationTagsAsync();
        }
        protected override async void OnAppearing()
        {
            base.OnAppearing();
            // The Count check stops the shell from refetching each time it reappears once contacts
            // are loaded.
            if (isConnection() && ClubContacts.Count == 0) {
                await ExecuteLoadClubContacts();
            }

        }
        /// <summary>
        /// Sets ViewModel.IsMember from the member relation and prefers the locally cached record
        /// over a network call. Any exception is swallowed, leaving IsMember and chkuser unchanged.
        /// </summary>
        private async void getLoginUserDetails()
        {
            if (isConnection() && chkuser)
            {
                try
                {
                    UserAndDependentZALNEVEX userhga = await App.Database.GetUserAndDependentZALNEVEXAsync();
                    // A cached record with no relation is treated like no record, so the service
                    // is asked again.
                    if (userhga == null || string.IsNullOrEmpty(userhga.MemRelation))
                    {
                        string mCode = App.UserAccount.UserId;
                        UserAndDependentZALNEVEX result = await App.ClubService.GetMemberDependentStatusZalnevex(mCode);
                        if (result != null && !string.IsNullOrEmpty(result.MemRelation))
                        {

                            // The record is cached before use, so the next run takes the local
                            // branch and skips the service.
                            await App.Database.SaveUserAndDependentZALNEVEXAsync(result);
                            if (result != null && !string.IsNullOrEmpty(result.MemRelation))
                            {
                                // Trimmed and upper-cased first, so " self " counts as SELF and
                                // marks the user as the member; any other relation marks a
                                // dependent.
                                if (result.MemRelation.ToUpper().Trim() == "SELF")
                                {
                                    ViewModel.IsMember = true;

                                }
                                else
                                {
                                    ViewModel.IsMember = false;
                                }
                                // Reached only when a relation came back; an empty or null result
                                // leaves chkuser true.
                                chkuser = false;
                            }
                        }
                    }
                    else
                    {
                        if (userhga.MemRelation.ToUpper().Trim() == "SELF")
                        {
                            ViewModel.IsMember = true;

                        }
                        else
                        {
                            ViewModel.IsMember = false;
                        }
                        chkuser = false;
                    }
                }
                catch
                {

                }
            }
        }
        /// <summary>
        /// Subscribes the device to four Firebase topics and sends its token to the club service,
        /// unless the settings flag says this is already done. Errors are ignored.
        /// </summary>
        private async void UpdateUserNotificationTagsAsync()
        {
            try
            {
                if (!Settings.Current.PushNotifcationTagsUpdated && isConnection())
                {
                    string memId = App.UserAccount.UserId;
                    // Example: member id "M12" gives akUserId "M12-00" and the tags all, member,
                    // m12-00 and m12.
                    string akUserId = memId + "-00";
                    string[] updateTags = { "all", "member", akUserId.ToLower(), memId.ToLower() };
                    var tags = CrossFirebaseCloudMessaging.Current.SubscribedTopics;
                    // If all four topics are already subscribed, the flag is set so later runs
                    // skip the check; no registration is sent on this path.
                    if (tags!=null && tags.Contains(updateTags[0])
                        && tags.Contains(updateTags[1])
                        &&tags.Contains(updateTags[2])
                        &&tags.Contains(updateTags[3])) {
                        Settings.Current.PushNotifcationTagsUpdated = true;
                        return;
                    }
                    else {
                        // On Android and iOS the record gets the device token, member id, platform
                        // and the "member" primary tag after every topic is subscribed.
                        var ar = new AudienceRegister();
                        if (Device.RuntimePlatform == Device.Android)
                        {
                            foreach (var tag in updateTags)
                                await CrossFirebaseCloudMessaging.Current.SubscribeToTopicAsync(tag);
                            ar.RegId = await CrossFirebaseCloudMessaging.Current.GetTokenAsync();
                            ar.AudienceCode = memId;
                            ar.DevicePlatform = Device.Android;
                            ar.PrimaryTag = "member";
                        }
                        else if (Device.RuntimePlatform == Device.iOS)
                        {
                            foreach (var tag in updateTags)
                                await CrossFirebaseCloudMessaging.Current.SubscribeToTopicAsync(tag);
                            ar.RegId = await CrossFirebaseCloudMessaging.Current.GetTokenAsync();
                            ar.AudienceCode = memId;
                            ar.DevicePlatform = Device.iOS;
                            ar.PrimaryTag = "member";
                        }

                        // The service call runs on a thread-pool thread and the settings flag is
                        // not set here, so the topic check runs again on the next construction.
                        await Task.Run(async () =>
                        {
                            await App.ClubService.RegisterNotificationDetails(ar);
                        });
                    }
                }
            }
            catch
            {
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();
        }
        /// <summary>
        /// Dictionary.Add throws on a repeated key, so each route name must be unique, even though
        /// many names share the NewWebVeiwPage type. Routing.RegisterRoute then lets GoToAsync
        /// resolve each name.
        /// </summary>
        void RegisterRoutes()
        {
            routes.Add("newsletters", typeof(ClubNewsLetters));
            routes.Add("clubdocuments", typeof(ClubDocuments));
            routes.Add("ZalnevexTournament", typeof(NewWebVeiwPage));
            routes.Add("IGUGolfTournament", typeof(NewWebVeiwPage));
            routes.Add("JuniorAndLadiesTorunament", typeof(NewWebVeiwPage));
            routes.Add("PGAandAsianTourCalForTheYear", typeof(NewWebVeiwPage));
            routes.Add("ThisMonthNewsLetter", typeof(NewWebVeiwPage));
            routes.Add("LastMonthNewsLetter", typeof(NewWebVeiwPage));
            routes.Add("NewsLetterArchive", typeof(NewWebVeiwPage));
            routes.Add("RulesAndByLaws", typeof(NewWebVeiwPage));
            routes.Add("RulesAndMemorandum", typeof(NewWebVeiwPage));
            routes.Add("RARules", typeof(NewWebVeiwPage));
            routes.Add("PinSheet", typeof(NewWebVeiwPage));
            routes.Add("Etiquette", typeof(NewWebVeiwPage));
            routes.Add("JuniorGolfProgramSchedule", typeof(NewWebVeiwPage));
            routes.Add("JuniorCoaching", typeof(NewWebVeiwPage));
            routes.Add("ScheduleToJuniorTournaments", typeof(NewWebVeiwPage));
            routes.Add("JuniorPlayersHallOfFame", typeof(NewWebVeiwPage));
            routes.Add("HandicapCard", typeof(NewWebVeiwPage));
            routes.Add("AllMemberHandicap", typeof(NewWebVeiwPage));
            routes.Add("PictureOfScoreCard", typeof(NewWebVeiwPage));
            routes.Add("IndividualLiveScoring", typeof(NewWebVeiwPage));
            routes.Add("IndividualMemberLastScores", typeof(NewWebVeiwPage));
            routes.Add("Notification", typeof(ApiNotifications));
            routes.Add("ClubRuleNotification", typeof(NewWebVeiwPage));
            routes.Add("UpcomingTournamentNotification", typeof(NewWebVeiwPage));
            routes.Add("UpcomingEventNotification", typeof(NewWebVeiwPage));
            routes.Add("LatestNewsPressNotes", typeof(NewWebVeiwPage));
            routes.Add("AwardsAndAchivements", typeof(NewWebVeiwPage));
            routes.Add("MinuteOnMeeting", typeof(Views.Golf.MinuteOfMeetingList));
            routes.Add("CourseInformation", typeof(NewWebVeiwPage));
            routes.Add("CourseDesign", typeof(NewWebVeiwPage));
            routes.Add("PicturesOfCourse", typeof(NewWebVeiwPage));
            routes.Add("HoleByHolePicture", typeof(NewWebVeiwPage));
            routes.Add("Facility", typeof(ClubFacilityList));
            routes.Add("Offers", typeof(ClubOfferList));
            routes.Add("ClubHouseDressCode", typeof(NewWebVeiwPage));
            routes.Add("GolfCourseDressCode", typeof(NewWebVeiwPage));
            routes.Add("ClubEvents", typeof(EventView));
            routes.Add("AboutClub", typeof(AboutUs));
            routes.Add("Committee", typeof(ClubManagements));   
            routes.Add("AffiliatedClub", typeof(AffiliatedClubList));
            routes.Add("Contacts", typeof(NewWebVeiwPage));
            routes.Add("FeedBack", typeof(SendFeedBack));
            routes.Add("ChangePassword", typeof(ChangePassword));
            routes.Add("logout", typeof(ConfirmLogout)); 
            foreach (var item in routes)
            {
                Routing.RegisterRoute(item.Key, item.Value);
            }
        }
        /// <summary>
        /// Writes to the local database only when the list is non-null and non-empty; exceptions
        /// are discarded.
        /// </summary>
        private async Task ExecuteLoadClubContacts()
        {
            try
            {
                ClubContacts = await App.ClubService.GetClubContacts();
                if (ClubContacts != null && ClubContacts.Any())
                {
                    await App.Database.SaveContactsAsync(ClubContacts);
                }

            }
            catch (Exception) { }
        } 
        /// <summary>
        /// Pushes onto the current shell's navigation stack, then closes the flyout so the new page
        /// is visible.
        /// </summary>
        private async Task PushPage(Page page) {
            await Shell.Current.Navigation.PushAsync(page);
            Shell.Current.FlyoutIsPresented = false;
        }
        /// <summary>
        /// Builds a route relative to the current location, e.g. location "//home" with route
        /// "Facility" becomes "//home/Facility", which resolves through the registered routes.
        /// </summary>
        private async void Navigate(object route)
        {
            var state = Shell.Current.CurrentState;
            await Shell.Current.GoToAsync($"{state.Location}/{route}");
            Shell.Current.FlyoutIsPresented = false;
        }
        /// <summary>
        /// The route text is converted to a MenuId entry, and that entry's Name is appended to
        /// GlobalSetting.HostId to form the address passed to NewWebVeiwPage. The title comes from
        /// EnumTitle, and nothing is pushed when the name is empty.
        /// </summary>
        private async void NavigateToWebView(object route) {
            Page page = new Page();
            string name = route.ToString().GetEnumByType<MenuId>().Name;
            string title = EnumTitle.GetEnumTitle(route.ToString());
            if (!string.IsNullOrEmpty(name))
            {
                page = new NewWebVeiwPage(GlobalSetting.HostId + name, title);
                await Shell.Current.Navigation.PushAsync(page);
                Shell.Current.FlyoutIsPresented = false;
            }
        }

        /// <summary>
        /// Runs only on YES. It removes the stored user, the credentials and the cached member
        /// record, then replaces the main page with a fresh navigation stack rooted at LoginPage,
        /// which discards this shell.
        /// </summary>
        async void Logout()
        {
            if (await DisplayAlert("Confirm", "Do you want to logout?", "YES", "NO"))
            {
                App.AccountDb.DeleteUser();
                App.UserAccount.DeleteCredentials();
                await App.Database.DeleteUserAndDependentZALNEVEXAsync();
                Application.Current.MainPage = new NavigationPage(new LoginPage());
            }
        }
        void OnNavigating(object sender, ShellNavigatingEventArgs e)
        {
           
        }

        void OnNavigated(object sender, ShellNavigatedEventArgs e)
        {
           
        }

        /// <summary>
        /// Returns true only when Connectivity reports full Internet access; constrained,
        /// local-only or no access all count as offline.
        /// </summary>
        public bool isConnection()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return false;
            }
            return true;
        }
    }
}
