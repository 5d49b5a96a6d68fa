using Microsoft.Maui.Controls;
using Maui.Views;
using Microsoft.Extensions.DependencyInjection;


namespace CLUBAPP.Views.Golf
{
    public partial class TeeTimePlayers : ContentPage
    {
    }
}
