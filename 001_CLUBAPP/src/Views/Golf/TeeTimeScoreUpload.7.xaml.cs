using Xamarin.Forms;
using Xamarin.Forms.Xaml;

namespace CLUBAPP.Views.Golf
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TeeTimeScoreUpload : ContentPage
    {
    }
}
