/*
 * Fills the flyout header with the member's name, code, photo and phone from UserInfo, and handles
 * two buttons: one opens the profile web page on Android, the other closes the flyout.
 */
using CLUBAPP.Helpers;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Layouts;
using System;

namespace CLUBAPP.Pages;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class AppShellHeaderTemplate : Grid
{
    public AppShellHeaderTemplate()
    {
        InitializeComponent();
        // Values are read once here, so later UserInfo changes won't show until a new header is
        // built.
        LblMemberName.Text = UserInfo.GetUserName();
        LblMemberCode.Text = "Member Code - " + UserInfo.GetMcode();
        ProfileImage.ImageSource = UserInfo.GetProfileImage();
        LblMemberCellNo.Text = UserInfo.GetContactNo();

    }
    private async void OpenProfileChange_Clicked(object sender, EventArgs e)
    {
        string url = GlobalSetting.HostId + "/Mobile/Profile/ProfileView";
        // Only Android reacts; elsewhere the click does nothing.
        if (DeviceInfo.Current.Platform == DevicePlatform.Android)
        {
            Shell.Current.FlyoutIsPresented = false;
            await Shell.Current.Navigation.PushAsync(new NewWebVeiwPage(url, "My Profile"));
            return;
        }
    }

    private void backButton_Clicked(object sender, EventArgs e)
    {
        Shell.Current.FlyoutIsPresented = false;
    }
}
