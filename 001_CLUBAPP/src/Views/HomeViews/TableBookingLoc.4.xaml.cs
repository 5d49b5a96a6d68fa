using CLUBAPP.Models;
using CLUBAPP.Services;
using Microsoft.Maui.Controls.Shapes;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Graphics;
using Microsoft.Maui.Layouts;
using Microsoft.Maui.Networking;
using System.Net.Http;
using Syncfusion.Maui.Buttons;
using Syncfusion.Maui.ListView;
using Syncfusion.Maui.Popup;

namespace CLUBAPP.Views.HomeViews;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class TableBookingLoc : ContentPage
{
  
}
