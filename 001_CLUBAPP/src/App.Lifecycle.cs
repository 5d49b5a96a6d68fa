/*
 * Sets up the application at launch and keeps it in step with the device's login,
 * push-notification and network state. The constructor creates the shared user-account and club
 * services and opens the shell if a remembered login exists, or the login page otherwise. OnStart
 * attaches the Firebase messaging handlers once and then calls OnResume, which starts connectivity
 * monitoring. OnSleep stops that monitoring and OnResume restarts it, and the registered flag
 * keeps either step from running twice. Token changes are sent to the server through ClubService.
 * Tapping a notification opens the notifications page, or the login page when no remembered login
 * exists.
 */
#pragma warning disable
namespace CLUBAPP
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Net.Http;
    using System.Threading.Tasks;
    using CommunityToolkit.Maui;
    using Microsoft.Maui;
    using Microsoft.Maui.Controls;
    using Microsoft.Maui.Controls.Xaml;
    using Microsoft.Maui.Devices;
    using Microsoft.Maui.Networking;
    using ZXing.Net.Maui;

    public partial class App : Application
    {
        /// <summary>
        /// Backing fields for the lazily created Database and AccountDb properties below.
        /// </summary>
        private static CLUBAPP.Data.ClubAppDB database;
        private static CLUBAPP.Data.UserDb accountdb;
        public static string AppName => "com.elratia.clubapp";

        /// <summary>
        /// Built once from GlobalSetting.HostId with "/Uploads" appended.
        /// </summary>
        public static string BaseImageUrl { get; } = CLUBAPP.Helpers.GlobalSetting.HostId + "/Uploads";
        public static CLUBAPP.Services.IUserAccountService UserAccount { get; private set; }

        public static CLUBAPP.Data.ServiceData ClubService { get; set; }

        public Color Pink => (Color)Resources["PinkColor"];
        public Color Green => (Color)Resources["Green"];

        public App()
        {
            Syncfusion.Licensing.SyncfusionLicenseProvider.RegisterLicense("YOUR_SYNCFUSION_LICENSE_KEY");
            InitializeComponent();
            UserAccount = new CLUBAPP.Services.UserAccountService();
            // ClubService must be set here, because updateServerToken later calls it to register
            // the device token.
            ClubService = new CLUBAPP.Data.ServiceData(new CLUBAPP.Services.ClubService());

            string memberno = UserAccount.UserId;
            string RememberMe = AccountDb.GetLoginUser().RememberMe;

            // A remembered login needs a non-empty user id and a RememberMe value containing "Y".
            // For example, "Y" or "YES" passes, while "N" or an empty value leads to the login
            // page.
            if (!string.IsNullOrEmpty(memberno) && !string.IsNullOrEmpty(RememberMe) && RememberMe.Contains("Y"))
            {
                MainPage = new AppShell();
            }
            else
            {
                MainPage = new NavigationPage(new CLUBAPP.Pages.LoginPage());

            }
        }

        /// <summary>
        /// Each database object is created on first access and then reused for the rest of the
        /// process.
        /// </summary>
        public static CLUBAPP.Data.UserDb AccountDb => accountdb ?? (accountdb = new CLUBAPP.Data.UserDb());

        public static CLUBAPP.Data.ClubAppDB Database => database ?? (database = new CLUBAPP.Data.ClubAppDB());
        private bool IsNotificationEventsRegistered;
        /// <summary>
        /// OnResume is called at the end so that connectivity monitoring begins at launch and not
        /// only after the app returns from sleep.
        /// </summary>
        protected override void OnStart()
        {
            base.OnStart();

            if (!IsNotificationEventsRegistered)
            {
                RegisterNotificationEvents();
            }
            OnResume();
        }
        protected async void RegisterNotificationEvents()
        {
            // Notifications are marked as disabled up front, and nothing in this method sets them
            // back on.
            Helpers.Settings.Current.PushNotificationsEnabled = false;
            try
            {
                // The validity check runs before any handler is attached, so if it throws, none of
                // the three handlers are attached.
                await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.CheckIfValidAsync();
                Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.NotificationReceived += Current_NotificationReceived;
                Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.TokenChanged += Current_TokenChanged;
                Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.NotificationTapped += Current_NotificationTapped;
            }
            catch (System.Exception)
            {
            }
            // The flag is set even after a failure, so registration is not tried again during this
            // app instance.
            IsNotificationEventsRegistered = true;
        }

        private void Current_NotificationTapped(object sender, Plugin.Firebase.CloudMessaging.EventArgs.FCMNotificationTappedEventArgs e)
        {
            try
            {
                // Any notification pages already on the stack are removed first, so each tap
                // leaves a single fresh notifications page on top.
                List<Page> pagesToRemove = Application.Current.MainPage.Navigation.NavigationStack
    .Where(pag => pag is Views.HomeViews.ApiNotifications)
    .ToList();

                if (pagesToRemove != null)
                {
                    foreach (var page in pagesToRemove)
                    {
                        Application.Current.MainPage.Navigation.RemovePage(page);
                    }
                }
            }
            catch
            {

            }

            string memberno = UserAccount.UserId;
            string RememberMe = AccountDb.GetLoginUser().RememberMe;

            if (!string.IsNullOrEmpty(memberno) && !string.IsNullOrEmpty(RememberMe) && RememberMe.Contains("Y"))
            {
                // Uses the same remembered-login test as the constructor.
                Application.Current.MainPage.Navigation.PushAsync(new Views.HomeViews.ApiNotifications());
            }
            else
            {
                MainPage = new NavigationPage(new CLUBAPP.Pages.LoginPage());

            }
        }

        private void Current_TokenChanged(object sender, Plugin.Firebase.CloudMessaging.EventArgs.FCMTokenChangedEventArgs e)
        {
            string currentToken = Helpers.Settings.Current.GcmToken;

            // Acts only on a real change. It also clears PushNotifcationTagsUpdated, which marks
            // the tags as needing to be sent again for the new token.
            if (e.Token != currentToken)
            {
                Helpers.Settings.Current.GcmToken = e.Token;
                Helpers.Settings.Current.PushNotifcationTagsUpdated = false;
                // Update Server with new Token
                updateServerToken(e.Token);
            }
        }

        private void Current_NotificationReceived(object sender, Plugin.Firebase.CloudMessaging.EventArgs.FCMNotificationReceivedEventArgs e)
        {
        }

        async void updateServerToken(string token)
        {
            Models.AudienceRegister ar = new Models.AudienceRegister();
            var platform = DeviceInfo.Platform;

            // On platforms other than Android and iOS, the registration object keeps its default
            // values but is still sent.
            if (platform == DevicePlatform.Android)
            {
                ar.RegId = token;
                ar.AudienceCode = UserAccount.UserId;
                ar.DevicePlatform = "Android";
                ar.PrimaryTag = "member";
            }
            else if (platform == DevicePlatform.iOS)
            {
                ar.RegId = token;
                ar.AudienceCode = UserAccount.UserId;
                ar.DevicePlatform = "iOS";
                ar.PrimaryTag = "member";
            }

            // The server call runs on a thread-pool thread, and this method waits for it to
            // finish.
            await System.Threading.Tasks.Task.Run(async () =>
            {
                await ClubService.RegisterNotificationDetails(ar);
            });

        }

        protected override void OnSleep()
        {
            // Unsubscribes only if OnResume subscribed earlier, so a handler is never removed
            // twice.
            if (!registered)
                return;
            registered = false;
            Connectivity.ConnectivityChanged -= Connectivity_ConnectivityChanged;
        }

        bool registered = false;
        protected override void OnResume()
        {
            if (registered)
                return;

            registered = true;

            // The current state is read now because ConnectivityChanged only reports later
            // changes.
            Helpers.Settings.Current.IsConnected = Connectivity.NetworkAccess == NetworkAccess.Internet;
            Connectivity.ConnectivityChanged += Connectivity_ConnectivityChanged;
        }
        async void Connectivity_ConnectivityChanged(object sender, ConnectivityChangedEventArgs e)
        {
            var oldStatus = Helpers.Settings.Current.IsConnected;
            Helpers.Settings.Current.IsConnected = e.NetworkAccess == NetworkAccess.Internet;

            // The alert appears only on a change from connected to not connected. For example,
            // going from Internet to ConstrainedInternet shows it once, and later offline events
            // do not repeat it because oldStatus is then false.
            if (oldStatus && e.NetworkAccess != NetworkAccess.Internet)
                if (Application.Current?.MainPage != null)
                    await Application.Current?.MainPage?.DisplayAlert("Offline", "It looks like you have gone offline. Please check your internet connection!.", "OK");
        }
    }
}
#pragma warning restore
