using CLUBAPP.ViewModels.FoodOrder.ServiceLoc;

namespace CLUBAPP.Views.FoodOrder.MultiPosOrders;

/// <summary>
/// The member's food orders ("My Orders"), each with cancel, details and feedback.
/// </summary>
public partial class PrevOrderList_Loc : ContentPage
{
    PrevOrderListViewModelLoc ViewModel => BindingContext as PrevOrderListViewModelLoc;

    public PrevOrderList_Loc()
    {
        InitializeComponent();
        BindingContext = new PrevOrderListViewModelLoc();
        NavigationPage.SetHasNavigationBar(this, false);
    }

    protected override void OnAppearing()
    {
        base.OnAppearing();
        // Reloaded on every appearance, so a change made on the detail page shows on return.
        ViewModel.LoadOrdersCommand.Execute(null);
    }
}
