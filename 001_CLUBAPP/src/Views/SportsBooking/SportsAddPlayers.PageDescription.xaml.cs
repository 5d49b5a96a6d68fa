/*
 * Builds a content page whose constructor only loads the layout declared in its paired XAML
 * markup.
 */
using CLUBAPP.ApiService;
using CLUBAPP.Converter;
using CLUBAPP.Helpers;
using CLUBAPP.Models;
using CLUBAPP.MultiLingual;
using CLUBAPP.Services.RecentSearchService;
using CommunityToolkit.Mvvm.Messaging.Messages;
using Microsoft.Maui.Devices;
using Microsoft.Maui.Graphics;
using Microsoft.VisualBasic;
using Newtonsoft.Json;
using Syncfusion.Maui.Inputs;
using Syncfusion.Maui.Popup;
namespace CLUBAPP.Views.SportsBooking;
public partial class SportsAddPlayers : ContentPage
{
	public SportsAddPlayers()
	{
		// Creates the XAML-declared elements and sets the named fields, so any code added later in
		// this constructor must come after this call.
		InitializeComponent();
	}
}
