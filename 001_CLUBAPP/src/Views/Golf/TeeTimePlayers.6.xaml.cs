using CLUBAPP.Constraints;
using CLUBAPP.Models;
using CLUBAPP.Utils;
using CLUBAPP.ViewModels;
using CLUBAPP.ViewModels.Golf;
using CLUBAPP.Views.Default;
using NodaTime;
using CLUBAPP.Controls;
using CLUBAPP.Renderers;
#if __IOS__
using CLUBAPP.Platforms.iOS;
#endif
namespace CLUBAPP.Views.Golf
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeeTimePlayers : ContentPage
    {
    }
}
