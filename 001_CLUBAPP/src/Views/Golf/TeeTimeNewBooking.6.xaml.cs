using CLUBAPP.APIs.Games_and_Tee_Times;
using CLUBAPP.APIs.General;
using CLUBAPP.APIs;
using CLUBAPP.Models;
using Syncfusion.Maui.Inputs;
using Microsoft.Maui.ApplicationModel;
using CLUBAPP.Views.Popups;
using Microsoft.Maui.Controls;
using CommunityToolkit.Maui.Extensions;

namespace CLUBAPP.Views.Golf;

public partial class TeeTimeNewBooking : ContentPage
{
}
