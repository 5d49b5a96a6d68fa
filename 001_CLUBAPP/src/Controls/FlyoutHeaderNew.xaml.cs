/*
 * Fills a flyout header with the member's name, member code, profile image and contact number from
 * UserInfo. The profile button opens a web page for the host's profile path, and the back button
 * just closes the flyout.
 */
using CLUBAPP.Helpers;
using Microsoft.Maui.Controls.Internals;
using Microsoft.Maui.Layouts;
using System;

namespace CLUBAPP.Controls;

public partial class FlyoutHeaderNew : ContentView
{
    public FlyoutHeaderNew()
    {
        InitializeComponent();
        // Values are read once here, so the header shows them as they were when it was built.
        LblMemberName.Text = UserInfo.GetUserName();
        LblMemberCode.Text = "Member Code - " + UserInfo.GetMcode();
        ProfileImage.ImageSource = UserInfo.GetProfileImage();
        LblMemberCellNo.Text = UserInfo.GetContactNo();
    }

    private async void OpenProfileChange_Clicked(object sender, EventArgs e)
    {
        string Url = GlobalSetting.HostId + "/Mobile/Profile/ProfileView";

        // On other platforms this click does nothing.
        if (DeviceInfo.Current.Platform == DevicePlatform.Android)
        {
            Shell.Current.FlyoutIsPresented = false;
            await Shell.Current.Navigation.PushAsync(new Pages.NewWebVeiwPage(Url, "My Profile"));

        }

    }

    private void backButton_Clicked(object sender, EventArgs e)
    {
        Shell.Current.FlyoutIsPresented = false;
    
    }
}
