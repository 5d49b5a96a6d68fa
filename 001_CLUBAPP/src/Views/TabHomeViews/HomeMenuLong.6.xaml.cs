using CLUBAPP.Constants;
using CLUBAPP.Controls;
using CLUBAPP.DataModels;
using CLUBAPP.Helpers;
using Microsoft.Maui.Controls;

namespace CLUBAPP.Views.TabHomeViews
{
    public partial class HomeMenuLong : ContentPage
    {

    }
}
