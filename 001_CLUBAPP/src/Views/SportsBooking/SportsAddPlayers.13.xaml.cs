using CLUBAPP.CustomPickerControl;
using CLUBAPP.Models.SportsBooking;
using CLUBAPP.ViewModels.SportsBooking;
using Microsoft.Maui.Controls.Xaml;
using Syncfusion.Maui.Popup;
using static CLUBAPP.ViewModels.SportsBooking.SportsAddPlayersViewModel;
using static CLUBAPP.ViewModels.SportsBooking.SportsBookingConfirmationViewModel;
using static CLUBAPP.ViewModels.SportsBooking.SportsFnbViewModel;

namespace CLUBAPP.Views.SportsBooking;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class SportsAddPlayers : ContentPage
{
}
