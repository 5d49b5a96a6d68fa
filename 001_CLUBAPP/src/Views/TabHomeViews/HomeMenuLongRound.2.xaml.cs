namespace CLUBAPP.Views.TabHomeViews
{
    public partial class HomeMenuLongRound : ContentPage
    {
        // Click handler: Logout and unsubscribe from push notification topics
        async void Logout_Clicked(object sender, EventArgs e)
        {
            try
            {
                var user = App.AccountDb.GetUser().FirstOrDefault();
                string memberCode = string.Empty;
                string cardCode = string.Empty;
                // Unsubscribing needs both a connection and a stored user. If either is missing,
                // the account is still cleared but the topics stay subscribed.
                if (CLUBAPP.Helpers.Settings.Current.IsConnected && user != null)
                {
                    memberCode = user.MCode;
                    cardCode = user.CardCode;

                    try
                    {
                        await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync("member");
                        await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync("all");
                        // The codes are unsubscribed in two forms, with spaces stripped and as
                        // stored, so either form used at subscribe time is removed.
                        await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(memberCode.Replace(" ", "").ToLower());
                        await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(cardCode.Replace(" ", "").ToLower());
                        await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(memberCode.ToLower());
                        await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(cardCode.ToLower());
                    }
                    catch { }
                    // Resetting this flag means the topics are subscribed again at the next login.
                    CLUBAPP.Helpers.Settings.Current.PushNotifcationTagsUpdated = false;
                }

                // The user id is read before the credentials are deleted, because the log call
                // below still needs it.
                string userId = App.UserAccount.UserId;
                App.AccountDb.DeleteUser();
                App.UserAccount.DeleteCredentials();

                if (CLUBAPP.Helpers.Settings.Current.IsConnected)
                {
                    await App.ClubService.CreateLog(userId);
                }

                // Kills the process right after logout, so the LoginPage assignment below it never
                // gets to run.
                System.Diagnostics.Process.GetCurrentProcess().Kill();

                App.Current.MainPage = new NavigationPage(new CLUBAPP.Pages.LoginPage());
            }
            catch { }
        }
        // Click handler: Open WhatsApp if installed, otherwise fallback to store
        async void OpenWhatsapp_Clicked(object sender, EventArgs e)
        {
            var launcher = DependencyService.Get<CLUBAPP.Dependency.ILanunchExternalApp>();

            try
            {
                // iOS is given a URL scheme and other platforms a package name, because the
                // launcher service takes a different form on each.
                var launched = await launcher.LaunchApp(Microsoft.Maui.Devices.DeviceInfo.Current.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS ? "whatsapp://" : "com.whatsapp");

                if (launched == false) // App is not installed
                {
                    await TryLaunchingNetflixWebAsync();
                }

            }
            catch (Exception)
            {
                // A launch that throws gets the same store fallback as one that returns false.
                await TryLaunchingNetflixWebAsync();
            }
        }

        // Helper: Open the WhatsApp store page for the current platform
        Task TryLaunchingNetflixWebAsync()
        {
            return Microsoft.Maui.ApplicationModel.Launcher.TryOpenAsync(Microsoft.Maui.Devices.DeviceInfo.Current.Platform == Microsoft.Maui.Devices.DevicePlatform.iOS ?
                new Uri("https://apps.apple.com/us/app/whatsapp-messenger/id310633997")
                : new Uri("https://play.google.com/store/apps/details?id=com.whatsapp"));
        }
        // Tap handler: Show image in full screen modal
        async void ViewFullImage(object sender, TappedEventArgs e)
        {
            try
            {
                var image = (Microsoft.Maui.Controls.Image)sender;
                // This cast throws if the image has no gesture recognizer, and the empty catch
                // then swallows it.
                var tapGestureRecognizer = (TapGestureRecognizer)image.GestureRecognizers[0];

                if (image != null)
                {
                    var imageSource = image.Source;
                    var imagePath = "Full Image";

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
}
