/*
 * Shows a list of club offers bound to a view model that the page creates itself, and loads offers
 * when the page appears with an empty list. Tapping a row clears its selection, tapping an offer
 * image opens it in a full-screen modal, and the back button pops the shell navigation stack.
 */
using CLUBAPP.Controls;
using CLUBAPP.Extensions;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.Pages;
using CLUBAPP.Services;
using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.HomeViews;

public partial class ClubOfferList : ContentPage
{
    #region Fields  
    ClubOfferViewModel vm;
    #endregion
    #region ViewModel Property  
    ClubOfferViewModel ViewModel
    {
        get
        {
            // The cast result is cached on first use, so a later change of BindingContext is not
            // seen through this property.
            if (vm == null)
                vm = BindingContext as ClubOfferViewModel;
            return vm;
        }
    }

    #endregion
    #region Constructor    
    public ClubOfferList()
    {
        InitializeComponent();
        BindingContext = new ClubOfferViewModel();
        ListViewOffers.ItemTapped += (sender, e) =>
        {
            // Clearing the selection keeps a tapped row from staying highlighted.
            ListViewOffers.SelectedItem = null;
        };
    }

    #endregion
    #region Methods    
    protected override bool OnBackButtonPressed()
    {
        Shell.Current.Navigation.PopAsync();
        // Returning true marks the back press as handled, so the default back action does not also
        // run.
        return true;
    }


    protected override void OnAppearing()
    {
        base.OnAppearing();
        // A list that already has items is not reloaded when the page appears again.
        if (ViewModel.OfferList.Count == 0)
        {
            ViewModel.LoadEventsCommand.Execute(false);
        }

    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }

    async void ViewFullImage(object sender, TappedEventArgs e)
    {
        try
        {
            // Any exception in this handler, such as a sender that is not an Image, ends the tap
            // with no message.
            var image = sender as Image;
            // The offer is read from the first gesture recognizer's CommandParameter, and offers
            // without an image open nothing.
            var clubOfferList = (image.GestureRecognizers[0] as TapGestureRecognizer).CommandParameter as ClubOffersApp;
            if (clubOfferList != null && clubOfferList.OfferImage != null)
            {
                var imageurl = clubOfferList.OfferImage;
                var imagetitle = clubOfferList.Header;
                await Application.Current.MainPage.Navigation.PushModalAsyncSingle(new ImageScreenNew(imageurl,imagetitle),false);
            }
        }
        catch
        {
            
        }
    }
    #endregion
}
