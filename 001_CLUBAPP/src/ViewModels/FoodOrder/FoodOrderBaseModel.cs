/*
 * Holds single shared view model instances in static properties, each created once when its class
 * is first used, so every page that reads MainViewModel shares the same wishlist or home-delivery
 * state; DataModel pairs a title with a background image path.
 */
using CLUBAPP.ViewModels.FoodOrder.ServiceLoc;

namespace CLUBAPP.ViewModels.FoodOrder;

public static class FoodOrderBaseModel
{
    public static WishlistViewModel MainViewModel { get; } = new WishlistViewModel();
}

public static class FoodOrderBaseModelLoc
{
    public static ViewModels.FoodOrder.ServiceLoc.WishlistViewModelLoc MainViewModel { get; } = new WishlistViewModelLoc();
}

public static class FoodMenuHomeDeliveryLoc
{
    public static ViewModels.FoodOrder.ServiceLoc.FoodMenuHomeDeliveryLocViewModel MainViewModel { get; } = new FoodMenuHomeDeliveryLocViewModel();
}

public class DataModel
{
    public string Title { get; set; }
    public string BgImageSource { get; set; }
}
