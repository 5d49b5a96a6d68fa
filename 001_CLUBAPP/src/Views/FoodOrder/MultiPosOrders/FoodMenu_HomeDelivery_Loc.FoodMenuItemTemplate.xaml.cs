/*
 * Builds the food menu item data template, so each created item view also gets a binding to
 * another element's binding context.
 */
using CLUBAPP.Views.Templates;
using Microsoft.Maui.Controls;

namespace CLUBAPP.Views.FoodOrder.MultiPosOrders;

public partial class FoodMenu_HomeDelivery_Loc : ContentPage
{
    private DataTemplate CreateFoodMenuItemTemplate()
    {
        return new DataTemplate(() =>
        {
            var itemTemplate = new FoodMenuItemTemplateLoc();
            // The binding follows wishlistPage's BindingContext, so a later change to it reaches
            // each item already created.
            itemTemplate.SetBinding(FoodMenuItemTemplateLoc.ParentBindingContextProperty, new Binding("BindingContext", source: wishlistPage));
            return itemTemplate;
        });
    }
}
