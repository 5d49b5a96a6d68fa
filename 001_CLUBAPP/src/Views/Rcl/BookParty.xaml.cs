/*
 * Page that binds to itself so its markup can use three commands opening a link, a phone dialer or
 * a mail client, and that pops the Shell navigation stack on back.
 */
using System;
using System.Windows.Input;

namespace CLUBAPP.Views.Rcl;

public partial class BookParty : ContentPage
{
    public ICommand TapCommand => new Command<string>(async (url) => await Launcher.OpenAsync(url));
    public ICommand TapMobileCommand => new Command<string>(async (url) => await Launcher.OpenAsync(new Uri("tel:" + url)));
    public ICommand TapEmailCommand => new Command<string>(async (url) => await Launcher.OpenAsync(new Uri("mailto:" + url)));
    
    public BookParty()
    {
        InitializeComponent();
        BindingContext = this;

    }
    protected override bool OnBackButtonPressed()
    {
        Shell.Current.Navigation.PopAsync();

        // Returning true marks the back press as handled, so the default back action does not also
        // run.
        return true;

    }
}
