using CLUBAPP.Models;
using Newtonsoft.Json.Linq;
using System.Text.Json;
using Microsoft.Maui.Controls;
using Syncfusion.Maui.Inputs;
using CLUBAPP.Helper;
using CLUBAPP.Service;
using CLUBAPP.DependencyServices.Interfaces;
using static CLUBAPP.DependencyServices.Interfaces.IClubAppInterface;

namespace CLUBAPP.Views.SportsBooking;

public partial class SportsAddPlayers : ContentPage
{
		private sealed partial class PageState
		{
		}
}
