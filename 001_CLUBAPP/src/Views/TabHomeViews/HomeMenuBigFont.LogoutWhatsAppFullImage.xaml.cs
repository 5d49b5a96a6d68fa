/*
 * Handles three taps on the big-font home menu: logging out, opening WhatsApp, and showing an
 * image full-screen. Logout unsubscribes from push topics when online, clears the stored user and
 * credentials, logs the logout through the club service, then ends the process. The WhatsApp
 * handler tries to launch the installed app through a platform service and opens its store page
 * instead when the launch returns false or throws. The image handler opens a modal viewer with the
 * tapped image's source.
 */
using CLUBAPP.Dependency;
using CLUBAPP.Extensions;
using CLUBAPP.Helpers;
using CLUBAPP.Pages;

namespace CLUBAPP.Views.TabHomeViews
{
    public partial class HomeMenuBigFont : ContentPage
    {
        private async void Logout_Clicked(object sender, EventArgs e)
        {
            try
            {
                // Only the first stored user is used; if there is none, topic cleanup is skipped
                // but local data is still cleared.
                var user = App.AccountDb.GetUser().FirstOrDefault();

                string mcode = string.Empty;
                string cardcode = string.Empty;
                if (Settings.Current.IsConnected && user != null)
                {
                    mcode = user.MCode;
                    cardcode = user.CardCode;

                    // Unsubscribe failures are swallowed here so that the rest of the logout still
                    // runs.
                    try
                    {
                        await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync("member");
                        await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync("all");
                        // Each code is unsubscribed both with spaces removed and with spaces kept,
                        // both lowercased. For example, "AB 12" gives both "ab12" and "ab 12".
                        await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(mcode.Replace(" ", "").ToLower());
                        await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(cardcode.Replace(" ", "").ToLower());
                        await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(mcode.ToLower());
                        await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.UnsubscribeFromTopicAsync(cardcode.ToLower());
                    }
                    catch
                    {

                    }

                    // This flag is reset only when the unsubscribe block ran, that is, when online
                    // with a stored user.
                    Settings.Current.PushNotifcationTagsUpdated = false;
                }

                // The id is read before the credentials are deleted because the log call still
                // needs it afterward.
                string userid = App.UserAccount.UserId;
                App.AccountDb.DeleteUser();
                App.UserAccount.DeleteCredentials();
                if (Settings.Current.IsConnected)
                    await App.ClubService.CreateLog(userid);

                System.Diagnostics.Process.GetCurrentProcess().Kill();
                Application.Current.MainPage = new NavigationPage(new LoginPage());
            }
            catch { }
        }

        private async void OpenWhatsapp_Clicked(object sender, EventArgs e)
        { 
            var ILanunchCall = DependencyService.Get<ILanunchExternalApp>();
            try
            {
                // iOS launches the app by URL scheme, and other platforms launch it by package
                // name.
                var appPackage = DeviceInfo.Current.Platform == DevicePlatform.iOS ? "whatsapp://" : "com.whatsapp";
                bool res = await ILanunchCall.LaunchApp(appPackage);

                if (res == false)
                {
                    await OpenWhatsAppStorePageAsync();
                }
            }
            catch
            {
                await OpenWhatsAppStorePageAsync();
            }
        }

        async Task OpenWhatsAppStorePageAsync()
        {
            // The store link depends on the platform and is used both for a false launch result
            // and for a launch exception.
            Uri uri = new Uri(DeviceInfo.Current.Platform == DevicePlatform.iOS ? "https://apps.apple.com/us/app/whatsapp-messenger/id310633997" : "https://play.google.com/store/apps/details?id=com.whatsapp");
            await Launcher.TryOpenAsync(uri);
        }


        private async void ViewFullImage(object sender, TappedEventArgs e)
        {
            try
            {
                // The cast throws if the sender is not an Image, and the outer catch absorbs that.
                var img = (Microsoft.Maui.Controls.Image)sender;

                var gesture = (TapGestureRecognizer)img.GestureRecognizers[0];

                if (img != null)
                {
                    var src = img.Source;
                    string title = "Full Image";
                    await App.Current.MainPage.Navigation.PushModalAsyncSingle(new ImageScreenNew(src, title), false);

                }
            }
            catch { }
        }
    }
}
