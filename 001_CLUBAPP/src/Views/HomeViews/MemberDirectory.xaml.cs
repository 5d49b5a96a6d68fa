/*
 * Code-behind for a member directory page that binds to a MemberListViewModel created in its
 * constructor, loads the list when the page appears and runs the search command as the search text
 * changes. Phone and email labels open tel: or mailto: URIs built from their text through the
 * platform launcher.
 */
using CLUBAPP.Models;
using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.HomeViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MemberDirectory : ContentPage
{
    MemberListViewModel vm;

    MemberListViewModel ViewModel
    {
        // Casts once and caches the result, so replacing BindingContext later still returns the
        // first view model.
        get => vm ??= BindingContext as MemberListViewModel;
    }

    public MemberDirectory()
    {
        InitializeComponent();
        BindingContext = new MemberListViewModel();

        ListViewMembers.ItemTapped += (sender, e) =>
        {
            // Clearing the selection lets the same row be tapped again.
            ListViewMembers.SelectedItem = null;
            return;
        };
    }

    private void SearchBar_TextChanged(object sender, TextChangedEventArgs e)
    {
        // Skips searching while the list is still empty.
        if (ViewModel.MemberList.Count > 0)
        {
            ViewModel.SearchMemCommand.Execute(false);
        }
    }

    protected override bool OnBackButtonPressed()
    {
        Shell.Current.Navigation.PopAsync();
        // Returning true marks the back press as handled by this explicit pop.
        return true;
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // Loads only when empty, so returning to the page keeps members already loaded.
        if (ViewModel.MemberList.Count == 0)
        {
            ViewModel.LoadEventsCommand.Execute(false);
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
