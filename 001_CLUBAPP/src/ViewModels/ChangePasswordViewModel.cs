/*
 * Validates a change-password form, sends the change to the login service and, on success, stores
 * the new credentials locally. The cached SubmitMemDetCommand runs ExecuteSubmitMemDetAsync. That
 * method checks the fields for emptiness, trims them, applies the length, match and
 * current-password checks, tests connectivity and then calls LoginService.ApiChangePassword.
 * IsBusy blocks a second submit while one is running and is cleared in the finally block.
 */
using CLUBAPP.Helpers;
using CLUBAPP.Services;
using CLUBAPP.Models;
using MvvmHelpers;
using System.Windows.Input;

namespace CLUBAPP.ViewModels
{

    public class ChangePasswordViewModel : BaseViewModel
    {
        #region Variables

        string _oldPassword, _newPassword, _confirmPassword, _UserName;
        /// <summary>
        /// Holds the last service response; a status of "0" is treated as success.
        /// </summary>
        private ForgotPassResponse _fr;

        ICommand submitMemDetCommand;

        #endregion Variables

        #region Constructors

        public ChangePasswordViewModel()
        {
            Title = "Change Password";
            OldPassword = "";
            NewPassword = "";
            ConfirmPassword = "";
            UserName = UserInfo.GetUserName();
            Fr = new ForgotPassResponse();
        }

        #endregion Constructors

        #region Properties

        public string OldPassword { get { return _oldPassword; } set { SetProperty(ref _oldPassword, value); } }
        public string NewPassword { get { return _newPassword; } set { SetProperty(ref _newPassword, value); } }
        public string ConfirmPassword { get { return _confirmPassword; } set { SetProperty(ref _confirmPassword, value); } }
        public string UserName { get { return _UserName; } set { SetProperty(ref _UserName, value); } }
        public ForgotPassResponse Fr { get { return _fr; } set { SetProperty(ref _fr, value); } }

        #endregion Properties


        #region Commands

        /// <summary>
        /// Created on first access and cached, so every binding shares one command instance.
        /// </summary>
        public ICommand SubmitMemDetCommand => submitMemDetCommand ?? (submitMemDetCommand = new Command(async () => await ExecuteSubmitMemDetAsync()));

        #endregion Commands

        #region Functions

        async Task ExecuteSubmitMemDetAsync()
        {
            // A tap during a running submit is ignored.
            if (IsBusy) return;
            try
            {
                // Emptiness is checked before trimming, so "   " passes here; after trimming it
                // becomes "" and then fails the length check below.
                if (string.IsNullOrEmpty(OldPassword)) { await Shell.Current.DisplayAlert("Alert", "Please provide your current password!", "OK"); return; }
                if (string.IsNullOrEmpty(NewPassword)) { await Shell.Current.DisplayAlert("Alert", "Please provide a new password!", "OK"); return; }
                if (string.IsNullOrEmpty(ConfirmPassword)) { await Shell.Current.DisplayAlert("Alert", "Confirm password is required!", "OK"); return; }

                string Npass = NewPassword.Trim();
                string Cpass = ConfirmPassword.Trim();
                string Opass = OldPassword.Trim();
                // The account id sent to the service comes from App.UserAccount, not from the
                // UserName property.
                string Username = App.UserAccount.UserId;
                string ogpass = App.UserAccount.Password;
                // The checks run in this order and only the first failure is shown; for example,
                // "abc" with a different confirmation reports the length, not the mismatch.
                if (Npass.Length < 4)
                {
                    await Shell.Current.DisplayAlert("Alert", "Password length should be of minimum 4 characters!", "OK"); return;
                }
                else if (Npass != Cpass)
                {
                    await Shell.Current.DisplayAlert("Alert", "Confirm password mismatched!", "OK"); return;
                }
                else if (Opass != ogpass)
                {
                    await Shell.Current.DisplayAlert("Alert", "Invalid current password!", "OK"); return;
                }

                if (isConnection())
                {
                    // Set only after validation; the earlier returns still pass through finally,
                    // which sets it false again.
                    IsBusy = true;
                    Fr = await LoginService.ApiChangePassword(Username, Opass, Npass);
                    if (Fr != null)
                    {
                        // Clearing the fields and saving Npass makes the next local
                        // current-password comparison use the new password.
                        if (Fr.status == "0")
                        {
                            OldPassword = "";
                            NewPassword = "";
                            ConfirmPassword = "";
                            App.UserAccount.SaveCredentials(Username, Npass);
                            await Shell.Current.DisplayAlert("Alert", "Password changed successfully!", "OK");
                        }
                        else await Shell.Current.DisplayAlert("Alert", Fr.msg, "OK");
                    }
                    else await Shell.Current.DisplayAlert("Alert", "Invalid Credentials!", "OK");
                }
                else await Shell.Current.DisplayAlert("Alert", "Please check Internet connection!", "OK");
            }
            catch (Exception ex)
            {
                await Shell.Current.DisplayAlert("Error!", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns true only for full Internet access; ConstrainedInternet, Local and None all
        /// count as offline.
        /// </summary>
        public bool isConnection()
        {
            NetworkAccess networkAccess = Connectivity.NetworkAccess;

            if (networkAccess != NetworkAccess.Internet)
                return false;

            return true;
        }

        #endregion Functions
    }
}
