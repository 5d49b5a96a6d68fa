namespace CLUBAPP.Views.FoodOrder.FoodOrderAccordian;

public partial class CartItemList : ContentPage
{
    /// <summary>
    /// This constructor intializes the methods InitializeComponent() and LoadCartData()
    /// </summary>
    public CartItemList()
	{
		// Builds the XAML controls first, so they already exist when the Loaded handler loads cart
		// data.
		InitializeComponent();

        // Load data and attach lifecycle events
        Loaded += async (s, e) => await LoadCartData();
    }
}
