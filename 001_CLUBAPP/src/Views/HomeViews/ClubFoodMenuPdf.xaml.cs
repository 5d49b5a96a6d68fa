using CLUBAPP.ViewModels;

namespace CLUBAPP.Views.HomeViews;

/// <summary>
/// The club's food menus as documents; a tap opens the menu's PDF.
/// </summary>
public partial class ClubFoodMenuPdf : ContentPage
{
    ClubFoodMenuPdfViewModel vm;
    ClubFoodMenuPdfViewModel ViewModel => vm ??= BindingContext as ClubFoodMenuPdfViewModel;

    public ClubFoodMenuPdf()
    {
        InitializeComponent();
        BindingContext = new ClubFoodMenuPdfViewModel();
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        if (ViewModel.FoodMenuList.Count == 0)
            ViewModel.LoadEventsCommand.Execute(false);
    }
}
