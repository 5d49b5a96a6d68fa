using Microsoft.Maui.Controls;
using Syncfusion.Maui.Popup;
using System.Net.Http;
using System.Web;
using Microsoft.Maui.Platform;
using CLUBAPP.CustomAlert;
using Microsoft.Maui.ApplicationModel;
using Newtonsoft.Json.Linq;
using CLUBAPP.ModelClass;
using CLUBAPP.APIService;
using CLUBAPP.Models;
using CLUBAPP.NavigationPages;
using NodaTime;
using static System.Runtime.InteropServices.JavaScript.JSType;

namespace CLUBAPP.Views.HomeViews
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class TableBookingLoc : ContentPage
    {
    }
}
