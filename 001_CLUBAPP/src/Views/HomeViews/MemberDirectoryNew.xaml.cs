/*
 * Code-behind of the member directory. It creates its own view model, loads the list on first
 * appearance, and passes search-text changes and category choices to that view model. Tapping a
 * phone or e-mail label opens the dialer or the mail app.
 */
using CLUBAPP.Models;
using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.HomeViews;

/// <summary>
/// The members directory: search by name, code, phone or e-mail within a category; a tap on a
/// name shows the member's (or spouse's) photo.
/// </summary>
public partial class MemberDirectoryNew : ContentPage
{
    MemberListViewModelNew vm;

    MemberListViewModelNew ViewModel => vm ??= BindingContext as MemberListViewModelNew;

    public MemberDirectoryNew()
    {
        InitializeComponent();
        BindingContext = new MemberListViewModelNew();
    }

    private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Searching is skipped until the first load has filled MemberList.
        if (ViewModel.MemberList.Count > 0)
        {
            ViewModel.SearchMemCommand.Execute(false);
        }
    }

    private void PickerCategory_SelectedIndexChanged(object sender, EventArgs e)
    {
        if (PickerCategory.SelectedItem is KeyDescDetails category)
        {
            ViewModel.SelectedCategory = category;
        }
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Loads only while the list is empty, so returning to the page keeps the loaded members.
        if (ViewModel.MemberList.Count == 0)
        {
            ViewModel.LoadEventsCommand.Execute(false);
        }
    }

    private void GestPhone_Clicked(object sender, TappedEventArgs e)
    {
        var label = (Label)sender;
        if (!string.IsNullOrEmpty(label.Text))
        {
            try
            {
                // Not awaited; the empty catch covers only errors raised before the launch starts,
                // such as a UriFormatException from new Uri.
                Launcher.OpenAsync(new Uri("tel:" + label.Text));
            }
            catch
            { }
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
            catch
            { }
        }
    }
}
