/*
 * Lets a member reset a password with a one-time code. Pressing Return in one entry moves focus to
 * the next. On the change-password click the page checks for blank fields and an internet
 * connection, then calls the login service. Status "0" shows success and returns to the root page,
 * while other statuses or exceptions show the message with a retry prompt. With no connection it
 * pushes the NoInternet page.
 */
using CLUBAPP.ViewModels;
using Microsoft.Maui.Networking;

namespace CLUBAPP.Pages;

public partial class ForgotPasswordPage : ContentPage
{
    ForgotPasswordViewModel vm;
    /// <summary>
    /// Casts the BindingContext on first use and caches it, giving null if the context is not a
    /// ForgotPasswordViewModel.
    /// </summary>
    ForgotPasswordViewModel ViewModel => vm ??= BindingContext as ForgotPasswordViewModel;
    public ForgotPasswordPage(string action)
    {
        InitializeComponent();
        BindingContext = new ForgotPasswordViewModel(action);

        // Return on the member code moves focus to the email entry, and Return on the email moves
        // it to the cell number.
        TxtUserId.Completed += (sender, e) => { TxtEmailId.Focus(); };
        TxtEmailId.Completed += (sender, e) => { TxtCellNo.Focus(); };
        txtNewPass.Completed += (sender, e) => { txtConfirmPass.Focus(); };

    }

    private async void ChangePass_ClickedAsync(object sender, EventArgs e)
    {
        // The checks run in order, so only the first blank field among member code, new password
        // and confirmation is reported.
        if (string.IsNullOrEmpty(TxtUserId.Text))
            await DisplayAlert("Alert", "Member Code can't be blank!", "Ok");
        else if (string.IsNullOrEmpty(txtNewPass.Text))
            await DisplayAlert("Alert", "New Password can't be blank!", "Ok");
        else if (string.IsNullOrEmpty(txtConfirmPass.Text))
            await DisplayAlert("Alert", "Confirm Password can't be blank!", "Ok");
        else
        {
            try
            {
                if (isConnection())
                {
                    // The member code is trimmed and upper-cased, and both passwords are trimmed
                    // before comparison, so "abc " matches "abc".
                    string sUserId = TxtUserId.Text.ToUpper().Trim();
                    string sotp = TxtOtp.Text.Trim();
                    string sNewPass = txtNewPass.Text.Trim();
                    string sConfirmPass = txtConfirmPass.Text.Trim();

                    if (sNewPass == sConfirmPass)
                    {
                        var result = await Services.LoginService.ApiForgotChangePassword(sUserId, sotp, sNewPass);

                        if (result != null)
                        {
                            if (result.status == "0")
                            {
                                await DisplayAlert("Success", "Password reset successfull!", "Ok");
                                await Navigation.PopToRootAsync();
                            }
                            else
                            {
                                await DisplayAlert("Alert", result.msg + ", Please try again!", "Ok");
                            }
                        }
                    }
                    else
                        await DisplayAlert("Alert", "Cofirm Password mismatched!", "Ok");
                }
                else
                {
                    await Navigation.PushAsync(new Pages.NoInternet());
                }
            }
            catch(Exception ex)
            {
                string msg = ex.Message;
                await DisplayAlert("Alert", msg + ", Please try again!", "Ok");
            }
        }
    }

    protected override bool OnBackButtonPressed()
    {
        // Pops through the application's main page and returns true, which stops the default back
        // handling from also running.
        Application.Current.MainPage.Navigation.PopAsync();
        return true;
    }
    async void CheckConnection()
    {
        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
        {
            await Navigation.PushAsync(new Pages.NoInternet());
        }
    }
    public bool isConnection()
    {
        // Only full Internet access counts as connected; local or constrained access returns
        // false.
        if (Connectivity.NetworkAccess != NetworkAccess.Internet)
        { return false; }
        else
        { return true; }
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
}
