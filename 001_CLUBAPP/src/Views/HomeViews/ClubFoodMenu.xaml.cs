/*
 * Shows the club food menu page, which creates its own view model on construction and asks it to
 * load the menu whenever the page appears with an empty list. Tapping a menu image opens a modal
 * full-screen viewer with that item's image and header, and the hardware back button pops this
 * page from the Shell stack.
 */
using System;
using Microsoft.Maui.Controls;
using System.Security.Cryptography;
using System.Text.Json;
using FFImageLoading.Maui;
using CLUBAPP.ViewModels;
using CLUBAPP.Extensions;
namespace CLUBAPP.Views.HomeViews;

public partial class ClubFoodMenu : ContentPage
{
    private ClubFoodMenuViewModel vm;

    /// <summary>
    /// Casts BindingContext once and caches it, so later BindingContext changes are not seen; it is
    /// null if the context is another type.
    /// </summary>
    private ClubFoodMenuViewModel ViewModel => vm ?? (vm = BindingContext as ClubFoodMenuViewModel);
    public ClubFoodMenu()
	{
		InitializeComponent();
		BindingContext = new ClubFoodMenuViewModel();
	}

    private async void ViewFullImage(Object sender, TappedEventArgs e)
    {
        try
        {
            // The tapped image's BindingContext is the menu item; a different sender or item type
            // throws, and the empty catch below absorbs it.
            var tappedItem = (Models.ClubFoodMenuApp)(sender as CachedImage).BindingContext;
            if (tappedItem.MenuImage != null)
            {              
                ImageSource imageSource = tappedItem.MenuImage;
                string description = tappedItem.Header;
                await Application.Current.MainPage.Navigation.PushModalAsyncSingle(new Pages.ImageScreenNew(imageSource, description), false);
            }
        }
        catch (Exception ex)
        {

        }
    }

   protected override bool OnBackButtonPressed()
        {
            // Pop the current page when back is pressed.
            Shell.Current.Navigation.PopAsync();
            
            return true; // Returning true stops the back navigation here.
        }

        protected override void OnAppearing()
        {
            base.OnAppearing();  
           
            // Loads only while FoodMenuList is empty, so coming back from the full-screen image
            // keeps the loaded menu.
            if (ViewModel.FoodMenuList.Count == 0)
            {
                ViewModel.LoadEventsCommand.Execute(false);
            }
        }

        protected override void OnDisappearing()
        {
            base.OnDisappearing();          

        }
}
