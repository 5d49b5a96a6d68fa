using CLUBAPP.Models;
using CLUBAPP.Themes;
using CLUBAPP.ViewModels;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui.Graphics;

namespace CLUBAPP.Views.FoodOrder;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class DeliveryAddressList : ContentPage
{
    
}
