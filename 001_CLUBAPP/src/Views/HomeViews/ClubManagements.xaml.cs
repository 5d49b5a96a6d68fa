/*
 * Shows a committee member list and loads it through CommiteeViewModel the first time the page
 * appears. Taps on a phone or email label open the dialer or mail app, and a tap on a member photo
 * opens a full-screen image modal.
 */
using CLUBAPP.Models;
using CLUBAPP.Pages;
using CLUBAPP.ViewModels;
using CLUBAPP.Extensions;

namespace CLUBAPP.Views.HomeViews;

public partial class ClubManagements : ContentPage
{
	CommiteeViewModel vm;
	/// <summary>
	/// The cast runs once; if BindingContext is not a CommiteeViewModel, vm stays null and the
	/// lookup repeats on each access.
	/// </summary>
	private CommiteeViewModel ViewModel => vm ??= BindingContext as CommiteeViewModel;
	public ClubManagements()
	{
		InitializeComponent();
        NavigationPage.SetHasNavigationBar(this, true);
        BindingContext = new CommiteeViewModel();
        // Clearing the selection means a tapped row never stays highlighted.
        ListViewCommitee.ItemSelected += (sender, e) =>
        {
            ((ListView)sender).SelectedItem = null;
        };
    }

    protected override bool OnBackButtonPressed()
    {
        Shell.Current.Navigation.PopAsync();

        // Return true to indicate that the back button press was handled
        return true;
    }
    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Loading only on an empty list keeps existing members when the page reappears.
        if (ViewModel.Committee.Count == 0)
        {
            ViewModel.LoadCommitteeCommand.Execute(false);
        }
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    private void GestPhone_Clicked(object sender, TappedEventArgs e)
    {
        var label = (Label)sender;
        if (!string.IsNullOrEmpty(label.Text))
        {
            try
            {
                // The call is not awaited, so the catch only covers errors raised before the task
                // returns, such as an invalid URI.
                Launcher.OpenAsync(new Uri("tel:" + label.Text));
            }
            catch { }
        }
    }

    private void GestEmail_Clicked(object sender, TappedEventArgs e)
    {
        var label = (Label)sender;
        if (!string.IsNullOrEmpty(label.Text))
        {
            try
            {
                Launcher.OpenAsync(new Uri("mailto:" + label.Text));
            }
            catch { }
        }
    }

    private async void ViewFullImage(object sender, TappedEventArgs e)
    {
        try
        {
            // The member comes from the first gesture recognizer's CommandParameter; images
            // without a CommitteeMember there do nothing.
            var member = (sender as Image)?.GestureRecognizers.FirstOrDefault() as TapGestureRecognizer;
            if (member?.CommandParameter is CommitteeMember commMember && commMember.MemberImage != null)
            {
                var img = commMember.MemberImage;
                string name = commMember.Mname;
                await Application.Current.MainPage.Navigation.PushModalAsyncSingle(new ImageScreenNew(img, name));
            }
        }
        catch { }
    }
}
