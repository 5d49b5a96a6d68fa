/*
 * Holds two shared view models, a wishlist accordion and a category menu. Each is created once,
 * when its static class is initialized, and the same instance is returned on every access.
 */
namespace CLUBAPP.ViewModels.FoodOrder
{
    public static class FoodOrderBaseModelAccordion
    {
        public static CLUBAPP.ViewModels.FoodOrder.FoodOrderAccordian.WishlistViewModelAccordion MainViewModel
        {
            get;
        } = new CLUBAPP.ViewModels.FoodOrder.FoodOrderAccordian.WishlistViewModelAccordion();
    }

    public static class FoodMenuAccordionBase
    {
        public static CLUBAPP.ViewModels.FoodOrder.FoodMenuAccordion.CategoryMenuViewModel FoodMenuMainViewModel
        {
            get;
        } = new CLUBAPP.ViewModels.FoodOrder.FoodMenuAccordion.CategoryMenuViewModel();


    }
}
