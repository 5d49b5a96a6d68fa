/*
 * Signs a member in and prepares the device for that member. ExecuteCheckLoginAsync checks
 * connectivity, calls LoginService.Login with the entered id and password, and on status "0"
 * builds a local User, caches the club contacts and starts UpdateCredentialsAsync. That helper
 * resets the club service, replaces the stored user and credentials, subscribes to push topics and
 * registers the device token with the server. LoginValid is the outcome flag for binding, and it
 * is set before the helper, which is not awaited, finishes.
 */
using CLUBAPP.Data;
using CLUBAPP.DbModels;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Services;
using System.Windows.Input;
using Microsoft.Maui.Networking;
using MvvmHelpers;
using Plugin.Firebase.CloudMessaging;

namespace CLUBAPP.ViewModels
{
    public class LoginViewModel : BaseViewModel
    {
        private INavigation navigation;
        private string userId;
        private string password;
        private bool loginvalid;
        private List<ClubContactDetails> _ClubContacts;
        /// <summary>
        /// Starts with empty fields, LoginValid false and an empty contact list.
        /// </summary>
        public LoginViewModel(INavigation navigation)
        {
            this.navigation = navigation;
            Title = "Sign In";
            UserId = "";
            Password = "";
            LoginValid = false;
            ClubContacts = new List<ClubContactDetails>();
        }
        public string UserId
        {
            get => userId;
            set => SetProperty(ref userId, value);
        }
        public string Password
        {
            get => password;
            set => SetProperty(ref password, value);
        }
        public bool LoginValid
        {
            get => loginvalid;
            set => SetProperty(ref loginvalid, value);
        }

        public List<ClubContactDetails> ClubContacts
        {
            get => _ClubContacts;
            set => SetProperty(ref _ClubContacts, value);
        }

        private ICommand getUserLoginStatus;
        public ICommand GetUserLoginStatus
        {
            get
            {
                // Created once and cached; the parameter is a User carrying the typed credentials.
                return getUserLoginStatus ?? (getUserLoginStatus = new Command<User>(async (User f) =>

                await ExecuteCheckLoginAsync(f)));
            }
        }
        public async Task<bool> ExecuteCheckLoginAsync(User obj)
        {
            if (IsBusy)
                return false;
            // Checked before IsBusy is set, so a failed check leaves the view model free for
            // another attempt.
            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }
            try
            {
                IsBusy = true;
                // Cleared first so a previous success does not survive a failed attempt.
                LoginValid = false;
                var userid = obj.UserId;
                // The password is read from the parameter's Username property.
                var password = obj.Username;
                var loginstatus = await LoginService.Login(userid, password);
                // A null response is reported as the server being unreachable, separately from
                // rejected credentials.
                if (loginstatus != null)
                {
                    // Any status other than "0" is reported as invalid credentials.
                    if (loginstatus.status == "0")
                    {
                        User cuser = new User();
                        cuser.UserId = loginstatus.Userid.ToUpper();
                        cuser.Username = loginstatus.UserName;
                        cuser.ContactNo = loginstatus.Cellno;
                        cuser.EmailId = loginstatus.Email;
                        // These codes come from the entered id, not the server's: entering "ab12"
                        // gives MCode "AB12" and CardCode "AB12-00", a suffix the home screen
                        // accepts for event booking.
                        cuser.MCode = userid.ToUpper();
                        cuser.CardCode = userid.ToUpper() + "-00";
                        cuser.Relation = "SELF";
                        cuser.CurentStatus = loginstatus.CurentStatus;
                        cuser.ProfileImage= loginstatus.ProfileImage;
                        cuser.RememberMe = "Y";
                        ClubContacts = await App.ClubService.GetClubContacts();
                        // Contacts are saved locally only when at least one came back.
                        if (ClubContacts != null && ClubContacts.Any())
                        {
                            await App.Database.SaveContactsAsync(ClubContacts);
                        }
                        // Async void and not awaited, so LoginValid becomes true while storage,
                        // topic subscription and registration are still running, and their
                        // failures do not reach this method.
                        this.UpdateCredentialsAsync(cuser, password);
                        this.LoginValid = true;
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Invalid Credentials!", "OK");
                        return false;
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Server not connected, please try again!", "OK");
                    return false;
                }

            }
            catch (Exception ex)
            {
            }
            finally
            {
                IsBusy = false;
            }
            // Also reached after an exception inside the try, so true alone does not mean sign-in
            // finished; LoginValid does.
            return true;
        }

        private async void UpdateCredentialsAsync(User cuser, string password)
        {
            try
            {
                // Cleared before the new member's topics are subscribed.
                Settings.Current.PushNotifcationTagsUpdated = false;

                // Later calls through App.ClubService, including the registration below, go
                // through this new instance.
                App.ClubService = new ServiceData(new ClubService());
                // The old credentials and user record are removed before the new ones are saved.
                App.UserAccount.DeleteCredentials();
                App.AccountDb.DeleteUser();
                App.AccountDb.SaveUser(cuser);
                App.UserAccount.SaveCredentials(cuser.UserId, password);
                await CrossFirebaseCloudMessaging.Current.SubscribeToTopicAsync("member");
                await CrossFirebaseCloudMessaging.Current.SubscribeToTopicAsync("all");
                // Each code is subscribed both with spaces stripped and as-is, lower-cased; for
                // "AB12-00", which has no spaces, both calls use "ab12-00".
                await CrossFirebaseCloudMessaging.Current.SubscribeToTopicAsync(cuser.MCode.Replace(" ", "").ToLower());
                await CrossFirebaseCloudMessaging.Current.SubscribeToTopicAsync(cuser.CardCode.Replace(" ", "").ToLower());
                await CrossFirebaseCloudMessaging.Current.SubscribeToTopicAsync(cuser.MCode.ToLower());
                await CrossFirebaseCloudMessaging.Current.SubscribeToTopicAsync(cuser.CardCode.ToLower());
                AudienceRegister ar = new AudienceRegister();
                // Only Android and iOS fill the registration; on other platforms an unfilled
                // AudienceRegister is still sent.
                if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                {
                    ar.RegId = await CrossFirebaseCloudMessaging.Current.GetTokenAsync();
                    ar.AudienceCode = cuser.UserId;
                    ar.DevicePlatform = "Android";
                    ar.PrimaryTag = "member";
                }
                else if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                {
                    ar.RegId = await CrossFirebaseCloudMessaging.Current.GetTokenAsync();
                    ar.AudienceCode = cuser.UserId;
                    ar.DevicePlatform = "iOS";
                    ar.PrimaryTag = "member";
                }
                // Sends the registration on the thread pool and waits for it to finish.
                await Task.Run(async () => { await App.ClubService.RegisterNotificationDetails(ar); });

            }
            catch (Exception ex)
            {
            }
        }

        public bool isConnection()
        {
            // True only when NetworkAccess is exactly Internet; Local, ConstrainedInternet or None
            // give false.
            return !(Connectivity.NetworkAccess != NetworkAccess.Internet);
        }
    }
}
