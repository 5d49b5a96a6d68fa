/*
 * Runs a two-step mobile login page. The user enters a mobile number, which the page checks before
 * asking the view model to request an OTP. The typed OTP is then compared with the one in the view
 * model's OTP response, and a match leads to a login check. A valid login replaces the
 * application's main page with the shell. All state lives in the view model, and the buttons, the
 * Completed events and the TextChanged events all call the same handlers.
 */
using System;
using System.Text.Json;
using CLUBAPP.Helpers;
using CLUBAPP.DbModels;
using CLUBAPP.Models;
using CLUBAPP.ViewModels;
using CLUBAPP.Controls;
using CLUBAPP.Views.HomeViews;
using Microsoft.Maui.Networking;

namespace CLUBAPP.Pages
{
    public partial class MobileLogin : ContentPage
    {
        MobileLoginViewModel vm;
        /// <summary>
        /// Casts the binding context on first use and keeps the result. The constructor assigns a
        /// MobileLoginViewModel, so the cast succeeds unless BindingContext is later replaced.
        /// </summary>
        private MobileLoginViewModel ViewModel => vm ?? (vm = BindingContext as MobileLoginViewModel);

        public MobileLogin()
        {
            InitializeComponent();
            BindingContext = new MobileLoginViewModel();
            NavigationPage.SetHasNavigationBar(this, false);
            // Pressing return in either entry runs the same handler as its button, so the keyboard
            // and the buttons share one validation path.
            MobileNoEntry.Completed += (sender, e) => Button_ClickedAsync(sender, e);
            OtpEntry.Completed += (sender, e) => VerifyOtp_ClickedAsync(sender, e);
        }

        /// <summary>
        /// Auto-login runs only with Internet access and stored UserId, Password and a RememberMe
        /// of "Y". The ToUpper makes "y" count too. Any exception is caught, which leaves this page
        /// shown.
        /// </summary>
        protected override async void OnAppearing()
        {
            base.OnAppearing();

            bool connection = isConnection();
            if (connection)
            {
                string UserId = App.UserAccount.UserId;
                string Password = App.UserAccount.Password;
                string RememberMe = App.AccountDb.GetLoginUser().RememberMe;
                try
                {
                    if (!string.IsNullOrEmpty(UserId) && !string.IsNullOrEmpty(Password) && !string.IsNullOrEmpty(RememberMe) && RememberMe.ToUpper() == "Y")
                    {
                        var user = new User();
                        user.UserId = UserId;
                        user.Username = Password;
                        await ViewModel.ExecuteCheckLoginAsync(user);
                        if (ViewModel.LoginValid)
                        {
                            Application.Current.MainPage = new AppShell();
                        }
                    }
                }
                catch (Exception ex)
                {
                    string ss = ex.Message;
                }
            }
            else
            {
                await DisplayAlert("Offline", "Please check your internet connection!", "Ok");
            }
        }

        /// <summary>
        /// The checks run in a fixed order: block, blank, numeric, then length. The first one that
        /// fails shows an alert and stops. For example, "98765 43210" fails the numeric parse
        /// because of the space, so the length check never runs. "+123456789" parses and has 10
        /// characters, so it passes.
        /// </summary>
        private async void Button_ClickedAsync(object sender, EventArgs e)
        {
            if (ViewModel.CheckBlockLoginTemp())
            {
                await DisplayAlert("Alert", "You are temporarily blocked, please try after some time!", "Ok");
                return;
            }

            if (string.IsNullOrEmpty(ViewModel.MobileNo))
            {
                await DisplayAlert("Alert", "Mobile No. can't be blank!", "Ok");
                return;
            }

            try
            {
                Convert.ToInt64(ViewModel.MobileNo);
            }
            catch
            {
                await DisplayAlert("Alert", "Mobile No. is not valid!", "Ok");
                return;
            }

            if (ViewModel.MobileNo.Length != 10)
            {
                await DisplayAlert("Alert", "Mobile No. should be of 10 digits!", "Ok");
                return;
            }

            await ViewModel.ExecuteGetLoginOtpAsync();
        }

        private async void VerifyOtp_ClickedAsync(object sender, EventArgs e)
        {
            // When the user is blocked, this switches back to the mobile-number step without
            // showing an alert.
            if (ViewModel.CheckBlockLoginTemp())
            {
                ViewModel.StackMobileVisible = true;
                ViewModel.StackOtpVisible = false;
                return;
            }

            if (string.IsNullOrEmpty(ViewModel.Otp))
            {
                await DisplayAlert("Alert", "Please provide OTP!", "Ok");
                return;
            }

            var otpr = ViewModel.OtpResponse;
            if (otpr == null)
            {
                await DisplayAlert("Alert", "OTP verification failed!", "Ok");
                return;
            }

            // This is an exact string match. A match resets the stored wrong-attempt count in
            // Settings. A mismatch only increments the view model's WrongOtpCount.
            if (otpr.Otp == ViewModel.Otp)
            {
                Settings.Current.WrongOtpAttempts = 0;
                var user = new User();
                user.UserId = otpr.UserId;
                // Puts the response's UserBadge into Username for the login check.
                user.Username = otpr.UserBadge;
                await ViewModel.ExecuteCheckLoginAsync(user);
                if (ViewModel.LoginValid)
                {
                    Application.Current.MainPage = new AppShell();
                }
            }
            else
            {
                ViewModel.WrongOtpCount++;
            }
        }

        private async void AboutUs_ClickedAsync(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AboutUs());
        }

        private async void PrivacyPolicy_ClickedAsync(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new PrivacyPolicy());
        }

        /// <summary>
        /// Returns to the mobile-number step. OtpResponse becomes an empty object rather than null,
        /// so a later verify gets past the null check and compares against that object's Otp.
        /// </summary>
        private void ChangeMobileNo_ClickedAsync(object sender, EventArgs e)
        {
            ViewModel.StackOtpVisible = false;
            ViewModel.StackMobileVisible = true;
            ViewModel.OtpMessage = null;
            ViewModel.OtpResponse = new MobileOtpResponse();
        }

        /// <summary>
        /// Uses the same validation as Button_ClickedAsync but has no block check.
        /// </summary>
        private async void ResendOtp_ClickedAsync(object sender, EventArgs e)
        {
            if (string.IsNullOrEmpty(ViewModel.MobileNo))
            {
                await DisplayAlert("Alert", "Mobile No. can't be blank!", "Ok");
                return;
            }

            try
            {
                Convert.ToInt64(ViewModel.MobileNo);
            }
            catch
            {
                await DisplayAlert("Alert", "Mobile No. is not valid!", "Ok");
                return;
            }

            if (ViewModel.MobileNo.Length != 10)
            {
                await DisplayAlert("Alert", "Mobile No. should be of 10 digits!", "Ok");
                return;
            }

            await ViewModel.ExecuteGetLoginOtpAsync();
        }

        /// <summary>
        /// Only NetworkAccess.Internet counts as connected. Values such as ConstrainedInternet or
        /// Local return false.
        /// </summary>
        public bool isConnection()
        {
            var networkAccess = Connectivity.NetworkAccess;
            if (networkAccess != NetworkAccess.Internet)
            {
                return false;
            }
            return true;
        }

        private void OtpEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!(sender is BorderlessEntry entry))
            {
                return;
            }

            if (string.IsNullOrEmpty(entry.Text))
            {
                return;
            }

            // Verification starts automatically when the sixth character is typed. Every further
            // change that leaves more than five characters triggers it again.
            if (entry.Text.Length > 5)
            {
                VerifyOtp_ClickedAsync(sender, e);
            }
        }

        private void MobileNoEntry_TextChanged(object sender, TextChangedEventArgs e)
        {
            if (!(sender is BorderlessEntry entry))
            {
                return;
            }

            if (string.IsNullOrEmpty(entry.Text))
            {
                return;
            }

            // An OTP is requested automatically once the text reaches 10 characters, which matches
            // the length rule in Button_ClickedAsync.
            if (entry.Text.Length > 9)
            {
                Button_ClickedAsync(sender, e);
            }
        }
    }
}
