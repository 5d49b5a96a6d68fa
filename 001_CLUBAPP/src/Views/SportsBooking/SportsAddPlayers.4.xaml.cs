using CLUBAPP.Helpers;
using CLUBAPP.Lang;
using CLUBAPP.Models.Booking;
using CLUBAPP.Models.Requests;
using CLUBAPP.Models.Sports;
using CLUBAPP.Models.Solutions;
using CLUBAPP.Services;
using CLUBAPP.Services.Booking;
using CLUBAPP.Services.Messaging;
using CLUBAPP.ViewModels;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Newtonsoft.Json;
using Syncfusion.Maui.Inputs;
using static Microsoft.Maui.ApplicationModel.Permissions;
namespace CLUBAPP.Views.SportsBooking;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SportsAddPlayers : ContentPage
{
}
