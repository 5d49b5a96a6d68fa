/*
 * Code-behind for a club facility detail page: the constructor builds its view model from an id
 * and a sports flag, details load on first appearance, and tapping the image opens it full screen.
 */
using CLUBAPP.Extensions;
using CLUBAPP.Pages;
using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.HomeViews;

public partial class ClubFacilityDetail
{
    ClubFacilityDetailViewModel? vm;
    /// <summary>
    /// Cast from BindingContext once and cached; if BindingContext holds another type, this stays
    /// null.
    /// </summary>
    private ClubFacilityDetailViewModel ViewModel => vm ?? (vm = BindingContext as ClubFacilityDetailViewModel);

    public ClubFacilityDetail(string id, bool sports = false)
    {
        InitializeComponent();
        BindingContext = new ClubFacilityDetailViewModel(id, sports);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();

        // An empty header means details aren't loaded yet, so reappearing doesn't reload.
        if (string.IsNullOrEmpty(ViewModel.Facility.Header))
        {
            ViewModel.LoadEventDetailsCommand.Execute(false);
        }
    }

    protected override bool OnBackButtonPressed()
    {
        Shell.Current.Navigation.PopAsync();
        // Returning true stops the default back handling after the manual pop.
        return true;
    }

    protected override void OnDisappearing()
    {
        base.OnDisappearing();
    }
    
    
    async void ViewFullImage(object sender, TappedEventArgs e)
    {
        try
        {
            var model = ViewModel.Facility;
            // With no image the tap does nothing.
            if (model?.FacilityImage != null)
            {
                await App.Current.MainPage.Navigation.PushModalAsyncSingle(new ImageScreenNew(model.FacilityImage,model.Header), false);
            }
        }
        catch 
        {
        }
       
    }
}
