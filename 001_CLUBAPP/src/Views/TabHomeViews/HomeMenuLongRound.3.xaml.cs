using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;

namespace CLUBAPP.Views.TabHomeViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class HomeMenuLongRound : ContentPage
{

}
