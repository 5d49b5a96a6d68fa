/*
 * Drives a three-step password recovery (or account registration) flow: member details, then OTP
 * entry, then password change. Each step is shown by setting one of three visibility flags.
 * SubmitMemDetCommand validates the ForgotPassowrd input and calls
 * LoginService.ForgotPasswordService, storing the reply in Fr. It moves to the OTP step only when
 * the reply has status "0" and a non-empty Otp. SubmitOtpCommand compares the typed code with
 * Fr.Otp, so it depends on the first command having filled Fr, and opens the password-change step
 * on a match.
 */
using CLUBAPP.Models;
using MvvmHelpers;
using System.Windows.Input;

namespace CLUBAPP.ViewModels
{
    public class ForgotPasswordViewModel : BaseViewModel
    {
        /// <summary>
        /// These three flags pick the visible step; the constructor and both handlers always set
        /// exactly one of them to true.
        /// </summary>
        private bool stackmemdetvisible;
        private bool stacotpvisible;
        private bool stachangepassvisible;

        #region "Class Variables"
        string _otp;
        string _newPassword;
        string _confirmPassword;
        ForgotPassowrd _fb;
        ForgotPassResponse _fr;
        #endregion

        /// <summary>
        /// Only the exact, case-sensitive value "REG" gives the registration title; any other
        /// value, including null, gives "Forgot Password", and both titles share the same flow.
        /// </summary>
        public ForgotPasswordViewModel(string pagetype)
        {
            if (pagetype == "REG")
            {
                Title = "Account Registration";
            }
            else
            {
                Title = "Forgot Password";
            }
            // Fb and Fr are created here so that bindings have objects to read before any service
            // call is made.
            Fb = new ForgotPassowrd();
            Fr = new ForgotPassResponse();
            Otp = "";

            StackMemdetVisible = true;
            StackOtpVisible = false;
            StackChangePassVisible = false;
        }

        public bool StackMemdetVisible
        {
            get { return stackmemdetvisible; }
            set { SetProperty(ref stackmemdetvisible, value); }
        }
        public bool StackOtpVisible
        {
            get { return stacotpvisible; }
            set { SetProperty(ref stacotpvisible, value); }
        }
        public bool StackChangePassVisible
        {
            get { return stachangepassvisible; }
            set { SetProperty(ref stachangepassvisible, value); }
        }

        public string Otp
        {
            get => _otp;
            set => SetProperty(ref _otp, value);
        }

        public string NewPassword
        {
            get => _newPassword;
            set => SetProperty(ref _newPassword, value);
        }

        public string ConfirmPassword
        {
            get => _confirmPassword;
            set => SetProperty(ref _confirmPassword, value);
        }

        public ForgotPassowrd Fb
        {
            get => _fb;
            set => SetProperty(ref _fb, value);
        }
        public ForgotPassResponse Fr
        {
            get => _fr;
            set => SetProperty(ref _fr, value);
        }

        /// <summary>
        /// The command is created on first access and cached, so every read returns the same
        /// instance; its parameter is the ForgotPassowrd object passed from the view.
        /// </summary>
        ICommand submitMemDetCommand;
        public ICommand SubmitMemDetCommand =>
        submitMemDetCommand ?? (submitMemDetCommand = new Command<ForgotPassowrd>(
        async (ForgotPassowrd fb) => await ExecuteSubmitMemDetAsync(fb)));

        async Task ExecuteSubmitMemDetAsync(ForgotPassowrd fb)
        {
            if (IsBusy)
                return;
            try
            {
                // The checks run in order (membership code, email, mobile) and the first empty one
                // shows an alert and returns before any network call.
                if (string.IsNullOrEmpty(fb.userid))
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Membership code is required!", "OK");
                    return;
                }
                if (string.IsNullOrEmpty(fb.email))
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Please provide your registered email id!", "OK");
                    return;
                }
                if (string.IsNullOrEmpty(fb.cellno))
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Please provide your registered mobile no.!", "OK");
                    return;
                }

                if (isConnection())
                {
                    IsBusy = true;
                    // Only the membership code is upper-cased, and all three values are trimmed,
                    // e.g. " ab12 " is sent as "AB12".
                    string MemberShipCode = fb.userid.ToUpper().Trim();
                    string EmailId = fb.email.Trim();
                    string MobileNo = fb.cellno.Trim();
                    var fr = await CLUBAPP.Services.LoginService.ForgotPasswordService(MemberShipCode, EmailId, MobileNo);
                    // The reply is kept in Fr whatever its status, because ExecuteCheckOtp later
                    // compares against Fr.Otp.
                    Fr = fr;
                    if (Fr != null)
                    {
                        // Status "0" with an Otp advances to the OTP step; status "0" without one
                        // shows a connection failure; any other status shows the server's msg.
                        if (Fr.status == "0")
                        {
                            if (!string.IsNullOrEmpty(Fr.Otp))
                            {
                                StackMemdetVisible = false;
                                StackChangePassVisible = false;
                                StackOtpVisible = true;
                                await Application.Current.MainPage.DisplayAlert("Alert", Fr.msg, "OK");
                            }
                            else
                            {
                                await Application.Current.MainPage.DisplayAlert("Alert", "Failed to connect, please try again!", "OK");
                            }
                        }
                        else
                        {
                            await Application.Current.MainPage.DisplayAlert("Alert", Fr.msg, "OK");
                        }
                    }
                    else
                    {
                        await Application.Current.MainPage.DisplayAlert("Alert", "Invalid Credentials!", "OK");
                    }
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Please check Internet connection", "OK");
                }
            }
            catch (Exception ex)
            {
                // Any thrown exception, such as a null parameter or a failing service call, ends
                // here and its message is shown to the user.
                await Application.Current.MainPage.DisplayAlert("Alert", ex.Message, "OK");
            }
            finally
            {
                // Because the validation returns are inside the try, this reset also runs on those
                // paths, so the command is never left blocked.
                IsBusy = false;
            }
        }

        #region "Check Otp"
        ICommand submitOtpCommand;
        public ICommand SubmitOtpCommand =>
        submitOtpCommand ?? (submitOtpCommand = new Command<string>(
        async (string otp) => await ExecuteCheckOtp(otp)));

        /// <summary>
        /// The entered code must equal Fr.Otp exactly, with no trimming, so " 1234" does not match
        /// "1234"; if the last reply was null, reading Fr.Otp throws and the catch shows its
        /// message.
        /// </summary>
        async Task ExecuteCheckOtp(string otp)
        {
            if (IsBusy)
                return;
            try
            {
                if (string.IsNullOrEmpty(otp))
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Please provid OTP!", "OK");
                    return;
                }
                await Task.Delay(1000);
                string OtpCaptured = Fr.Otp;
                if (otp == OtpCaptured)
                {
                    StackMemdetVisible = false;
                    StackOtpVisible = false;
                    StackChangePassVisible = true;
                }
                else
                {
                    await Application.Current.MainPage.DisplayAlert("Alert", "Invalid OTP!", "OK");
                }
            }
            catch (Exception ex)
            {
                await Application.Current.MainPage.DisplayAlert("Error", ex.Message, "OK");
            }
            finally
            {
                IsBusy = false;
            }
        }

        /// <summary>
        /// Returns true only when NetworkAccess is Internet; Local, ConstrainedInternet, None and
        /// Unknown all count as offline.
        /// </summary>
        public bool isConnection()
        {
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
