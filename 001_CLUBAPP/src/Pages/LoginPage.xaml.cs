/*
 * Runs the login screen. The constructor binds a LoginViewModel built with this page's Navigation,
 * and chains Enter from the user-id field to the password field and from there to login. Each time
 * the page appears with internet access, it reads the credentials in App.UserAccount: if the
 * stored login user's RememberMe flag is "Y" it replays them through the view model, otherwise it
 * only fills in the user id. Manual login checks both fields and connectivity, then calls the same
 * ExecuteCheckLoginAsync, and on LoginValid replaces MainPage with AppShell. The other handlers
 * push the policy web pages or the forgot-password and registration page.
 */
using CLUBAPP.ViewModels;
using Microsoft.Maui;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Controls;
using CLUBAPP.Controls;
using Microsoft.Maui.Networking;
using CLUBAPP.Helpers;
using CLUBAPP.DbModels;


namespace CLUBAPP.Pages
{
    public partial class LoginPage : ContentPage
    {
        LoginViewModel vm;
        /// <summary>
        /// Casts BindingContext once and caches the result. This is null if BindingContext is not a
        /// LoginViewModel, and a later BindingContext change is not picked up once cached.
        /// </summary>
        LoginViewModel ViewModel => vm ?? (vm = BindingContext as LoginViewModel);

        public LoginPage()
        {
            InitializeComponent();
            BindingContext = new LoginViewModel(Navigation);
            NavigationPage.SetHasNavigationBar(this, false);

            UserId.Completed += (sender, e) => Password.Focus();
            // Pressing Enter in the password field runs the same validation and login path as the
            // login button.
            Password.Completed += (sender, e) => Button_ClickedAsync(sender, e);
        }

        protected override async void OnAppearing()
        {
            base.OnAppearing();

            if (isConnection())
            {
                string vUserId = App.UserAccount.UserId;
                string vUserPassword = App.UserAccount.Password;
                // RememberMe comes from the local account database's login user. This read happens
                // before the try, so a failure here is not handled by the catch below.
                string vRememberMe = App.AccountDb.GetLoginUser().RememberMe;
                try
                {
                    if (!string.IsNullOrEmpty(vUserId) && !string.IsNullOrEmpty(vUserPassword))
                    {
                        // ToUpper makes the check case-insensitive, so both "y" and "Y" trigger
                        // automatic login.
                        if (!string.IsNullOrEmpty(vRememberMe) && vRememberMe.ToUpper() == "Y")
                        {
                            var RemLogin = new User
                            {
                                UserId = vUserId,
                                Username = vUserPassword
                            };
                            await ViewModel.ExecuteCheckLoginAsync(RemLogin);
                            if (ViewModel.LoginValid == true)
                            {
                                // Replacing MainPage instead of pushing a page drops the login
                                // navigation stack, so Back cannot return to this screen.
                                Application.Current.MainPage = new AppShell();
                            }
                        }
                        else
                        {
                            // Without RememberMe only the id is filled in, and the password must
                            // be typed again.
                            UserId.Text = vUserId;
                        }
                    }
                }
                catch (Exception ex)
                {
                    var tmpa = ex.Message;
                }
            }
            else
            {
                await DisplayAlert("Offline", "Please check your internet connection!", "Ok");
            }
        }
        private async void AboutUs_ClickedAsync(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new AboutUs());
        }
        private async void Button_ClickedAsync(System.Object sender, System.EventArgs e)
        {

            if (string.IsNullOrEmpty(UserId.Text))
            {
                await DisplayAlert("Alert", "User-Id can't be blank!", "Ok");
            }
            else if (string.IsNullOrEmpty(Password.Text))
            {
                await DisplayAlert("Alert", "Password can't be blank!", "Ok");
            }
            else
            {
                try
                {
                    if (isConnection())
                    {
                        // The id is upper-cased and trimmed but the password is only trimmed, so
                        // the password keeps its case; for example " abc " becomes "ABC".
                        string UserName_ = UserId.Text.ToUpper().Trim();
                        string PassWord_ = Password.Text.Trim();

                        // The password is carried in the User's Username property, the same way as
                        // in the automatic login in OnAppearing.
                        User login = new User
                        {
                            UserId = UserName_,
                            Username = PassWord_
                        };
                        await ViewModel.ExecuteCheckLoginAsync(login);
                        if (ViewModel.LoginValid == true)
                        {
                            Application.Current.MainPage = new AppShell();
                        }
                    }
                    else
                    {
                        await DisplayAlert("Offline", "Please check your internet connection!", "Ok");
                    }
                }
                catch (Exception ex)
                {
                    _ = ex.Message;
                }
            }
        }

        public bool isConnection()
        {
            // Only full Internet access counts as online; constrained or local-only access is
            // treated as offline.
            if (Connectivity.NetworkAccess != NetworkAccess.Internet)
                return false;
            else
                return true;
        }

        private void HideShowPassword_ClickedAsync(object sender, EventArgs e)
        {
            ImageButton? imgbtn = (sender as ImageButton);

            // The icon shows the action available next: the hide icon while the password text is
            // visible, the show icon while it is masked.
            if (Password.IsPassword)
            {
                imgbtn.Source = ImageSource.FromFile("ic_hidepass.png");
                Password.IsPassword = false;
            }
            else
            {
                imgbtn.Source = ImageSource.FromFile("ic_showpass.png");
                Password.IsPassword = true;
            }
        }

        private async void PrivacyPolicy_ClickedAsync(object sender, EventArgs e)
        {
            // Each policy URL is GlobalSetting.HostId followed by a fixed path, shown with a
            // matching page title.
            string weburl = GlobalSetting.HostId + "/TermConditions/PrivacyPolicy";
            await Navigation.PushAsync(new NewWebVeiwPage(weburl, "Privacy Policy"));
        }

        private async void TermCondition_ClickedAsync(object sender, EventArgs e)
        {
            string weburl = GlobalSetting.HostId + "/TermConditions/Index";
            await Navigation.PushAsync(new NewWebVeiwPage(weburl, "Terms and Conditions"));
        }

        private async void RefundPolicy_ClickedAsync(object sender, EventArgs e)
        {
            string weburl = GlobalSetting.HostId + "/TermConditions/RefundPolicy";
            await Navigation.PushAsync(new NewWebVeiwPage(weburl, "Refund Policy"));
        }


        private async void ForgotPass_ClickedAsync(object sender, EventArgs e)
        {
            // ForgotPasswordPage serves both password recovery and registration, chosen by the
            // "PASS" or "REG" string.
            await Navigation.PushAsync(new ForgotPasswordPage("PASS"));
        }
        private async void Register_ClickedAsync(object sender, EventArgs e)
        {
            await Navigation.PushAsync(new ForgotPasswordPage("REG"));
        }
    }
}
