/*
 * Switches the page's login header between a logged-out look (stock user icon, red status) and a
 * logged-in look filled from the first member record of a login result, setting the same controls
 * each time.
 */
using Microsoft.Maui.Controls.Xaml;
using Syncfusion.Maui.Calendar;

namespace CLUBAPP.Views.TabHomeViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class HomeMenuLong : ContentPage
{
    private void SetLogin()
    {
        imgLogin.Source = ImageSource.FromFile("user.png");
        lbLogin.Text = "Login";
        lbLoginStatus.Text = "Belum Login";
        lbLoginStatus.TextColor = Colors.Red;
    }
	private void SetDataLogin(DataLogin data)
    {
        // Photo path is the web base plus Images/Member/{CompanyCode}/{NIP}.jpg.
        imgLogin.Source = AppConstant.Web + "Images/Member/" + data.SPInfoUserFromThirdPartyResult.FIRST.Member.CompanyCode + "/" + data.SPInfoUserFromThirdPartyResult.FIRST.Member.NIP + ".jpg";
        lbLogin.Text = data.SPInfoUserFromThirdPartyResult.FIRST.Member.Username;
		lbLoginStatus.Text = "Sudah Login";
        lbLoginStatus.TextColor = Colors.Green;
    }
}
