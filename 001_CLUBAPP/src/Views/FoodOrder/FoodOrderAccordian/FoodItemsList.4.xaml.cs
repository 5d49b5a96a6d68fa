using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace CLUBAPP.Views.FoodOrder.FoodOrderAccordian
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class FoodItemsList : ContentPage
    {
    }
}
