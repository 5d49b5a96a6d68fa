/*
 * Drives a two-step mobile login. A number is sent to request an OTP, the view switches from the
 * mobile-entry stack to the OTP stack, and the login service then checks the credentials. Wrong
 * attempts are counted in WrongOtpCount. Every assignment to it runs BlockLoginTemp, which
 * persists the count and, from three upward, records the block start in Settings.Current. The
 * constructor calls CheckBlockLoginTemp, which reads those settings back so a block survives
 * restarts and lifts 30 minutes after it began. On a successful login the user record,
 * credentials, club contacts and push-notification topics are stored, and IsBusy stops the two
 * network commands from running at the same time.
 */
using System.Net.Http;
using System.Text.Json;

namespace CLUBAPP.ViewModels
{
    public class MobileLoginViewModel : MvvmHelpers.BaseViewModel
    {
        bool _StackMobileVisible = false;
        public bool StackMobileVisible
        {
            get { return _StackMobileVisible; }
            set
            {
                SetProperty(ref _StackMobileVisible, value);
            }
        }

       
        bool stacotpvisible = false;
        public bool StackOtpVisible
        {
            get { return stacotpvisible; }
            set
            {
                SetProperty(ref stacotpvisible, value);
            }
        }

        string _otp;
        public string Otp
        {
            get { return _otp; }
            set
            {
                SetProperty(ref _otp, value);
            }
        }

        string mobileNo;
        public string MobileNo
        {
            get { return mobileNo; }
            set
            {
                SetProperty(ref mobileNo, value);
            }
        }

        string _OtpMessage;
        public string OtpMessage
        {
            get { return _OtpMessage; }
            set
            {
                SetProperty(ref _OtpMessage, value);
            }
        }

        /// <summary>
        /// Every set, including a reset to 0, calls BlockLoginTemp, so assigning this property also
        /// writes Settings.Current.WrongOtpAttempts, even when the value is unchanged.
        /// </summary>
        int _WrongOtpCount;
        public int WrongOtpCount
        {
            get
            {
                return _WrongOtpCount;
            }
            set
            {
                SetProperty(ref _WrongOtpCount, value);
                BlockLoginTemp();
            }
        }

        bool isTempBlocked;
        public bool IsTempBlocked
        {
            get { return isTempBlocked; }
            set
            {
                SetProperty(ref isTempBlocked, value);
            }
        }

        bool isWrongOtp;
        public bool IsWrongOtp
        {
            get { return isWrongOtp; }
            set
            {
                SetProperty(ref isWrongOtp, value);
            }
        }
        public MobileLoginViewModel()
        {
            Otp = "";

            LoginValid = false;

            StackMobileVisible = true;
            StackOtpVisible = false;

            ClubContacts = new List<Models.ClubContactDetails>();
            // Runs after the visibility flags are set, so a block that is still active is
            // restored. In-memory WrongOtpCount is 0 here, so without a stored block IsWrongOtp
            // ends false.
            CheckBlockLoginTemp();
        }
        
        /// <summary>
        /// Examples: counts 1 and 2 are persisted and set IsWrongOtp. Count 3 stamps the block time
        /// and returns the view to the mobile stack. Count 4 while already blocked changes nothing
        /// and is not persisted. Count 0 is persisted but leaves IsWrongOtp as it was.
        /// </summary>
        public void BlockLoginTemp()
        {
       
            if (3 <= WrongOtpCount)
            {
                // This guard keeps the stored block start from moving forward on later increments
                // or when CheckBlockLoginTemp reloads the count.
                if (!IsTempBlocked)
                {
                    var easternDate = Helpers.DateFormatHelper.ToEasternTimeZone(DateTime.Now, true);
                    Helpers.Settings.Current.WrongOtpAttempts = WrongOtpCount;
                    Helpers.Settings.Current.AccountLoginBlockedAt = easternDate;

                    StackMobileVisible = true;
                    StackOtpVisible = false;
                    IsTempBlocked = true;
                    IsWrongOtp = false;
                  
                }
            }
            else
            {
                Helpers.Settings.Current.WrongOtpAttempts = WrongOtpCount;
                if (0 < WrongOtpCount)
                {
                    IsWrongOtp = true;
                }
            }
        }

        /// <summary>
        /// Returns the resulting IsTempBlocked. The stored attempt count decides whether a block
        /// exists, while the in-memory count decides IsWrongOtp.
        /// </summary>
        public bool CheckBlockLoginTemp()
        {
            if(3 <= Helpers.Settings.Current.WrongOtpAttempts)
            {
                // The block ends 30 minutes after AccountLoginBlockedAt, and both times pass
                // through the same conversion. Example: blocked at 10:00, a check at 10:31
                // compares 10:30 < 10:31 and clears the block, while a check at 10:29 keeps it.
                var blockedDT = Helpers.DateFormatHelper.ToEasternTimeZone(Helpers.Settings.Current.AccountLoginBlockedAt.AddMinutes(30), true);

                var currentDT = Helpers.DateFormatHelper.ToEasternTimeZone(DateTime.Now, true);

                if (blockedDT < currentDT)
                {
                    // Assigning zero goes through the setter into BlockLoginTemp, which already
                    // stores 0, so the next line writes the same value again.
                    WrongOtpCount = 0;
                    Helpers.Settings.Current.WrongOtpAttempts = 0;
                    IsTempBlocked = false;
                    IsWrongOtp = false;
                }
                else
                {
                    // IsTempBlocked is set before WrongOtpCount so that the BlockLoginTemp call
                    // from the setter sees the block as active and keeps the original timestamp.
                    IsTempBlocked = true;
                    IsWrongOtp = false;
                    WrongOtpCount = Helpers.Settings.Current.WrongOtpAttempts;
                }
            }
            else
            {
                IsTempBlocked = false;
                if (0 < WrongOtpCount)
                {
                    IsWrongOtp = true;
                }
                else
                {
                    IsWrongOtp = false;
                }
            }
            return IsTempBlocked;
        }

        bool loginvalid;
        public bool LoginValid
        {
            get => loginvalid;
            set => SetProperty(ref loginvalid, value);
        }

        List<Models.ClubContactDetails> _ClubContacts;
        public List<Models.ClubContactDetails> ClubContacts
        {
            get => _ClubContacts;
            set => SetProperty(ref _ClubContacts, value);
        }

        Models.MobileOtpResponse otpResponse;
        public Models.MobileOtpResponse OtpResponse
        {
            get => otpResponse;
            set => SetProperty(ref otpResponse, value);
        }
        /// <summary>
        /// Returns false when busy, offline, or when the service returns null, throws or reports a
        /// failure. Only status "0" succeeds: it shows the server message, clears Otp and switches
        /// to the OTP stack.
        /// </summary>
        public async Task<bool> ExecuteGetLoginOtpAsync()
        {
            if (IsBusy)
            {
                return false;
            }

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            try
            {
                // IsBusy is raised inside the try so the finally block lowers it on every exit
                // path, including exceptions and early returns.
                IsBusy = true;
                
                OtpResponse = await Services.LoginServiceOtp.GetLoginOtpService(MobileNo);

                if (OtpResponse != null)
                {
                    // Any other status, including null or empty, shows the server's msg and leaves
                    // the mobile stack visible.
                    if (!string.IsNullOrEmpty(OtpResponse.status) && OtpResponse.status == "0")
                    {
                        OtpMessage = OtpResponse.msg;
                        Otp = null;
                        StackMobileVisible = false;
                        StackOtpVisible = true;
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Alert", OtpResponse.msg, "OK");
                        return false;
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", $"Server not connected, please try again!", "OK");
                    return false;
                }
                
            }
            catch (Exception)
            {
                await Shell.Current.DisplayAlert("Alert", $"Server not connected, please try again!", "OK");
                return false;
            }
            finally
            {
                IsBusy = false;
            }

            return true;
        }

        /// <summary>
        /// Sends obj.UserId and obj.Username as the two arguments to LoginService.Login. The same
        /// Username value is later handed to UpdateCredentialsAsync as the password. Only status
        /// "0" counts as valid, and every other status shows "Invalid Credentials!".
        /// </summary>
        public async Task<bool> ExecuteCheckLoginAsync(DbModels.User obj)
        {
            if (IsBusy)
            {
                return false;
            }

            if (!isConnection())
            {
                await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
                return false;
            }

            try
            {
                IsBusy = true;
                
                LoginValid = false;
                var usr = obj.UserId;
                var pwd = obj.Username;
                var response = await Services.LoginService.Login(usr, pwd);

                if (response != null)
                {
                    if(response.status == "0")
                    {
                        var cuser = new DbModels.User();
                        // If Userid is null, ToUpper throws. The catch below then reports it as a
                        // connection failure.
                        cuser.UserId = response.Userid.ToUpper();
                        cuser.Username = response.UserName;
                        cuser.ContactNo = response.Cellno;
                        cuser.EmailId = response.Email;
                        cuser.MCode = response.MCode;
                        cuser.CardCode = response.CardCode;
                        cuser.Relation = response.Relation;
                        cuser.CurentStatus = response.CurentStatus;
                        cuser.ProfileImage = response.ProfileImage;
                        cuser.RememberMe = "Y";

                        // Contacts are written to the local database only when the list is
                        // non-null and non-empty. A null result leaves ClubContacts null.
                        ClubContacts = await App.ClubService.GetClubContacts();
                        if (ClubContacts != null && ClubContacts.Any())
                        {
                            await App.Database.SaveContactsAsync(ClubContacts);
                        }

                        // This call is not awaited, so LoginValid and true are returned before the
                        // credentials are saved and the topics subscribed. Exceptions raised
                        // inside it are caught there and never reach this method.
                        UpdateCredentialsAsync(cuser, pwd);
                        LoginValid = true;
                        return true;
                    }
                    else
                    {
                        await Shell.Current.DisplayAlert("Alert", "Invalid Credentials!", "OK");
                        return false;
                    }
                }
                else
                {
                    await Shell.Current.DisplayAlert("Alert", $"Server not connected, please try again!", "OK");
                    return false;
                }

            }
            catch (Exception)
            {
                await Shell.Current.DisplayAlert("Alert", $"Server not connected, please try again!", "OK");
                return false;
            }
            finally
            {
                IsBusy = false;
            }

            return true;
        }

        /// <summary>
        /// Replaces the stored account: the notification-tag flag is reset, ClubService is
        /// recreated, and the old credentials and user row are deleted before the new ones are
        /// saved. The device is then subscribed to topics and registered for notifications.
        /// </summary>
        private async void UpdateCredentialsAsync(DbModels.User cuser, string password)
        {
            try
            {
                Helpers.Settings.Current.PushNotifcationTagsUpdated = false;
                App.ClubService = new Data.ServiceData(new Services.ClubService());
                App.UserAccount.DeleteCredentials();
                App.AccountDb.DeleteUser();
                App.AccountDb.SaveUser(cuser);
                App.UserAccount.SaveCredentials(cuser.UserId, password);
                var ar = new Models.AudienceRegister();
                // Topic names are lower-cased. A null MCode or CardCode throws here, and the empty
                // catch then skips the remaining subscriptions and the registration.
                await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.SubscribeToTopicAsync(cuser.MCode.ToLower());
                await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.SubscribeToTopicAsync(cuser.CardCode.ToLower());
                await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.SubscribeToTopicAsync("member");
                await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.SubscribeToTopicAsync("all");

                // On platforms other than Android and iOS, ar keeps its default field values and
                // is still sent for registration.
                if (DeviceInfo.Current.Platform == DevicePlatform.Android)
                {
                    ar.RegId = await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.GetTokenAsync();
                    ar.AudienceCode = cuser.UserId;
                    ar.DevicePlatform = "Android";
                    ar.PrimaryTag = "member";
                }
                else if (DeviceInfo.Current.Platform == DevicePlatform.iOS)
                {
                    ar.RegId = await Plugin.Firebase.CloudMessaging.CrossFirebaseCloudMessaging.Current.GetTokenAsync();
                    ar.AudienceCode = cuser.UserId;
                    ar.DevicePlatform = "iOS";
                    ar.PrimaryTag = "member";
                }

                // Registration runs on a thread-pool task. The outer await still waits for it, so
                // its exceptions land in the same catch.
                await Task.Run(async () =>
                {
                    await App.ClubService.RegisterNotificationDetails(ar);
                });
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Only NetworkAccess.Internet counts as connected. Any other state, such as constrained or
        /// local-only access, is treated as offline.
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
